using System;
using System.Windows.Forms;

namespace LorriRa
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created; Windows Forms rejects this call once a
            // control exists.
            Application.SetCompatibleTextRenderingDefault(false);
            // An exception a menu handler lets through is shown and the program goes on, as the
            // .NET Framework's own dialog does (Mono would print it and end Application.Run).
            Application.ThreadException += (sender, e) => MessageBox.Show(e.Exception.Message, "LorriRa");
            Application.Run(new MainForm());
        }
    }
}
