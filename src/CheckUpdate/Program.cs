using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace checkUpdate
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
    Application.Run(new checkUpdate ());
        }
    }
}
