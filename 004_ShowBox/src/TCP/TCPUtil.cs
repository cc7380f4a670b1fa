/*
 * Static helpers for sending over TCP. Inner messages are wrapped in a MessageDto, serialized to
 * JSON with a '|' terminator, and written on the shared client of the first PreviewWindow or
 * MainWindow that holds a TCPMessage. Outer messages are raw text or hex bytes, written to
 * per-address clients that are cached in App.localStorage.tcpClientList and created on demand.
 * Each send runs on a new thread, and IsOnline is checked before every write, so a missing or
 * closed client makes the message drop without any report.
 */
using Bll;
using Common;
using Common.Transitions;
using Common.util;
using Model;
using Model.dto;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace ShowBox.TCP
{
    public class TCPUtil
    {
        //同一地址的对外连接一次只由一个发送线程查找和建立，不同地址互不等待
        private static readonly ConcurrentDictionary<string, object> tcpClientOutLocks = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Performs two independent steps, so one call can do both. First, a positive linkToPageId
        /// triggers a link: on this machine's ip it is applied directly to the local PageTemplate
        /// for the control's target frame, as a dialog when isDialogLink is set and as a page
        /// switch otherwise. For any other ip the control is sent in a MessageDto with no
        /// messageCode. Second, a non-blank messageCode is sent as its own message.
        /// </summary>
        public static void sendLinkMessageOrMessageCode(DControl newDControl, string messageCode, ScreenCfg toScreenCfg, PageTemplate currPageTemplate, TransitionPresenter currMainFrame, object sender, PageQueryString pageQueryString = null)
        {
            //本地跳转消息需特殊处理，对于远程跳转信息，对于后面要绑定的事件会有一定影响
            if (newDControl.linkToPageId > 0)
            {
                if (!string.IsNullOrWhiteSpace(toScreenCfg.ip) && toScreenCfg.ip == App.localStorage.localIP)
                {
                    PageTemplate toScreenFirstPageTemplate = ShowBox.manage.PageTemplateUtil.getScreenFirstPageTemplate(toScreenCfg.id, currPageTemplate);
                    PageTemplate toPageTemplate = ShowBox.manage.PageTemplateUtil.getPageTemplateOfScreen(toScreenFirstPageTemplate, newDControl.showInWhichCFrame, currMainFrame);
                    //跳转页面，注意针对单个控件跳转、依于对话框跳转
                    //单条控件跳转  插入到视图显示上,跳转到相应的控件
                    //找不到目标框架时不跳转（与UDPUtil相同）
                    if (toPageTemplate != null && newDControl.linkToPageId > 0 && newDControl.isDialogLink)
                    {
                        toPageTemplate.insertToPage.insertFrameDialog(newDControl, sender);
                    }
                    else if (toPageTemplate != null && newDControl.linkToPageId > 0)
                    {
                        toPageTemplate.insertToPage.linkToPageWithPageSwitchType(newDControl, pageQueryString);
                    }
                }
                else
                {
                    MessageDto messageDto = new MessageDto();
                    messageDto.toIp = toScreenCfg.ip;
                    messageDto.toPort = toScreenCfg.port;
                    messageDto.toScreenCfgId = toScreenCfg.id;
                    messageDto.dControl = newDControl;//：一般用于页面跳转，外部进行配置
                    messageDto.messageCode = null;
                    sendInnerMessage(messageDto);
                }
            }

            if (!string.IsNullOrWhiteSpace(messageCode))
            {
                MessageDto messageDto = new MessageDto();
                messageDto.toIp = toScreenCfg.ip;
                messageDto.toPort = toScreenCfg.port;
                messageDto.toScreenCfgId = toScreenCfg.id;
                messageDto.dControl = null;
                messageDto.messageCode = messageCode;
                sendInnerMessage(messageDto);
            }
        }

        /// <summary>
        /// Walks App.appWindowList in order and returns the TCPMessage of the first PreviewWindow
        /// or MainWindow that has one, or null; windows of other types are skipped.
        /// </summary>
        private static TCPMessage getTcpMessage()
        {
            TCPMessage tcpMessage = null;
            //目前适用2个窗口：预览，以及主窗口
            foreach (Window window in App.appWindowList)
            {
                if (window is PreviewWindow) {
                    PreviewWindow previewWindow = (PreviewWindow)window;
                    if (previewWindow.tcpMessage != null)
                    {
                        tcpMessage = previewWindow.tcpMessage;
                        break;
                    }
                }
                else if (window is MainWindow) {
                    MainWindow mainWindow = (MainWindow)window;
                    if (mainWindow.tcpMessage != null)
                    {
                        tcpMessage = mainWindow.tcpMessage;
                        break;
                    }
                }
            }
            return tcpMessage;
        }


        /**
         * 发送对内消息（在mainWindow上应该有对应连接）
         * 参数：对接收端发的地址
         */
        public static void sendInnerMessage(MessageDto messageDto)
        {
            try
            {

                // Captured on the caller's thread. It may be null or not yet connected; the send
                // thread checks this before writing.
                TcpClient tcpClient = getTcpClient();


                InnerMessageDto innerMessageDto = new InnerMessageDto();
                innerMessageDto.tcpClient = tcpClient;
                innerMessageDto.messageDto = messageDto;
                Thread sendThread = new Thread(SendInnerMessageThreadFun);
                sendThread.Start(innerMessageDto);

            }
            catch (Exception e)
            {
                // Only failures in finding the client or starting the thread land here; write
                // failures are reported by the send thread.
                MessageBox.Show("UDP发送异常：" + e.Message);
            }
        }

        private static void SendInnerMessageThreadFun(object obj)
        {
            if (obj == null) return;
            InnerMessageDto innerMessageDto = (InnerMessageDto)obj;

            MessageDto messageDto = innerMessageDto.messageDto;
            TcpClient tcpClient = innerMessageDto.tcpClient;
            if (messageDto == null) return;
            
            // The message is dropped when no window holds a client or when IsOnline reports it
            // closed.
            if (tcpClient == null || !IsOnline(tcpClient)) return;

            string messageTemp = SerializationUtil.objectToJsonString<MessageDto>(messageDto);
            //粘包问题，UDP可以多次读取，流和帧结合
            messageTemp = messageTemp + "|";

            // The UTF-8 encoding and the '|' terminator match what TCPMessage.ReceiveMessage
            // decodes and splits on.
            Byte[] sendBytes = Encoding.UTF8.GetBytes(messageTemp);
            try
            {
                NetworkStream streamTemp = tcpClient.GetStream();
                streamTemp.Write(sendBytes, 0, sendBytes.Length);
                streamTemp.Flush();
            }
            catch (Exception e)
            {
                MessageBox.Show("发送消息异常：" + e.Message);
            }


        }

        /**
         * 发送对外消息（在mainWindow上无对应连接，同时与对内地址不同）
         * 参数：对接收端发的地址
         */
        public static void sendMessageOut(DControlTCP dControlTCP)
        {
            try
            {

                TcpClient tcpClient = getTcpClient();


                OutMessageDto outMessageDto = new OutMessageDto();
                outMessageDto.dControlTCP = dControlTCP;
                outMessageDto.tcpClient = tcpClient;

                Thread sendThread = new Thread(SendMessageOutThreadFun);
                sendThread.Start(outMessageDto);

            }
            catch (Exception e)
            {
                MessageBox.Show("UDP发送异常：" + e.Message);
            }
        }

        private static void SendMessageOutThreadFun(object obj)
        {
            if (obj == null) return;
            OutMessageDto outMessageDto = (OutMessageDto)obj;

            DControlTCP dControlTCP = outMessageDto.dControlTCP;

            if (dControlTCP == null) return;
            
            if (string.IsNullOrWhiteSpace(dControlTCP.messageCode)) return;

            // The delay, in milliseconds, runs on the send thread, so the caller is not held up.
            if (dControlTCP.delayMs > 0) Thread.Sleep(dControlTCP.delayMs);

            TcpClient tcpClient = null;
            // The lock covers only finding or creating the client, not the write. Example: ip "a"
            // with port 4001 gives the key "a:4001", which every other send to that address
            // shares.
            lock (tcpClientOutLocks.GetOrAdd(dControlTCP.ip + ":" + dControlTCP.port, key => new object()))
                tcpClient = getTcpClientOut(dControlTCP.ip, dControlTCP.port);

            if (tcpClient == null || !IsOnline(tcpClient)) return;

            Byte[] sendBytes = null;
            // Hex text is converted by SerialPortUtil.str2HexByte and other text is sent as UTF-8;
            // neither form gets the '|' terminator used for inner messages.
            if (dControlTCP.isHex) {
                sendBytes = SerialPortUtil.str2HexByte(dControlTCP.messageCode);
            }
            else
            {
                sendBytes = Encoding.UTF8.GetBytes(dControlTCP.messageCode);
            }

            try
            {
                NetworkStream streamTemp = tcpClient.GetStream();
                streamTemp.Write(sendBytes, 0, sendBytes.Length);
                streamTemp.Flush();
            }
            catch (Exception e)
            {
                MessageBox.Show("对外发送消息异常：" + e.Message);
            }


        }

        /// <summary>
        /// Writes raw UTF-8 on the caller's thread, with no JSON wrapping or terminator. Nothing is
        /// sent for a missing or closed client or a blank code.
        /// </summary>
        public static void sendMessageToAll(TcpClient tcpClient, string messageCode)
        {

            if (tcpClient == null || !IsOnline(tcpClient)) return;
            if (string.IsNullOrWhiteSpace(messageCode)) return;

            Byte[] sendBytes = Encoding.UTF8.GetBytes(messageCode);

            try
            {
                NetworkStream streamTemp = tcpClient.GetStream();
                streamTemp.Write(sendBytes, 0, sendBytes.Length);
                streamTemp.Flush();
            }
            catch (Exception e)
            {
                MessageBox.Show("发送消息异常：" + e.Message);
            }
        }

        public static bool IsOnline(TcpClient c)
        {
            // Poll with a 1000 microsecond timeout is true when data is readable or the connection
            // has closed, and true with nothing Available means the peer closed. Example: after
            // the peer closes, Poll is true and Available is 0, so the result is false. With 20
            // bytes waiting, the result depends only on Connected.
            return !(c.Client.Poll(1000, SelectMode.SelectRead) && (c.Client.Available == 0) || !c.Client.Connected);
        }


        /// <summary>
        /// Uses the same window search as getTcpMessage and returns that TCPMessage's current
        /// tcpClient, or null.
        /// </summary>
        public static TcpClient getTcpClient()
        {
            TcpClient tcpClient = null;
            foreach (Window window in App.appWindowList)
            {
                if (window is PreviewWindow)
                {
                    PreviewWindow previewWindow = (PreviewWindow)window;
                    if (previewWindow.tcpMessage != null)
                    {
                        tcpClient = previewWindow.tcpMessage.tcpClient;
                        break;
                    }
                }
                else if (window is MainWindow)
                {
                    MainWindow mainWindow = (MainWindow)window;
                    if (mainWindow.tcpMessage != null)
                    {
                        tcpClient = mainWindow.tcpMessage.tcpClient;
                        break;
                    }
                }
            }
            return tcpClient;
        }

        /// <summary>
        /// Returns the cached client for "ip:port", connecting synchronously when there is none and
        /// reconnecting once when the cached one is no longer online. A failed connect, including a
        /// malformed ip, stores null, so the next call tries again. SendMessageOutThreadFun calls
        /// this under the per-address lock.
        /// </summary>
        public static TcpClient getTcpClientOut(string remoteIp, int remotePort)
        {
            string key = remoteIp + ":" + remotePort;
            // Adding the key with null first lets the indexer reads below always find it.
            if (!App.localStorage.tcpClientList.ContainsKey(key)) App.localStorage.tcpClientList[key] = null;
           
            if (App.localStorage.tcpClientList[key] == null)
            {
                TcpClient tcpClientTemp = new TcpClient();
                try
                {
                    tcpClientTemp.Connect(IPAddress.Parse(remoteIp), remotePort);
                    App.localStorage.tcpClientList[key] = tcpClientTemp;

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    tcpClientTemp.Close();
                    App.localStorage.tcpClientList[key] = null;
                }
            }


            // A client that has gone offline is closed and replaced by a fresh connect; if that
            // connect fails, the slot becomes null.
            if (App.localStorage.tcpClientList[key] != null && !IsOnline(App.localStorage.tcpClientList[key]))
            {
                App.localStorage.tcpClientList[key]?.Close();
                App.localStorage.tcpClientList[key] = null;


                TcpClient tcpClientTemp = new TcpClient();
                try
                {
                    tcpClientTemp.Connect(IPAddress.Parse(remoteIp), remotePort);
                    App.localStorage.tcpClientList[key] = tcpClientTemp;

                }
                catch (Exception e)
                {
                    tcpClientTemp.Close();
                    App.localStorage.tcpClientList[key] = null;
                    Console.WriteLine(e.Message);
                }

            }


            return App.localStorage.tcpClientList[key];
        }

       
    }
}
