/*
 * Routes cross-screen links and inner messages to the TCP or UDP sender, passing every argument
 * unchanged. A manyScreenCommunicationMode of 3 selects TCP; any other value selects UDP.
 */
using Model;
using Model.dto;
using ShowBox.manage;
using ShowBox.TCP;
using ShowBox.UDP;

namespace ShowBox.util
{
    public class UDPTCPUtil
    {
        public static void linkOrSendMessage(DControl newDControl, string messageCode, ScreenCfg toScreenCfg, PageTemplate currPageTemplate, Common.Transitions.TransitionPresenter mainFrame, object sender, PageQueryString pageQueryString = null)
        {
            // The mode is read on every call, so a change to cfg applies to the next send.
            if (App.localStorage.cfg.manyScreenCommunicationMode == 3)
            {
                TCPUtil.sendLinkMessageOrMessageCode(newDControl, messageCode, toScreenCfg, currPageTemplate, mainFrame, sender, pageQueryString);
            }
            else
            {
                UDPUtil.sendLinkMessageOrMessageCode(newDControl, messageCode, toScreenCfg, currPageTemplate, mainFrame, sender, pageQueryString);
            }
        }

        public static void sendInnerMessage(MessageDto messageDto)
        {
            if (App.localStorage.cfg.manyScreenCommunicationMode == 3)
            {
                TCPUtil.sendInnerMessage(messageDto);
            }
            else
            {
                UDPUtil.sendMessageInner(messageDto);
            }
        }
    }
}
