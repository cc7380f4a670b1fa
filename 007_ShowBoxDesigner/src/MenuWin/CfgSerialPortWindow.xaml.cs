/*
 * Edits the serial-port settings stored under id 1. The constructor fills the form from that
 * record and lists the ports found on this machine in the name combo box. On submit, the handler
 * checks the port name only when the port is enabled, replaces missing numbers with defaults,
 * writes the form back onto a freshly read record and closes the window.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bll;
using Common;
using Label = System.Windows.Controls.Label;
using Model;

namespace ShowBoxDesigner.MenuWin
{
    /// <summary>
    /// CfgSerialPortWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CfgSerialPortWindow : Window
    {
        private readonly CfgSerialPortBll cfgSerialPortBll = new CfgSerialPortBll();

        public CfgSerialPortWindow()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            loadPageData();
        }

        private void loadPageData()
        {
            // Only id 1 is ever read or written, here and in the submit handler.
            var item = cfgSerialPortBll.get(1);
            isEnabled.IsChecked = item.isEnabled;
            baudRate.Text = item.baudRate.ToString();
            dataBit.Text = item.dataBit.ToString();
            isHex.IsChecked = item.isHex;
            initName(item.name);
        }

        private void initName(string currName)
        {
            bool hasCheck = false;
            // The list is read once, when the window opens, so a port plugged in later will not
            // appear until the window is reopened.
            string[] ports = SerialPort.GetPortNames();
            if (ports == null) return;
            foreach (string port in ports)
            {
                var item = new ComboBoxItem();
                item.Content = port;
                if (port == currName)
                {
                    item.IsSelected = true;
                    hasCheck = true;
                }
                name.Items.Add(item);
            }

            // If the saved name is not among the current ports, the first port is selected
            // instead; for example, saved COM3 with only COM1 and COM4 present selects COM1. With
            // no ports the box stays empty.
            if (!hasCheck && ports.Length > 0)
            {
                var item = (ComboBoxItem)name.Items[0];
                item.IsSelected = true;
            }
        }

        private void Submit_Button_Click(object sender, RoutedEventArgs e)
        {
            // The port name is required only while the port is enabled; otherwise the name is
            // saved as it is, even if empty.
            bool isSelect = isEnabled.IsChecked.Value;
            if (isSelect)
            {
                if (String.IsNullOrWhiteSpace(name.Text))
                {
                    System.Windows.MessageBox.Show("请填写串口名称；");
                    return;
                }
            }

            int baudRateInt = DataUtil.ToInt(baudRate.Text);
            // Any value of zero or less returned by ToInt is saved as 9600.
            if (baudRateInt <= 0)
            {
                baudRateInt = 9600;
            }

            int dataBitInt = DataUtil.ToInt(dataBit.Text);
            if (dataBitInt <= 0)
            {
                dataBitInt = 8;
            }

            // The record is read again rather than reused, so any fields this form does not show
            // keep their stored values.
            var item = cfgSerialPortBll.get(1);
            item.isEnabled = isEnabled.IsChecked.Value;
            item.name = name.Text;
            item.baudRate = baudRateInt;
            item.dataBit = dataBitInt;
            item.isHex = isHex.IsChecked.Value;
            cfgSerialPortBll.update(item);

            Close();
        }

        private void mousedown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
