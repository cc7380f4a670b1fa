/*
 * Edits the UDP settings stored under id 1. The form is filled from that record when the window
 * opens. On submit, the IP and port are checked only while UDP is enabled. The form is then
 * written back onto a freshly read record, and the window closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Bll;
using Common;
using Label = System.Windows.Controls.Label;
using Model;

namespace ShowBoxDesigner.MenuWin
{
    /// <summary>
    /// CfgUdpWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CfgUdpWindow : Window
    {
        private readonly CfgUdpBll cfgUdpBll = new CfgUdpBll();

        public CfgUdpWindow()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            loadPageData();
        }

        private void loadPageData()
        {
            var item = cfgUdpBll.get(1);
            isEnabled.IsChecked = item.isEnabled;
            ip.Text = item.ip.ToString();
            port.Text = item.port.ToString();
            isHex.IsChecked = item.isHex;
        }

        private void Submit_Button_Click(object sender, RoutedEventArgs e)
        {
            bool isSelect = isEnabled.IsChecked.Value;
            if (isSelect)
            {
                // The IP is only checked for being non-blank; its format is not validated.
                if (String.IsNullOrWhiteSpace(ip.Text))
                {
                    System.Windows.MessageBox.Show("请填写IP；");
                    return;
                }

                if (String.IsNullOrWhiteSpace(port.Text))
                {
                    System.Windows.MessageBox.Show("请填写端口号；");
                    return;
                }

                // These checks are skipped when UDP is disabled, so a disabled form can save a
                // blank IP.
                if (!DataUtil.isInt(port.Text))
                {
                    System.Windows.MessageBox.Show("端口号必须是整数；");
                    return;
                }
            }

            var item = cfgUdpBll.get(1);
            item.isEnabled = isEnabled.IsChecked.Value;
            item.ip = ip.Text;
            // When the port text is not an integer, which is only possible while disabled, the
            // stored port is kept; for example, "abc" over a stored 5000 leaves 5000.
            item.port = DataUtil.isInt(port.Text) ? int.Parse(port.Text) : item.port;
            item.isHex = isHex.IsChecked.Value;
            cfgUdpBll.update(item);
            Close();
        }

        private void mousedown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
