/*
 * Reads one cfg row by id from the default database and maps it column by column into Cfg, or
 * returns null when nothing matches.
 */
using Model;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public class CfgDal
    {
        public Cfg get(int id)
        {
            string strSql = "select * from cfg where id=@id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@id",DbType.Int32,4){ Value=id},
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<Cfg>.FillModel(dt.Rows[0]);
        }
    }
}
