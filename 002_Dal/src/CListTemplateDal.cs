/*
 * Reads the list template of a control from cListTemplate by control id and maps it with
 * DataToEntity; null when no row exists.
 */
using Model.vo.Work;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public class CListTemplateDal
    {
        //列表控件的模版，按所属控件的id查找
        public CListTemplate get(int dControlId)
        {
            string strSql = "select * from cListTemplate where dControlId=@dControlId";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@dControlId",DbType.Int32,4){ Value=dControlId},
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            // If several rows share the control id, only the first one returned is used.
            return DataToEntity<CListTemplate>.FillModel(dt.Rows[0]);
        }
    }
}
