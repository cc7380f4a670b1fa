/*
 * Message addressed by ip, port and screen config id, carrying a message code and a control.
 */
using Model;

namespace Model.dto
{
    public class MessageDto
    {
        public string toIp { get; set; }
        public int toPort { get; set; }
        public int toScreenCfgId { get; set; }
        public DControl dControl { get; set; }
        public string messageCode { get; set; }
    }
}
