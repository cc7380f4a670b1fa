/*
 * Reads the command-line arguments when startup fires, then builds and shows the main window with
 * them.
 */
using System.Windows;

namespace CloseApp
{
    public partial class App : Application
    {
        public App()
        {
            Startup += this_Startup;
        }

        private void this_Startup(object sender, StartupEventArgs e)
        {
            string[] args = e.Args;
            var win = new MainWindow(args);
            win.Show();
        }
    }
}
