/*
 * Each menu handler opens a settings dialog owned by this window. ShowDialog blocks until the
 * dialog closes, and the main window stays disabled meanwhile.
 */
using System.Windows;
using ShowBoxDesigner.MenuWin;

namespace ShowBoxDesigner
{
    /// <summary>
    /// 设计器主窗口：菜单“设置”打开各设置窗口
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void CfgUdp_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Setting the owner keeps the dialog above the main window.
            new CfgUdpWindow { Owner = this }.ShowDialog();
        }

        private void CfgSerialPort_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            new CfgSerialPortWindow { Owner = this }.ShowDialog();
        }
    }
}
