/*
 * Reads one cfgBigScreen row by id from the default database into CfgBigScreen through
 * DataToEntity; a missing row or null table yields null.
 */
using Model;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public class CfgBigScreenDal
    {
        public CfgBigScreen get(int id)
        {
            string strSql = "select * from cfgBigScreen where id=@id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@id",DbType.Int32,4){ Value=id},
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<CfgBigScreen>.FillModel(dt.Rows[0]);
        }
    }
}
