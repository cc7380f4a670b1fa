/*
 * Plain data holder pairing a message string with the toScreenCfgId integer.
 */
namespace ShowBox.UDP
{
    public class MessageScreenCfg
    {
        public string message { get; set; }
        public int toScreenCfgId { get; set; }
    }
}
