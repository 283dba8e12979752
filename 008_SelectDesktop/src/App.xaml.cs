using System.Windows;
using SelectDesktop.Windows;

namespace SelectDesktop
{
    /// <summary>
    /// The program: it opens the SplashLoader, which checks the data and opens the main window.
    /// The application ends when its last window closes.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new SplashLoader().Show();
        }
    }
}
