/*
 * Reads and writes rows of the cfgUdp SQLite table as CfgUdp objects through SQLiteHelper, binding
 * every value as a parameter. get maps a single row keyed by id, and update writes the editable
 * columns back under the same key.
 */
using Model;
using System;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace Dal
{
    public class CfgUdpDal
    {
        public CfgUdp get(int id)
        {
            string strSql = "select * from cfgUdp where id=@id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@id",DbType.Int32,4){ Value=id},
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            // A null table and an empty result both yield null, so callers cannot tell them apart.
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            else
            {
                // Only the first row is mapped.
                CfgUdp model = DataToEntity<CfgUdp>.FillModel(dt.Rows[0]);
                return model;
            }
        }

        public int update(CfgUdp entity)
        {

            string strSql = "update cfgUdp set name=@name,ip=@ip,port=@port,isHex=@isHex,isEnabled=@isEnabled  where id=@id";
            SQLiteParameter[] parameters ={
                    new SQLiteParameter("@name",entity.name),
                    new SQLiteParameter("@ip",entity.ip),
                    new SQLiteParameter("@port",entity.port),
                    new SQLiteParameter("@isHex",entity.isHex),
                    new SQLiteParameter("@isEnabled",entity.isEnabled),
                    new SQLiteParameter("@id",entity.id)
                   };

            // Returns the affected row count, so 0 means no row had entity.id.
            int rows = SQLiteHelper.ExecuteNonQuery(strSql, parameters);
            return rows;
        }
    }
}
