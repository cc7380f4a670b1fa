/*
 * Handlers run synchronously on the sender's thread, in subscription order. Sending with no
 * subscribers does nothing.
 */
using Common.Data;

namespace Common.MQ
{
    /// <summary>
    /// 页面内的消息总线：SendMsg把消息广播给每个订阅者
    /// </summary>
    public class MqServer
    {
        public event SendMsgHandler sendMsgEvent;

        public void SendMsg(VideoControlMessage msg)
        {
            sendMsgEvent?.Invoke(msg);
        }
    }
}
