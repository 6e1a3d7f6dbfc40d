/*
 * Checks for a newer release of a locally installed program and offers to install it, all from the
 * form's constructor. getLocalVersion, getDataFromUrl and downloadInstall run in that order and
 * pass their results through the localVersion, downloadUrl and serverVersion fields. Any exception
 * in that chain shows one error box. The constructor then always ends the process, so the form is
 * never displayed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
namespace checkUpdate
{
    public class checkUpdate : Form
    {
        public string localVersion;
        public string serverVersion;
        public string targetUrl;
        public  string downloadUrl;
        public string setupFileName;
        public string FileName;
        public string FileNameKeyWord;
        private System.ComponentModel.IContainer components;
        public checkUpdate()
        {
    targetUrl = "http://down.360safe.com/360/inst.exe";
    setupFileName = "360safesetup.exe";
    FileName = "360Safe.exe";
    FileNameKeyWord = "360sd.640";
    try
    {
        getLocalVersion ();
        getDataFromUrl ();
        downloadInstall ();
    }
    catch
    {
    MessageBox.Show ("检测更新出错！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }
    Environment.Exit(0);
    }
        public void getLocalVersion()
    {if (System.IO.File.Exists (FileName))
    {
    localVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo (FileName).FileVersion;
    // Keeps the first two version parts and drops the dots, so FileVersion 10.0.0.1001 becomes
    // 10.0 and then 100, the integer that downloadInstall compares.
    localVersion = localVersion.Remove (localVersion.IndexOf ('.', localVersion.IndexOf ('.') + 1));
    localVersion = localVersion.Replace (".", "");
    }
    else
    {
    MessageBox.Show ("360安全卫士不存在，程序退出", "检测更新", MessageBoxButtons.OK, MessageBoxIcon.Hand);
    Environment.Exit(0);
    }
    }
        public void getDataFromUrl()
    {System.Net.CookieContainer cookie = new System.Net.CookieContainer ();
    System.Net.HttpWebRequest request = System.Net.WebRequest.Create (targetUrl) as System.Net.HttpWebRequest;
    request.UserAgent = "IE.360SE";
    request.ContentType = "application/x-www-form-urlencoded";
    request.CookieContainer = cookie;
    request.Accept = "text/html,application/xhtml+xml,application/xml,*/*";
    request.Method = "GET";
    string result;
    using (System.Net.WebResponse response = request.GetResponse ())
    using (System.IO.StreamReader reader = new System.IO.StreamReader (response.GetResponseStream(), Encoding.UTF8))
    {result = reader.ReadToEnd();
    }
    // Looks for a "title" followed within 80 characters by FileNameKeyWord, with another "title"
    // within 80 characters after that. The text up to three characters past that second match,
    // prefixed with the download host, becomes the link. Each pass trims result past the match, so
    // continue moves forward. Finding no "title" at a positive index empties result.
    while (result.Length > 1)
    {int getCursor = result.IndexOf ("title");if (getCursor > 0 && getCursor < result.Length)
    {getCursor += 6;result = result.Substring (getCursor, result.Length - getCursor);int getKeyIndex=result.IndexOf (FileNameKeyWord);
    if (getKeyIndex > 0 && getKeyIndex < 80)
    {int nextTitleIndex = result.IndexOf ("title");
    if (nextTitleIndex > 0 && nextTitleIndex < 80)
    {nextTitleIndex = nextTitleIndex + 3;result = result.Remove (nextTitleIndex, result.Length - nextTitleIndex);result = "http://down.360safe.com/" + result;
    break;
    }
    else
    {continue;
    }
    }
    else
    {continue;
    }
    }
    else
    {result = "";
    break;
    }
    }
    downloadUrl = result;
    }
        public void downloadInstall()
    {if (string.IsNullOrEmpty (downloadUrl))
    {MessageBox.Show ("已是最新版，不用更新", "检测更新", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    return;
    }
    // Takes the server version from the first '_'-separated segment that starts with s, so
    // s1234.exe gives 1234.EXE and then 1234.
    string[] urlSplit = downloadUrl.Split ('_');
    foreach (string split in urlSplit)
    {if (split.StartsWith ("s"))
    {serverVersion = split.Replace ("s", "").ToUpper ();
    serverVersion = serverVersion.Replace (".EXE", "");
    break;
    }
    }
    // A non-numeric version makes Convert.ToInt32 throw, and the constructor reports that as a
    // check error.
    if (Convert.ToInt32(localVersion) < Convert.ToInt32(serverVersion)&& !string.IsNullOrEmpty(serverVersion))
    {if (MessageBox.Show("是否更新 360 主程序到最新版？", "检测更新", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
        {System.Net.WebClient wc = new System.Net.WebClient ();
        // Saves the installer under setupFileName in the working directory and launches it only if
        // the file exists afterwards.
        wc.DownloadFile (downloadUrl, setupFileName);if (System.IO.File.Exists (setupFileName))
        {System.Diagnostics.Process.Start (setupFileName);
        }
        }
    }
    else
    {MessageBox.Show ("已是最新版，不用更新", "检测更新", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }
    }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(checkUpdate));
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(10, 10);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "checkUpdate";
            this.Text = "checkUpdate";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);
        }
    }
}
