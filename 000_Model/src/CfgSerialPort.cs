/*
 * Serial port settings row of cfgSerialPort, read by id and mapped column by column into these
 * properties by DataToEntity.
 */
namespace Model
{
    public class CfgSerialPort
    {
        public int id { get; set; }
        public string name { get; set; }
        public int baudRate { get; set; }
        public int dataBit { get; set; }
        public int parity { get; set; }
        public int stopBits { get; set; }
        public int receiveBitsPerTimes { get; set; }
        public bool isEnabled { get; set; }
        public bool isHex { get; set; }
    }
}
