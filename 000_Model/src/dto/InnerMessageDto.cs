/*
 * Bundles a MessageDto with the TCP or UDP client object it goes with.
 */
using System.Net.Sockets;

namespace Model.dto
{
    public class InnerMessageDto
    {
        public TcpClient tcpClient { get; set; }
        public UdpClient udpClient { get; set; }
        public MessageDto messageDto { get; set; }
    }
}
