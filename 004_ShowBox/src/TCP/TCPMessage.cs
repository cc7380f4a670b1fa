/*
 * Keeps one outgoing TCP connection to a remote controller and turns what arrives on it into page
 * actions for one screen. initTcpClientAsyncOneTime starts an asynchronous connect.
 * connectCallBack finishes it and starts a receive thread. ReceiveMessage reassembles
 * '|'-terminated JSON frames, keeps those addressed to this screen's ip and id, and hands each to
 * the current PageTemplate on the UI thread. The tcpClient property is also read by TCPUtil, which
 * finds it through the window list and writes outgoing frames on the same socket.
 */
using Bll;
using Common;
using Common.util;
using Common.Transitions;
using Model;
using ShowBox;
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using Model.dto;
using System.Threading;
using ShowBox.manage;

namespace ShowBox.TCP
{
    public class TCPMessage
    {
        /*1 对内接收和发送  */
        public TcpClient tcpClient { get; set; }
        private string remoteIp = "";
        private int remotePort = 0;
        /// <summary>
        /// Its Dispatcher runs the page actions, and its Content must be a PageTemplate for a frame
        /// to have any effect; when it is null, frames are parsed and then dropped.
        /// </summary>
        private TransitionPresenter mainFrame = null;
        /// <summary>
        /// Supplies ip, port and id: incoming frames are accepted only for this ip, and wrapped
        /// commands are addressed to this screen.
        /// </summary>
        public ScreenCfg screenCfg = null;
        CfgMessageTranslateBll cfgMessageTranslateBll = new CfgMessageTranslateBll();

       
        public TCPMessage(string remoteIp, int remotePort, TransitionPresenter mainFrame, ScreenCfg screenCfg)
        {
            this.remoteIp = remoteIp;
            this.remotePort = remotePort;
            this.mainFrame = mainFrame;
            this.screenCfg = screenCfg;
        }

        /// <summary>
        /// Can be called repeatedly. It returns at once while the current client is online;
        /// otherwise it closes the old client and starts a new asynchronous connect whose result
        /// arrives in connectCallBack.
        /// </summary>
        public void initTcpClientAsyncOneTime()
        {
            //单条消息在线，不会再建立了
            if (tcpClient != null && TCPUtil.IsOnline(tcpClient)) return;

            tcpClient?.Close();
            tcpClient = null;

            try
            {
                tcpClient = new TcpClient();
                // The new client is passed as the async state so the callback can tell it apart
                // from any later replacement.
                tcpClient.BeginConnect(IPAddress.Parse(this.remoteIp), this.remotePort, new AsyncCallback(connectCallBack), tcpClient);
            }
            catch (Exception e)
            {
                // IPAddress.Parse throws on a malformed remoteIp; the error is only logged and no
                // callback will run for this attempt.
                Console.WriteLine(e.Message);
            }

        }

        private void connectCallBack(IAsyncResult ar)
        {
            //重连后，旧连接的回调不再处理
            if (tcpClient == null || ar.AsyncState != tcpClient) return;
            // Connected is false when the connect failed. EndConnect is still called to complete
            // the operation; it raises the failure, which is logged, and no receive thread starts.
            if (!tcpClient.Connected == true)
            {
                try
                {
                    tcpClient.EndConnect(ar);
                }
                catch (Exception e)
                {
                    Console.WriteLine("结束单次异步连接失败" + e.Message);
                }
                return;
            }
            else
            {
                tcpClient.EndConnect(ar);
                Thread receiveThread = new Thread(ReceiveMessage);
                receiveThread.Start();
            }

        }

        private void ReceiveMessage()
        {
            try
            {
                
                // Holds received text that has not yet been closed by a trailing '|'.
                string restString = "";
                NetworkStream networkStream = tcpClient.GetStream();
                //跨两次读取的多字节字符由解码器接上
                System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();

                while (true)
                {

                    //循环实现 持续监听指定客户端消息
                    byte[] outBytes = new byte[1024];
                    // Blocks until at least one byte arrives; a result of 0 means the peer closed
                    // the connection.
                    int length = networkStream.Read(outBytes, 0, outBytes.Length);
                    if (length > 0)
                    {

                        char[] chars = new char[decoder.GetCharCount(outBytes, 0, length)];
                        decoder.GetChars(outBytes, 0, length, chars, 0);
                        string restTemp = new string(chars);
                        // Trailing NUL characters are removed, and a chunk that is then empty or
                        // whitespace is skipped without touching restString.
                        restTemp = restTemp.TrimEnd('\0');
                        if (string.IsNullOrWhiteSpace(restTemp))
                        {
                            continue;
                        }
                        // The test runs on the raw chunk before reassembly, so it matches a bare
                        // command word rather than a JSON frame, which starts with '{'. Prefix
                        // matching also accepts suffixed codes: "gotoPage_2" becomes one frame
                        // carrying gotoPage_2 and one carrying releaseScreenSaver, both addressed
                        // to this screen.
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

                        //粘包问题，TCP可以多次读取，流和帧结合
                        restString += restTemp;

                        // Frames are processed only once the collected text ends with '|'.
                        // Example: the chunks "{A}|{B" and then "}|" do nothing on the first read
                        // and give "{A}|{B}|" on the second, which splits into {A}, {B} and an
                        // empty tail that is skipped.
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
                                    // Any exception from parsing or from MessageUtil.switchMessage
                                    // drops only this frame. The converted code and screen id
                                    // replace the parsed ones, while toIp comes from the frame.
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

                                if (!string.IsNullOrWhiteSpace(messageDto.toIp) && messageDto.toIp == this.screenCfg.ip)
                                {
                                    // A toScreenCfgId of 0 matches every screen at this ip; any
                                    // other value must equal this screen's id.
                                    if (this.screenCfg.id == messageDto.toScreenCfgId || messageDto.toScreenCfgId ==0)
                                    {
                                        // Invoke waits for the UI thread, so frames are handled
                                        // one at a time in arrival order.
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
                    else
                    {
                        //对方关闭了连接，由重连定时器重新连接
                        break;
                    }

                    // Data arriving during the pause waits in the socket buffer and may come back
                    // as one larger chunk.
                    Thread.Sleep(100);
                }
            
            }
            catch (Exception e)
            {
                // A read failure ends the thread after logging; a new receive thread starts only
                // after a later successful connect.
                Console.WriteLine("TCP接收消息异常：" + e.Message);
            }
           
        }

        /**
         * 消息翻译，将软件口令翻译成设备指令，发给对应接收端
         */
        private string translateOutMessage(string message)
        {
            // Text starting with '{' is treated as a JSON frame and returned unchanged. Otherwise
            // the part before the first '_' is looked up, and an unknown code is returned as
            // given. A known code becomes its device code, with the second part appended as the
            // number DataUtil.ToInt gives; later parts are dropped.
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
                    // The translated code is then wrapped like a received command: a frame for
                    // this screen, followed by a releaseScreenSaver frame, each ending in '|'.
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
