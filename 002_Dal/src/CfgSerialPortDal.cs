/*
 * Reads one cfgSerialPort row by id into CfgSerialPort, or null, and updates a row by id from an
 * entity's values, returning the affected row count from SQLiteHelper.
 */
using Model;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public class CfgSerialPortDal
    {
        public CfgSerialPort get(int id)
        {
            string strSql = "select * from cfgSerialPort where id=@id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@id",DbType.Int32,4){ Value=id},
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<CfgSerialPort>.FillModel(dt.Rows[0]);
        }

        public int update(CfgSerialPort entity)
        {
            // Only name, baudRate, dataBit, isEnabled and isHex are written; parity, stopBits and
            // receiveBitsPerTimes on entity are not stored by this call.
            string strSql = "update cfgSerialPort set name=@name,baudRate=@baudRate,dataBit=@dataBit,isEnabled=@isEnabled,isHex=@isHex where id=@id";
            SQLiteParameter[] parameters ={
                    new SQLiteParameter("@name",entity.name),
                    new SQLiteParameter("@baudRate",entity.baudRate),
                    new SQLiteParameter("@dataBit",entity.dataBit),
                    new SQLiteParameter("@isEnabled",entity.isEnabled),
                    new SQLiteParameter("@isHex",entity.isHex),
                    new SQLiteParameter("@id",entity.id)
                   };
            return SQLiteHelper.ExecuteNonQuery(strSql, parameters);
        }
    }
}
