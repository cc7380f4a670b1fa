/*
 * When the multi-screen communication mode is TCP (3), the first screen config returned by findAll
 * is recorded as the TCP relay host. If this machine's IP matches that screen, the machine starts
 * a TcpListenerServer on the screen's port and stops it when the application exits.
 */
using System.Collections.Generic;
using System.Windows;
using Bll;
using Model;
using ShowBox.TCP;

namespace ShowBox.Communication
{
    public class CommunicationUtil
    {
        /// <summary>
        /// TCP模式（manyScreenCommunicationMode为3）：中转服务在第一个屏幕（id最小）所在的电脑上，
        /// 监听该屏幕的端口，各屏幕窗口的TCPMessage都连接到它；程序退出时停止。
        /// </summary>
        public void initServerClient()
        {
            if (App.localStorage.cfg.manyScreenCommunicationMode != 3) return;
            List<ScreenCfg> screenCfgList = new ScreenCfgBll().findAll();
            if (screenCfgList.Count == 0) return;
            ScreenCfg serverScreenCfg = screenCfgList[0];
            // This is stored before the IP check, so every instance records which screen hosts the
            // server, including instances that return on the next line.
            App.localStorage.tcpServerScreenCfg = serverScreenCfg;
            if (serverScreenCfg.ip != App.localStorage.localIP) return;
            TcpListenerServer server = new TcpListenerServer(serverScreenCfg.port);
            // The exit handler stops the listener when the application shuts down.
            Application.Current.Exit += (sender, e) => server.UnLoaded();
        }
    }
}
