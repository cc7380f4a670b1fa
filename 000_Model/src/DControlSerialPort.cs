/*
 * Serial port parameters, a millisecond delay, hex flag and message code of a control;
 * OutMessageSerialPortDto pairs it with a SerialPort.
 */
namespace Model
{
    public class DControlSerialPort
    {
        public string name { get; set; }
        public int baudRate { get; set; }
        public int dataBit { get; set; }
        public int parity { get; set; }
        public int stopBits { get; set; }
        public int delayMs { get; set; }
        public bool isHex { get; set; }
        public string messageCode { get; set; }
    }
}
