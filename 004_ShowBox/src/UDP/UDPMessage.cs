/*
 * Listens for UDP datagrams on a configured local ip and port and turns them into page actions for
 * one screen, using the same framing and filtering as the TCP receiver. Bare command words are
 * wrapped into two JSON frames, and text is collected until it ends with '|'. Each frame addressed
 * to this screen's ip and id is run on the current PageTemplate through the UI dispatcher. The
 * constructor binds the socket and starts the receive thread; UnLoaded stops it.
 */
using Bll;
using Common;
using Common.util;
using Common.Transitions;
using Model;
using Model.dto;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace ShowBox.UDP
{
    public class UDPMessage
    {
        /// <summary>
        /// Stays null when binding fails, and then no receive thread is started.
        /// </summary>
        public UdpClient udpClient = null;
        private bool receiveLoop = true;
        /// <summary>
        /// Local address and port to bind, not a remote peer.
        /// </summary>
        private string ip = null;
        private int port = 0;
        private TransitionPresenter mainFrame = null;
        public ScreenCfg screenCfg = null;
        CfgMessageTranslateBll cfgMessageTranslateBll = new CfgMessageTranslateBll();
        public UDPMessage(string ip, int port, TransitionPresenter mainFrame, ScreenCfg screenCfg)
        {
            this.ip = ip;
            this.port = port;
            this.mainFrame = mainFrame;
            this.screenCfg = screenCfg;
            this.initReceiveClient();
        }

        /**
        * 初始化接收客户端开启线程
        */
        public void initReceiveClient()
        {
            try
            {
                // IPAddress.Parse throws FormatException on a malformed ip, which falls to the
                // general catch. An ip not assigned to this machine gives AddressNotAvailable.
                var iep = new IPEndPoint(IPAddress.Parse(this.ip), this.port);
                this.udpClient = new UdpClient(iep);
                #region 关闭UdpClient的reset行为
                {
                    // These constants combine into the Winsock control code SIO_UDP_CONNRESET.
                    // Setting it to false stops an ICMP port-unreachable reply to an earlier send
                    // from making later Receive calls fail with a connection reset.
                    uint IOC_IN = 0x80000000;
                    uint IOC_VENDOR = 0x18000000;
                    uint SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
                    this.udpClient.Client.IOControl((int)SIO_UDP_CONNRESET, new byte[] { Convert.ToByte(false) }, null);
                }
                #endregion
                Thread receiveThread = new Thread(ReceiveMessage);
                receiveThread.Start();
                Console.WriteLine("服务端建立");
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
                {
                    MessageBox.Show("软件打开了两次，请检查，或者重启电脑\r" + e.Message +
             e.ErrorCode);
                }
                else if (e.SocketErrorCode == SocketError.AddressNotAvailable)
                {
                    MessageBox.Show("设置 - 屏幕列表 - 编辑，请检查ip是否填写正确\r" + e.Message +
                e.ErrorCode);
                }
                else
                {
                    MessageBox.Show(e.Message + e.ErrorCode);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /**
        * 接收外部发送过来的消息
        */
        private void ReceiveMessage(object obj)
        {
            // Receive fills this with each sender's endpoint; the sender is not used further.
            IPEndPoint iep = new IPEndPoint(IPAddress.Any, 0); // 指向可以从任

            string restString = "";

            try
            {
                while (receiveLoop)
                {
                    // Once UnLoaded closes udpClient, this call throws and the catch below ends
                    // the thread.
                    Byte[] buffer = udpClient.Receive(ref iep);   //如果无数据传过来，recv会阻塞线程，程序止步于此
                    int bufferLen = buffer.Length;
                    if (bufferLen > 0)
                    {
                        // Each datagram is decoded on its own; no decoder state carries over
                        // between datagrams.
                        string restTemp = Encoding.UTF8.GetString(buffer, 0, bufferLen);

                        if (string.IsNullOrWhiteSpace(restTemp)) continue;

                        // Works like the TCP receiver: a datagram starting with one of these words
                        // is replaced by a frame carrying it plus a releaseScreenSaver frame, both
                        // addressed to this screen. Example: "gotoPage_2" matches the "gotoPage"
                        // prefix and becomes two '|'-terminated JSON frames.
                        if (restTemp.StartsWith("gotoPage") 
                            || restTemp.StartsWith("gotoVideoPosition")
                            || restTemp.StartsWith("gotoVideo")
                            || restTemp.StartsWith("gotoPreviousVideo")
                            || restTemp.StartsWith("gotoNextVideo")
                            || restTemp.StartsWith("playVideo")
                            || restTemp.StartsWith("pauseVideo")
                            || restTemp.StartsWith("stopVideo")
                            || restTemp.StartsWith("replayVideo")
                            || restTemp.StartsWith("videoForward")
                            || restTemp.StartsWith("videoBack")
                            || restTemp.StartsWith("volumePlus")
                            || restTemp.StartsWith("volumeMinus")
                            || restTemp.StartsWith("computerShutDown")
                           || restTemp.StartsWith("noAudio")
                           || restTemp.StartsWith("softShutDown") 
                           || restTemp.StartsWith("gotoPageDialog") 
                           || restTemp.StartsWith("gotoPreviousImage") 
                           || restTemp.StartsWith("gotoNextImage") 
                           || restTemp.StartsWith("gotoPreviousPage") 
                           || restTemp.StartsWith("gotoNextPage") 
                           || restTemp.StartsWith("closePageDialog")
                           || restTemp.StartsWith("releaseScreenSaver") 
                           || restTemp.StartsWith("volumeUp")
                           || restTemp.StartsWith("volumeDown")
                           )
                        {
                            //这些消息，要补上对于中控的动作，左轮停止，以防左轮重复无响应操作
                            MessageDto messageDto = new MessageDto();
                            messageDto.toIp = this.screenCfg.ip;
                            messageDto.toPort = this.screenCfg.port;
                            messageDto.toScreenCfgId = this.screenCfg.id;
                            messageDto.dControl = null;
                            messageDto.messageCode = restTemp;
                            string restjson = SerializationUtil.objectToJsonString<MessageDto>(messageDto);
                            restTemp = restjson + "|";

                            MessageDto messageDto2 = new MessageDto();
                            messageDto2.toIp = this.screenCfg.ip;
                            messageDto2.toPort = this.screenCfg.port;
                            messageDto2.toScreenCfgId = this.screenCfg.id;
                            messageDto2.dControl = null;
                            messageDto2.messageCode = "releaseScreenSaver";
                            string restjson2 = SerializationUtil.objectToJsonString<MessageDto>(messageDto2);
                            restTemp = restTemp + restjson2 + "|";

                        }

                        //粘包问题，UDP可以多次读取，流和帧结合
                        restString += restTemp;

                        // Datagrams are joined until the text ends with '|'. A frame split over
                        // two datagrams is rejoined before splitting, and the empty piece after
                        // the final '|' is skipped.
                        if (restString.EndsWith("|"))
                        {
                            string restStringTemp = restString;
                            restString = "";

                            string[] restStringTempArr = restStringTemp.Split('|');

                            foreach (string str in restStringTempArr)
                            {
                                if (string.IsNullOrWhiteSpace(str)) continue;
                                MessageDto messageDto = null;
                                try
                                {
                                    // A frame that fails to parse or convert is skipped on its
                                    // own. MessageUtil.switchMessage supplies the messageCode and
                                    // toScreenCfgId that replace the parsed ones.
                                    messageDto = SerializationUtil.jsonStringToObject<MessageDto>(str);
                                    if (messageDto.messageCode != null)
                                    {
                                        //自定义的消息转换结构
                                        MessageDto messageDtoTemp = MessageUtil.switchMessage(messageDto);
                                        //转换成功
                                        messageDto.messageCode = messageDtoTemp.messageCode;
                                        messageDto.toScreenCfgId = messageDtoTemp.toScreenCfgId;
                                    }

                                }
                                catch (Exception)
                                {
                                    continue;
                                }

                                // A toScreenCfgId of 0 matches every screen with this ip; any
                                // other value must equal screenCfg.id.
                                if (!string.IsNullOrWhiteSpace(messageDto.toIp) && messageDto.toIp == this.screenCfg.ip)
                                { 
                                     if (this.screenCfg.id == messageDto.toScreenCfgId || messageDto.toScreenCfgId ==0)
                                     {
                                            // Invoke waits for the UI thread, so the next frame is
                                            // not handled until this one has run. Nothing happens
                                            // when the frame is not showing a PageTemplate.
                                            mainFrame?.Dispatcher.Invoke(() =>
                                            {
                                                PageTemplate currPageTemplate = this.mainFrame?.Content as PageTemplate;
                                                if (currPageTemplate == null) return;
                                                currPageTemplate.insertToPage.ReceiveMessageLinkTo(messageDto, this.screenCfg, currPageTemplate);
                                            });
                                    }
                                }

                            }

                        }

                    }
                    // Datagrams that arrive during the pause queue in the socket's receive buffer.
                    Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("UDPMessage接收消息异常：" + e.Message);
            }
        }

        /**
        * 关闭收发消息
        */
        internal void UnLoaded()
        {
            // The flag is read only between datagrams; closing the client is what releases a
            // thread blocked in Receive.
            receiveLoop = false;
            udpClient?.Close();
        }

        /**
         * 消息翻译，将软件口令翻译成设备指令，发给对应接收端
         */
        private string translateOutMessage(string message)
        {
            // Same translation as in TCPMessage. JSON text is returned unchanged; otherwise the
            // part before the first '_' is mapped to its device code, with the second part
            // appended as DataUtil.ToInt's number. The result is then wrapped into a frame for
            // this screen plus a releaseScreenSaver frame. An unknown code comes back as given.
            if (!message.StartsWith("{"))
            {
                string[] arr = message.Split('_');
                CfgMessageTranslate cfgMessageTranslate = cfgMessageTranslateBll.getByMessageCode(arr[0]);

                if (cfgMessageTranslate != null)
                {
                    message = cfgMessageTranslate.toMessageCode;
                    if (arr.Length >= 2)
                    {
                        message = message + "_" + DataUtil.ToInt(arr[1]);
                    }
                    //将发嵌入式消息，转换为发螺丝刀消息
                    MessageDto messageDto = new MessageDto();
                    messageDto.toIp = this.screenCfg.ip;
                    messageDto.toPort = this.screenCfg.port;
                    messageDto.toScreenCfgId = this.screenCfg.id;
                    messageDto.dControl = null;
                    messageDto.messageCode = message;
                    string restjson = SerializationUtil.objectToJsonString<MessageDto>(messageDto);
                    message = restjson + "|";

                    MessageDto messageDto2 = new MessageDto();
                    messageDto2.toIp = this.screenCfg.ip;
                    messageDto2.toPort = this.screenCfg.port;
                    messageDto2.toScreenCfgId = this.screenCfg.id;
                    messageDto2.dControl = null;
                    messageDto2.messageCode = "releaseScreenSaver";
                    string restjson2 = SerializationUtil.objectToJsonString<MessageDto>(messageDto2);
                    message = message + restjson2 + "|";

                }
            }
            return message;
        }

    }
}
