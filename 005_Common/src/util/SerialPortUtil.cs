/*
 * Creates, caches and writes to serial ports described by CfgSerialPort or DControlSerialPort
 * settings. getSerialPort looks a port up by name in a list the caller keeps, and otherwise
 * creates it through createSerialPort, opens it and adds it, so one open SerialPort per name is
 * shared. sendOneMessage passes the port and its settings to a new thread, which waits delayMs and
 * then writes the message as hex bytes or ASCII text. getParity and getStopBits turn integer codes
 * from the settings into enum values.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using Model.dto;
using System.Threading;
using System.Windows;

namespace Common.util
{
    public class SerialPortUtil
    {

        /// <summary>
        ///  是否存在 此串口
        /// </summary>
        /// <param name="portname"></param>
        /// <returns></returns>
        public static bool isExistsPort(string portname)
        {
            // 取本机COM口列表 
            string[] portList = System.IO.Ports.SerialPort.GetPortNames();
            if (portList == null)
                return false;

            Boolean flag = false;
            foreach (string port in portList)
            {
                // Exact, case-sensitive match, so "com3" does not find "COM3".
                if (port == portname)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        ///  关闭串口
        /// </summary>
        /// <param name="mySerialPort"></param>
        public static void close(SerialPort mySerialPort)
        {
            // A null or already closed port is left alone; an exception from Close is only written
            // to the console and never reaches the caller.
            if (mySerialPort == null)
                return;
            if (!mySerialPort.IsOpen)
                return;

            try
            {
                mySerialPort.Close();
            }
            catch (Exception exc)
            {
                Console.WriteLine("串口关闭异常：" + exc.Message);
            }

        }


        /// <summary>
        /// 将str转换为16进制byte数组
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] str2HexByte(string str)
        {
            // Spaces are removed first, so "01 0A FF" becomes {0x01, 0x0A, 0xFF}. The array holds
            // Length / 2 bytes; with an odd length such as "ABC" the last Substring throws, the
            // catch swallows it and {0xAB} comes back. A non-hex pair also throws, leaving it and
            // every later byte at zero.
            str = str.Replace(" ", "");

            byte[] bytes = new byte[str.Length / 2];
            try
            {
                for (int i = 0; i < str.Length; i += 2)
                {
                    bytes[i / 2] = Convert.ToByte(str.Substring(i, 2), 16);
                }
            }
            catch (Exception)
            {
            }
            return bytes;
        }

        /// <summary>
        /// 将16进制byte数组转换为str
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string HexByteToStr(byte[] bytes)
        {
            // Writes each byte as two uppercase hex digits separated by single spaces: {0x01,
            // 0xAB} gives "01 AB", which str2HexByte reads back. Null or empty input gives an
            // empty string.
            string str = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (i > 0)
                        str += " ";
                    str += (bytes[i].ToString("X2"));
                }
            }


            return str;
        }


        public static Parity getParity(int val)
        {
            // Code 0 and every code outside 1 to 4 give Parity.None.
            Parity parity = Parity.None;
            if (val == 1)
            {
                parity = Parity.Odd;
            }
            else if (val == 2)
            {
                parity = Parity.Even;
            }
            else if (val == 3)
            {
                parity = Parity.Mark;
            }
            else if (val == 4)
            {
                parity = Parity.Space;
            }
            return parity;
        }
        public static StopBits getStopBits(int val)
        {
            // Code 2 maps to OnePointFive and 3 to Two; 1 and every other code, 0 included, give
            // One.
            StopBits stopBits = StopBits.One;
            if (val == 1)
            {
                stopBits = StopBits.One;
            }
            else if (val == 2)
            {
                stopBits = StopBits.OnePointFive;
            }
            else if (val == 3)
            {
                stopBits = StopBits.Two;
            }
            return stopBits;

        }

        /// <summary>
        ///  创建串口对象
        /// </summary>
        /// <param name="cfgSerialPort"></param>
        /// <returns></returns>
        public static SerialPort createSerialPort(CfgSerialPort cfgSerialPort)
        {
            SerialPort serialPort = null;
            // Returns null when the name is blank, the baud rate isn't positive or the name isn't
            // among the machine's ports. The settings object itself must not be null. The port is
            // returned closed.
            if (string.IsNullOrWhiteSpace(cfgSerialPort.name))
                return serialPort;

            if (!(cfgSerialPort.baudRate > 0))
                return serialPort;
            if (!isExistsPort(cfgSerialPort.name))
                return serialPort;



            serialPort = new SerialPort(cfgSerialPort.name);
            serialPort.BaudRate = cfgSerialPort.baudRate;
            // SerialPort rejects DataBits outside 5 to 8 with an ArgumentOutOfRangeException,
            // which reaches the caller.
            serialPort.DataBits = cfgSerialPort.dataBit;
            serialPort.Parity = getParity(cfgSerialPort.parity);
            serialPort.StopBits = getStopBits(cfgSerialPort.stopBits);
            serialPort.Handshake = System.IO.Ports.Handshake.None;
            // Only a positive value replaces the SerialPort default threshold for raising
            // DataReceived.
            if (cfgSerialPort.receiveBitsPerTimes > 0)
            {
                serialPort.ReceivedBytesThreshold = cfgSerialPort.receiveBitsPerTimes;
            }
            return serialPort;
        }

        /// <summary>
        ///  创建串口对象
        /// </summary>
        /// <param name="dControlSerialPort"></param>
        /// <returns></returns>
        public static SerialPort createSerialPort(DControlSerialPort dControlSerialPort)
        {
            SerialPort serialPort = null;
            if (string.IsNullOrWhiteSpace(dControlSerialPort.name))
                return serialPort;

            if (!(dControlSerialPort.baudRate > 0))
                return serialPort;
            if (!isExistsPort(dControlSerialPort.name))
                return serialPort;



            // Same checks and settings as the CfgSerialPort overload, except that
            // ReceivedBytesThreshold is never set.
            serialPort = new SerialPort(dControlSerialPort.name);
            serialPort.BaudRate = dControlSerialPort.baudRate;
            serialPort.DataBits = dControlSerialPort.dataBit;
            serialPort.Parity = getParity(dControlSerialPort.parity);
            serialPort.StopBits = getStopBits(dControlSerialPort.stopBits);
            serialPort.Handshake = System.IO.Ports.Handshake.None;
            
            return serialPort;
        }


        /// <summary>
        ///  发送消息
        /// </summary>
        /// <param name="serialPort"></param>
        /// <param name="dControlSerialPort"></param>
        public static void sendOneMessage_bak(SerialPort serialPort, DControlSerialPort dControlSerialPort)
        {
            // Writes on the calling thread with the same checks as
            // SendMessageOutSerialPortThreadFun, but without delayMs and without a catch, so write
            // errors reach the caller.
            if (serialPort == null)
                return;
            if (!serialPort.IsOpen)
                return;
            if (dControlSerialPort == null)
                return;
            if (string.IsNullOrWhiteSpace(dControlSerialPort.messageCode))
                return;

            if (dControlSerialPort.isHex)
            {
                SendMessageOneHex(serialPort, dControlSerialPort.messageCode);
            }
            else
            {
                SendMessageOneASCII(serialPort, dControlSerialPort.messageCode);
            }
        }





        /// <summary>
        ///  发送消息
        /// </summary>
        /// <param name="serialPort"></param>
        /// <param name="dControlSerialPort"></param>
        public static void sendOneMessage(SerialPort serialPort, DControlSerialPort dControlSerialPort)
        {
            try
            {
                // Returns as soon as the thread starts; the checks, the delay and the write all
                // run on it. Nothing orders threads from successive calls, so two messages with
                // different delays can reach the port in either order. Only failures creating or
                // starting the thread land in this catch.
                OutMessageSerialPortDto dto = new OutMessageSerialPortDto();
                dto.dControlSerialPort = dControlSerialPort;
                dto.serialPort = serialPort;
                Thread t = new Thread(new ParameterizedThreadStart(SendMessageOutSerialPortThreadFun));
                t.Start(dto);
            }
            catch (Exception e)
            {
                MessageBox.Show("UDP发送异常：" + e.Message);
            }
        }





        /// <summary>
        ///  发送串口消息
        ///  线程方法
        /// </summary>
        /// <param name="obj"></param>
        private static void SendMessageOutSerialPortThreadFun(object obj)
        {
            if (obj == null)
                return;
            // obj must be an OutMessageSerialPortDto, as sendOneMessage passes.
            OutMessageSerialPortDto dto = (OutMessageSerialPortDto)obj;
            DControlSerialPort dControlSerialPort = dto.dControlSerialPort;
            SerialPort serialPort = dto.serialPort;

            if (serialPort == null)
                return;
            if (!serialPort.IsOpen)
                return;
            if (dControlSerialPort == null)
                return;
            if (string.IsNullOrWhiteSpace(dControlSerialPort.messageCode))
                return;


            // The sleep blocks only this worker thread, not the caller of sendOneMessage.
            if (dControlSerialPort.delayMs > 0)
                System.Threading.Thread.Sleep(dControlSerialPort.delayMs);

            // The port can close or time out after the checks above; the error is only written to
            // the console, as in close, so this thread does not end the application.
            try
            {
                if (dControlSerialPort.isHex)
                {
                    SendMessageOneHex(serialPort, dControlSerialPort.messageCode);
                }
                else
                {
                    SendMessageOneASCII(serialPort, dControlSerialPort.messageCode);
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("串口发送异常：" + exc.Message);
            }
        }
        private static void SendMessageOneHex(SerialPort serialPort, string message)
        {
            if (serialPort == null)
                return;
            if (!serialPort.IsOpen)
                return;
            // Malformed hex text yields the partial or zero-filled array described at str2HexByte,
            // which is still written.
            byte[] hexdata = str2HexByte(message);
            serialPort.Write(hexdata, 0, hexdata.Length);
        }
        private static void SendMessageOneASCII(SerialPort serialPort, string message)
        {
            if (serialPort == null)
                return;
            if (!serialPort.IsOpen)
                return;
            // Encoding is set on the shared port object, so it stays ASCII for later string writes
            // by any caller; characters outside ASCII are sent as '?'.
            serialPort.Encoding = Encoding.ASCII;
            serialPort.Write(message);
        }



        public static Boolean isInList(List<SerialPort> serialPortList, string portName)
        {
            Boolean flag = false;
            // Scans the whole list without stopping at a match; a null list throws.
            foreach (SerialPort sp in serialPortList)
            {
                if (sp.PortName == portName)
                {
                    flag = true;
                }
            }
            return flag;
        }
        public static SerialPort getFromList(List<SerialPort> serialPortList, string portName)
        {
            SerialPort ret = null;
            // When several entries share the name, the last one wins; names compare exactly and
            // case-sensitively.
            foreach (SerialPort sp in serialPortList)
            {
                if (sp.PortName == portName)
                {
                    ret = sp;
                }
            }
            return ret;
        }

        public static SerialPort getSerialPort(List<SerialPort> serialPortList, DControlSerialPort dControlSerialPort)
        {
            SerialPort ret = null;
            // dControlSerialPort must not be null; a blank name returns null without touching the
            // list.
            if (string.IsNullOrWhiteSpace(dControlSerialPort.name))
                return ret;

            ret = getFromList(serialPortList, dControlSerialPort.name);
            if(ret == null)
            {
                try
                {
                    ret = createSerialPort(dControlSerialPort);
                    if(ret != null)
                    {
                        // The port is added only after Open succeeds, so the list holds opened
                        // ports. If Open throws, the message box is shown and the created, closed
                        // port is still returned without being added; the send methods then skip
                        // it because IsOpen is false, and the next call tries to create it again.
                        ret.Open();
                        serialPortList.Add(ret);
                    }
                }
                catch(Exception e)
                {
                    MessageBox.Show("打开串口失败：" + e.Message);
                }
                
            }

            return ret;
        }
    }
}
