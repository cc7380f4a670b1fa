/*
 * Looks up the current project in the database that connectionString points at. It returns the row
 * of myproject with isCurrent=1 that has the lowest id, or null when no row is marked.
 */
using Model;
using System.Data;

namespace Dal
{
    public class MyprojectDal
    {
        //当前项目：isCurrent=1的那一行，在启动时的数据库（1.db）中
        public Myproject getCurrent()
        {
            // Because of "order by id limit 1", the result is fixed when more than one row has
            // isCurrent=1.
            string strSql = "select * from myproject where isCurrent=1 order by id limit 1";
            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, null);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<Myproject>.FillModel(dt.Rows[0]);
        }
    }
}
