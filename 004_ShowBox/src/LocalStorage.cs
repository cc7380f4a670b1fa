/*
 * State shared by all windows and pages of this process through App.localStorage. It holds the
 * loaded project and its configuration, this machine's address, and the UDP, TCP and serial-port
 * endpoints and sound players that the communication and control code use.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Media;
using System.Net.Sockets;
using Model;

namespace ShowBox
{
    /// <summary>
    /// 进程内共享的状态（App.localStorage）
    /// </summary>
    public class LocalStorage
    {
        //本机IP：本机的屏幕配置（ScreenCfg）所用的地址
        public string localIP { get; set; }
        /// <summary>
        /// manyScreenCommunicationMode in this config decides, for each window, between TCP (value
        /// 3) and UDP.
        /// </summary>
        public Cfg cfg { get; set; }
        /// <summary>
        /// App shuts down when this is still null after loading, and PageTemplate reads its name
        /// for the project path.
        /// </summary>
        public Myproject currentProject { get; set; }
        //没有窗口的UDPMessage时使用的发送端
        public UdpClient udpClient { get; set; }
        //对外TCP连接，键为 ip:port
        public ConcurrentDictionary<string, TcpClient> tcpClientList { get; set; } = new ConcurrentDictionary<string, TcpClient>();
        //已打开的串口
        public List<SerialPort> serialPortList { get; set; } = new List<SerialPort>();
        //TCP模式下的中转服务所在的屏幕（第一个屏幕）
        public ScreenCfg tcpServerScreenCfg { get; set; }
        public SoundPlayer buttonSoundPlayer { get; set; }
        public SoundPlayer flyScreenSoundPlayer { get; set; }
    }
}
