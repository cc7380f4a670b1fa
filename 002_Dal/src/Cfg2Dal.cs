/*
 * Unlike the other data classes, both methods pass a connection string explicitly, so Cfg2 is read
 * and written outside the default database.
 */
using Model;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    //注册信息，在connectionString_reg所指的1.db中
    public class Cfg2Dal
    {
        public Cfg2 get(int id)
        {
            string strSql = "select * from Cfg2 where id=@id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@id",DbType.Int32,4){ Value=id},
                   };

            // A null table or no row for the id yields null rather than an empty Cfg2.
            DataTable dt = SQLiteHelper.ExecuteQuery(SQLiteHelper.connectionString_reg, strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<Cfg2>.FillModel(dt.Rows[0]);
        }

        public int update(Cfg2 entity)
        {
            // All five columns besides id are overwritten from entity; a null rg1 or validateCode
            // is stored as NULL, and an id with no row changes nothing.
            string strSql = "update Cfg2 set sd=@sd,cd=@cd,ld=@ld,rg1=@rg1,validateCode=@validateCode where id=@id";
            SQLiteParameter[] parameters ={
                    new SQLiteParameter("@sd",entity.sd),
                    new SQLiteParameter("@cd",entity.cd),
                    new SQLiteParameter("@ld",entity.ld),
                    new SQLiteParameter("@rg1",entity.rg1),
                    new SQLiteParameter("@validateCode",entity.validateCode),
                    new SQLiteParameter("@id",entity.id)
                   };
            return SQLiteHelper.ExecuteNonQuery(SQLiteHelper.connectionString_reg, strSql, parameters);
        }
    }
}
