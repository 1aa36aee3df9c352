/*
 * Starts the demo: sets up Windows Forms text rendering, creates the NEOII_Demo form, sends
 * unhandled UI-thread exceptions to its showException handler, then runs the message loop on it.
 */
using System;
using System.Windows.Forms;

namespace USDKDemo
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
            // Must run before any window is created, which is why it comes before the form is
            // constructed on the next line.
            Application.SetCompatibleTextRenderingDefault(false);
            NEOII_Demo form = new NEOII_Demo();
            // Subscribed before Application.Run, so exceptions thrown on the UI thread while the
            // loop runs reach the form instead of the default Windows Forms error dialog.
            Application.ThreadException += form.showException;
            Application.Run(form);
        }
    }
}
