/*
 * Signature shared by bus subscribers such as PageVideo.Client_ReceiveMsgEvent.
 */
using Common.Data;

namespace Common.MQ
{
    public delegate void SendMsgHandler(VideoControlMessage msg);
}
