/*
 * Reads serial port settings by id and writes them back; update returns its argument unchanged,
 * not the row count.
 */
using Dal;
using Model;

namespace Bll
{
    public class CfgSerialPortBll
    {
        private readonly CfgSerialPortDal cfgSerialPortDal = new CfgSerialPortDal();

        public CfgSerialPort get(int id)
        {
            return cfgSerialPortDal.get(id);
        }

        public CfgSerialPort update(CfgSerialPort cfgSerialPort)
        {
            cfgSerialPortDal.update(cfgSerialPort);
            return cfgSerialPort;
        }
    }
}
