/*
 * Sends links and message codes between screens, and raw messages to outside devices, over UDP. A
 * link to a screen whose ip equals the local IP is handled in-process by inserting the page or
 * dialog into a frame. A link to any other screen becomes a MessageDto, serialized to JSON and
 * sent as a datagram. A message code always goes as its own datagram. Each send gets its UdpClient
 * from getUdpClient on the calling thread, then runs on a new thread, where failures are shown in
 * a message box.
 */
using Model;
using Model.dto;
using ShowBox.manage;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;

namespace ShowBox.UDP
{
    public class UDPUtil
    {

        /// <summary>
        /// The link and the message code are handled independently, so one call can do both.
        /// Example: linkToPageId 5 and messageCode "A" to a remote screen send two datagrams, one
        /// carrying only dControl and one carrying only messageCode. A linkToPageId of zero or less
        /// skips the link part.
        /// </summary>
        public static void sendLinkMessageOrMessageCode(DControl newDControl, string messageCode, ScreenCfg toScreenCfg, PageTemplate currPageTemplate, Common.Transitions.TransitionPresenter currMainFrame, object sender, PageQueryString pageQueryString = null)
        {
            //发送跳转页面消息
            if (newDControl.linkToPageId > 0)
            {
                string ipStr = toScreenCfg.ip;
                // A blank ip is never treated as local, so such a screen falls through to the
                // network path below.
                if (!string.IsNullOrWhiteSpace(ipStr) && ipStr == App.localStorage.localIP)
                {
                    //获取屏幕的第一个页面模板
                    PageTemplate toPageTemplate = PageTemplateUtil.getScreenFirstPageTemplate(toScreenCfg.id, currPageTemplate);

                    // 获取页面要显示到的窗体  
                    PageTemplate showToPageTemplate = PageTemplateUtil.getPageTemplateOfScreen(toPageTemplate, newDControl.showInWhichCFrame, currMainFrame);
                    // When no frame is found for showInWhichCFrame, the link is dropped without
                    // any message.
                    if (showToPageTemplate != null)
                    {
                        // A dialog link opens inside the found frame and receives the sender;
                        // pageQueryString reaches only the ordinary page switch.
                        if (newDControl.linkToPageId > 0 && newDControl.isDialogLink)
                        {
                            showToPageTemplate.insertToPage.insertFrameDialog(newDControl, sender);
                        }
                        else if (newDControl.linkToPageId > 0)
                        {
                            showToPageTemplate.insertToPage.linkToPageWithPageSwitchType(newDControl, pageQueryString);
                        }
                    }
                }
                else
                {
                    MessageDto messageDto = new MessageDto();
                    messageDto.toIp = toScreenCfg.ip;
                    messageDto.toPort = toScreenCfg.port;
                    messageDto.toScreenCfgId = toScreenCfg.id;
                    messageDto.dControl = newDControl;
                    // The code is left null here so the receiver gets a pure link; any message
                    // code is sent as a separate datagram below.
                    messageDto.messageCode = null;
                    sendMessageInner(messageDto);
                }
            }

            // 发送消息
            if (!string.IsNullOrWhiteSpace(messageCode))
            {
                MessageDto messageDto = new MessageDto();
                messageDto.toIp = toScreenCfg.ip;
                messageDto.toPort = toScreenCfg.port;
                messageDto.toScreenCfgId = toScreenCfg.id;
                messageDto.dControl = null;
                messageDto.messageCode = messageCode;
                sendMessageInner(messageDto);
            }
        }

        public static void sendMessageInner(MessageDto messageDto)
        {
            try
            {
                // Only getting the client and starting the thread can fail here; send errors
                // surface on the worker thread instead.
                UdpClient udpClient = getUdpClient();
                InnerMessageDto innerMessageDto = new InnerMessageDto();
                innerMessageDto.udpClient = udpClient;
                innerMessageDto.messageDto = messageDto;
                Thread t1 = new Thread(new ParameterizedThreadStart(SendMessageInnerThreadFun));
                t1.Start(innerMessageDto);
            }
            catch (Exception ex)
            {
                MessageBox.Show("UDP发送异常：" + ex.Message);
            }
        }

