/*
 * A named UDP endpoint with its address, port, hex flag and enabled flag.
 */
namespace Model
{
    public class CfgUdp
    {
        public int id { get; set; }
        public string name { get; set; }
        public string ip { get; set; }
        public int port { get; set; }
        public bool isHex { get; set; }
        public bool isEnabled { get; set; }
    }
}
