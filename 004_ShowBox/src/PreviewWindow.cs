/*
 * A window type that holds the message handlers, screen configuration and transition presenter as
 * public fields and has no behavior of its own.
 */
using System.Windows;
using Common.Transitions;
using Model;
using ShowBox.TCP;
using ShowBox.UDP;

namespace ShowBox
{
    /// <summary>
    /// 屏幕的预览窗口，与MainWindow有相同的成员（消息收发按类型查找它）；本程序中没有打开它的地方
    /// </summary>
    public class PreviewWindow : Window
    {
        public UDPMessage udpMessage;
        public TCPMessage tcpMessage;
        public ScreenCfg screenCfg;
        public TransitionPresenter mainFrame;
    }
}
