/*
 * Shows a small topmost window centred at the top of the primary screen; clicking its button kills
 * every process named by the first command-line argument, then closes the window.
 */
using System.Windows;

namespace CloseApp
{
    public partial class MainWindow : Window
    {
        private string processName = "";

        public MainWindow(string[] args)
        {
            this.processName = args != null && args.Length > 0 ? args[0] : "";

            InitializeComponent();

            double width = SystemParameters.PrimaryScreenWidth;
            double selfWidth = 36;
            // Centres the window horizontally; on a 1920-wide screen, left is (1920 - 36) / 2 =
            // 942.
            double left = (width - selfWidth) / 2;

            Top = 0;
            Left = left;
            Topmost = true;

            winCloseButton.Click += new RoutedEventHandler(btn_Click);
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // With no argument, the click does nothing and the window stays open.
            if (string.IsNullOrWhiteSpace(processName)) return;

            System.Diagnostics.Process[] process = System.Diagnostics.Process.GetProcessesByName(processName);
            foreach (var p in process)
            {
                p.Kill();
            }

            Close();
        }
    }
}