        static void SendMessageInnerThreadFun(object obj)
        {
            if (obj == null) return;
            InnerMessageDto innerMessageDto = (InnerMessageDto)obj;
            MessageDto messageDto = innerMessageDto.messageDto;
            UdpClient udpClient = innerMessageDto.udpClient;
            if (udpClient == null) return;
            if (messageDto == null) return;
            // A screen with an empty or bad ip is reported here, on the worker thread, like an
            // outside send in SendMessageOutThreadFun.
            try
            {
                IPEndPoint ipEp = new IPEndPoint(IPAddress.Parse(messageDto.toIp), messageDto.toPort);
                string json = Common.util.SerializationUtil.objectToJsonString(messageDto);
                // A "|" is appended after every JSON payload as its terminator.
                json = json + "|";
                byte[] data = System.Text.Encoding.UTF8.GetBytes(json);
                udpClient.Send(data, data.Length, ipEp);
            }
            catch (Exception ex)
            {
                MessageBox.Show("UDP发送异常：\r\n" + messageDto.toIp + ":" + messageDto.toPort + "\r\n" + ex.Message);
            }
        }

        public static void sendMessageOut(Model.DControlUDP dControlUDP)
        {
            try
            {
                UdpClient udpClient = getUdpClient();
                OutMessageDto outMessageDto = new OutMessageDto();
                outMessageDto.dControlUDP = dControlUDP;
                outMessageDto.udpClient = udpClient;
                Thread t1 = new Thread(new ParameterizedThreadStart(SendMessageOutThreadFun));
                t1.Start(outMessageDto);
            }
            catch (Exception ex)
            {
                MessageBox.Show("UDP发送异常：" + ex.Message);
            }
        }

        static void SendMessageOutThreadFun(object obj)
        {
            if (obj == null) return;
            OutMessageDto outMessageDto = (OutMessageDto)obj;
            DControlUDP dControlUDP = outMessageDto.dControlUDP;
            UdpClient udpClient = outMessageDto.udpClient;
            if (udpClient == null) return;
            if (dControlUDP == null) return;
            // A blank code is skipped before any delay, so nothing is sent and no error is shown.
            if (string.IsNullOrWhiteSpace(dControlUDP.messageCode)) return;
            // The wait runs on the worker thread, so the caller is not blocked; delayMs 500 sends
            // about half a second later.
            if (dControlUDP.delayMs > 0)
            {
                Thread.Sleep(dControlUDP.delayMs);
            }
            try
            {
                IPEndPoint ipEp = new IPEndPoint(IPAddress.Parse(dControlUDP.ip), dControlUDP.port);
                byte[] data = null;
                if (dControlUDP.isHex)
                {
                    // Conversion runs inside the try, so text that str2HexByte rejects is reported
                    // like a send failure.
                    data = Common.util.SerialPortUtil.str2HexByte(dControlUDP.messageCode);
                }
                else
                {
                    data = System.Text.Encoding.UTF8.GetBytes(dControlUDP.messageCode);
                }
                udpClient.Send(data, data.Length, ipEp);
            }
            catch (Exception ex)
            {
                MessageBox.Show("对外发送消息异常：\r\n" + dControlUDP.ip + ":" + dControlUDP.port + "\r\n" + ex.Message);
            }
        }


        /// <summary>
        /// The first PreviewWindow or MainWindow in App.appWindowList, in list order, that has a
        /// udpMessage supplies its client. Windows of other types are skipped.
        /// </summary>
        public static UdpClient getUdpClient()
        {
            UdpClient udpClient = null;
            foreach (Window window in App.appWindowList)
            {
                if (window is PreviewWindow)
                {
                    PreviewWindow previewWindow = (PreviewWindow)window;
                    if (previewWindow.udpMessage != null)
                    {
                        udpClient = previewWindow.udpMessage.udpClient;
                        break;
                    }
                }
                else if (window is MainWindow)
                {
                    MainWindow mainWindow = (MainWindow)window;
                    if (mainWindow.udpMessage != null)
                    {
                        udpClient = mainWindow.udpMessage.udpClient;
                        break;
                    }
                }
            }
            // Without such a window, one shared client is created lazily, stored in
            // App.localStorage and reused by later calls. Being unbound, it gets a local port from
            // the OS on its first send.
            if (udpClient == null)
            {
                udpClient = App.localStorage.udpClient;
                if (udpClient == null)
                {
                    var udp = new UdpClient();
                    App.localStorage.udpClient = udp;
                    udpClient = udp;
                }
            }
            return udpClient;
        }
        
    }
}
