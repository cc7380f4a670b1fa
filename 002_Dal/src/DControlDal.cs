/*
 * Lists dControl rows mapped to DControl: every control whose type equals TYPE_CFRAME, or every
 * control on one page.
 */
using Model;
using System.Collections.Generic;
using System.Data.SQLite;

namespace Dal
{
    public class DControlDal
    {
        //控件类型编号见数据库结构 db/showbox.sql
        public const int TYPE_CFRAME = 2;

        public List<DControl> getAllCFrame()
        {
            string strSql = "select * from dControl where type=@type order by id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@type",TYPE_CFRAME),
                   };
            return DataToEntity<DControl>.FillModelList(SQLiteHelper.ExecuteQuery(strSql, parameters));
        }

        //页面上的控件，按idx顺序
        public List<DControl> getByPageId(int pageId)
        {
            // id breaks ties between equal idx values, so the order stays the same between calls.
            string strSql = "select * from dControl where pageId=@pageId order by idx,id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@pageId",pageId),
                   };
            return DataToEntity<DControl>.FillModelList(SQLiteHelper.ExecuteQuery(strSql, parameters));
        }
    }
}
