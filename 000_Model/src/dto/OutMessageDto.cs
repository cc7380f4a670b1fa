/*
 * Pairs a control's TCP or UDP target settings with the client objects for that endpoint.
 */
using System.Net.Sockets;
using Model;

namespace Model.dto
{
    public class OutMessageDto
    {
        public DControlTCP dControlTCP { get; set; }
        public DControlUDP dControlUDP { get; set; }
        public TcpClient tcpClient { get; set; }
        public UdpClient udpClient { get; set; }
    }
}
