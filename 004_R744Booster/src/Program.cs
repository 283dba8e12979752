/*
 * Application entry point. It turns on visual styles and GDI+ text rendering, makes two calls on a
 * Utilities instance, then runs the intro form as the main window until the application exits.
 */
using System;
using System.Windows.Forms;
using R744Booster.Utilities;

namespace R744Booster
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {           
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var util = new Utilities.Utilities();
            var idstring=util.getUniqueId();
            var key = util.getRegistrySubKeyExists();
            Application.Run(new IntroForm());
        }
    }
}
