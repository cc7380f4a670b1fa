/*
 * One borderless window per local screen. The window sizes itself from the screen config, shows
 * the first page in a TransitionPresenter scaled by a Viewbox, and joins App.appWindowList when
 * loaded. Depending on the project's communication mode it connects to the TCP hub screen and
 * retries every 5 seconds, or it sets up a UDP endpoint on its own address. Closing it stops the
 * timer, releases the endpoint and removes it from the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Common.Data;
using Common.Transitions;
using Model;
using Model.dto;
using ShowBox.TCP;
using ShowBox.UDP;

namespace ShowBox
{
    /// <summary>
    /// 一个屏幕的全屏窗口：mainFrame显示屏幕的第一个页面，并按通讯方式收发屏幕间的消息
    /// </summary>
    public class MainWindow : Window
    {
        public UDPMessage udpMessage;
        public TCPMessage tcpMessage;
        public ScreenCfg screenCfg;
        public TransitionPresenter mainFrame;
        private DispatcherTimer tcpReconnectTimer;

        public MainWindow(ScreenCfg screenCfg, DPage firstPage)
        {
            this.screenCfg = screenCfg;
            Title = screenCfg.diyName;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Top = 0;
            // A width or height of 0 or less in the config means the primary screen's size.
            Width = screenCfg.wpfScreenWidth > 0 ? screenCfg.wpfScreenWidth : SystemParameters.PrimaryScreenWidth;
            Height = screenCfg.wpfScreenHeight > 0 ? screenCfg.wpfScreenHeight : SystemParameters.PrimaryScreenHeight;
            Background = Brushes.Black;

            mainFrame = new TransitionPresenter();
            mainFrame.Tag = new CFrameTag();
            mainFrame.Content = new PageTemplate(firstPage, mainFrame, new PageQueryString());
            // The Viewbox scales the page, whose size comes from the page config, to fit the
            // window.
            Content = new Viewbox { Child = mainFrame };

            Loaded += this_Loaded;
            Closed += this_Closed;
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is added to the list on Loaded, not in the constructor, and removed in
            // this_Closed.
            App.appWindowList.Add(this);
            if (App.localStorage.cfg.manyScreenCommunicationMode == 3)
            {
                // Mode 3 requires App.localStorage.tcpServerScreenCfg to be set before any window
                // loads.
                ScreenCfg serverScreenCfg = App.localStorage.tcpServerScreenCfg;
                tcpMessage = new TCPMessage(serverScreenCfg.ip, serverScreenCfg.port, mainFrame, screenCfg);
                tcpMessage.initTcpClientAsyncOneTime();
                // Reconnects while the hub is away; an online client is left as it is.
                tcpReconnectTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
                tcpReconnectTimer.Tick += (s, args) => tcpMessage.initTcpClientAsyncOneTime();
                tcpReconnectTimer.Start();
            }
            else
            {
                udpMessage = new UDPMessage(screenCfg.ip, screenCfg.port, mainFrame, screenCfg);
            }
        }

        /// <summary>
        /// Every resource is checked for null with ?. because only one of the UDP and TCP paths was
        /// set up in this_Loaded.
        /// </summary>
        private void this_Closed(object sender, EventArgs e)
        {
            tcpReconnectTimer?.Stop();
            udpMessage?.UnLoaded();
            tcpMessage?.tcpClient?.Close();
            App.appWindowList.Remove(this);
        }
    }
}
