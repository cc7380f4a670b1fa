/*
 * Finds the cfgMessageTranslate row whose messageCode equals the argument and maps the first one
 * into CfgMessageTranslate, or returns null.
 */
using Model;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public class CfgMessageTranslateDal
    {
        public CfgMessageTranslate getByMessageCode(string messageCode)
        {
            string strSql = "select * from cfgMessageTranslate where messageCode=@messageCode";
            // With a null messageCode the comparison becomes SQL NULL, no row matches, and the
            // result is null.
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@messageCode",messageCode),
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<CfgMessageTranslate>.FillModel(dt.Rows[0]);
        }
    }
}
