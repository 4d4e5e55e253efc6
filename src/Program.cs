using System;
using System.Windows.Forms;

namespace SmartMultiTap
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and the text rendering default must be set before any form is created.
            // Mono's WCF client waits for a reply that it posts to the UI thread's WinForms
            // context, which that wait blocks: the forms get none.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new RsMain());
        }
    }
}
