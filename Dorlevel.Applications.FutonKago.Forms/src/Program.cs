/*
 * Runs the Windows Forms message loop on the main form. The first command-line argument is passed
 * as the data file path, or null to start with no file.
 */
using System;
using System.Windows.Forms;

namespace Dorlevel.Applications.FutonKago.Forms
{
    /// <summary>
    /// 起動
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// コマンドラインで指定されたデータファイルでメイン画面を開く
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args.Length > 0 ? args[0] : null));
        }
    }
}
