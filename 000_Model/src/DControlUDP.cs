/*
 * Address, port, millisecond delay, hex flag and message code for a control's UDP output.
 */
namespace Model
{
    public class DControlUDP
    {
        public string ip { get; set; }
        public int port { get; set; }
        public int delayMs { get; set; }
        public bool isHex { get; set; }
        public string messageCode { get; set; }
    }
}
