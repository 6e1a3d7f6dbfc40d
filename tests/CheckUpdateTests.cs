using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    // Runs the built checkUpdate.exe as its user does, in the main program's folder, with the
    // stand-in download site behind http_proxy, and answers its dialogs with xdotool.
    public class CheckUpdateTests : IDisposable
    {
        // checkUpdate's FileName, setupFileName and an installer name with FileNameKeyWord.
        const string MainProgram = "360Safe.exe", Setup = "360safesetup.exe", Installer = "360sd.640_s{0}_setup.exe";
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        readonly string work = NewFolder(), site = NewFolder();
        Process server;

        static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string Run(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
            return Process.Start(info).StandardOutput.ReadToEnd();
        }

        // Every X window with a name, as its id and name.
        static List<(string id, string name)> Windows()
        {
            return Run("xdotool", "search --name .").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => (id, Run("xdotool", "getwindowname " + id).Trim())).ToList();
        }

        // Serves the installer named with the given version (none when null); returns the proxy port.
        int StartSite(string version)
        {
            if (version != null)
                File.Copy(Path.Combine(Bin, "DownloadSite.exe"), Path.Combine(site, string.Format(Installer, version)));
            int port = FreePort();
            server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "DownloadSite.exe") + "\" " + port + " \"" + site + "\"") { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            return port;
        }

        // Runs checkUpdate.exe and answers each dialog with the key; returns each dialog as its
        // caption and button names, the program's stderr and its exit code.
        List<string> Check(int proxyPort, string key, out string stderr, out int exitCode)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "checkUpdate.exe") + "\"") { UseShellExecute = false, WorkingDirectory = work, RedirectStandardError = true };
            info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + proxyPort;
            Process program = Process.Start(info);
            var errors = program.StandardError.ReadToEndAsync();
            List<string> dialogs = new List<string>();
            HashSet<string> answered = new HashSet<string>();
            for (DateTime end = DateTime.Now.AddSeconds(60); !program.HasExited && DateTime.Now < end; Thread.Sleep(300))
            {
                foreach (var dialog in Windows().Where(w => (w.name == "检测更新" || w.name == "错误") && answered.Add(w.id)))
                {
                    Thread.Sleep(500);
                    var buttons = Windows().Select(w => w.name).Where(n => n == "OK" || n == "Cancel").OrderByDescending(n => n);
                    dialogs.Add(dialog.name + " " + string.Join(" ", buttons));
                    Run("xdotool", "key --window " + dialog.id + " " + key);
                }
            }
            Assert.True(program.WaitForExit(10000), "checkUpdate did not exit");
            stderr = errors.Result;
            exitCode = program.ExitCode;
            return dialogs;
        }

        void AddMainProgram()
        {
            // Any assembly with a file version stands for the main program: 1.0.0.0 reads as 10.
            File.Copy(Path.Combine(Bin, "Utility.dll"), Path.Combine(work, MainProgram));
        }

        public void Dispose()
        {
            if (server != null) { server.Kill(); server.WaitForExit(); }
            Directory.Delete(work, true);
            Directory.Delete(site, true);
        }

        [Fact]
        public void MainProgramMissing_SaysSoAndAsksNoNetwork()
        {
            int exitCode;
            // Nothing listens at the proxy, so any request would end in the error dialog.
            Assert.Equal(new[] { "检测更新 OK" }, Check(FreePort(), "Return", out _, out exitCode));
            Assert.Equal(0, exitCode);
        }

        [Theory]
        [InlineData("5")]   // names an installer whose version 5 is not above 10
        [InlineData(null)]  // names no installer
        public void UpToDate_SaysSoAndDownloadsNothing(string version)
        {
            AddMainProgram();
            Assert.Equal(new[] { "检测更新 OK" }, Check(StartSite(version), "Return", out _, out _));
            Assert.False(File.Exists(Path.Combine(work, Setup)));
        }

        [Fact]
        public void NewerVersion_Ok_DownloadsAndStartsTheInstaller()
        {
            AddMainProgram();
            string stderr; int exitCode;
            Assert.Equal(new[] { "检测更新 OK Cancel" }, Check(StartSite("65"), "Return", out stderr, out exitCode));
            Assert.Equal(File.ReadAllBytes(Path.Combine(Bin, "DownloadSite.exe")), File.ReadAllBytes(Path.Combine(work, Setup)));
            // The served installer is the stand-in's own program, which started with no arguments says how to start it.
            Assert.Contains("usage: DownloadSite.exe", stderr);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void NewerVersion_Cancel_DownloadsNothing()
        {
            AddMainProgram();
            Assert.Equal(new[] { "检测更新 OK Cancel" }, Check(StartSite("65"), "Escape", out _, out _));
            Assert.False(File.Exists(Path.Combine(work, Setup)));
        }

        [Fact]
        public void SiteUnreachable_ShowsTheErrorDialog()
        {
            AddMainProgram();
            int exitCode;
            Assert.Equal(new[] { "错误 OK" }, Check(FreePort(), "Return", out _, out exitCode));
            Assert.Equal(0, exitCode);
        }
    }
}
