// Stand-in for the download site, which cannot be had here. Started with a port and a folder, it
// serves each file of that folder at any path ending in its name, and for any other path a page
// that names every file of the folder the way the update check reads the download site's page.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace DownloadSite
{
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: DownloadSite.exe PORT FOLDER");
                return;
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + args[0] + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath;
                string file = Path.Combine(args[1], Path.GetFileName(path));
                byte[] body;
                if (File.Exists(file))
                {
                    body = File.ReadAllBytes(file);
                }
                else
                {
                    // Each entry reads back as http://<host>/DIR/NAME#tit, DIR being the requested path's folder.
                    StringBuilder page = new StringBuilder("<html>\n");
                    foreach (string name in Directory.GetFiles(args[1]))
                    {
                        page.Append("title=" + path.Substring(1, path.LastIndexOf('/')) + Path.GetFileName(name) + "#title\n");
                    }
                    body = Encoding.UTF8.GetBytes(page.Append("</html>\n").ToString());
                }
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
