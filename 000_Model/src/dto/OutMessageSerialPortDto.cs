/*
 * Pairs a control's serial port settings with a SerialPort instance.
 */
using System.IO.Ports;
using Model;

namespace Model.dto
{
    public class OutMessageSerialPortDto
    {
        public DControlSerialPort dControlSerialPort { get; set; }
        public SerialPort serialPort { get; set; }
    }
}
