/*
 * Lists a control's animation rows ordered by id and maps each to DControlAnimation.
 */
using Model;
using System.Collections.Generic;
using System.Data.SQLite;

namespace Dal
{
    public class DControlAnimationDal
    {
        //控件的入场动画
        public List<DControlAnimation> getByDControlId(int dControlId)
        {
            string strSql = "select * from dControlAnimation where dControlId=@dControlId order by id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@dControlId",dControlId),
                   };
            // An empty result gives an empty list, in the same id order as the query.
            return DataToEntity<DControlAnimation>.FillModelList(SQLiteHelper.ExecuteQuery(strSql, parameters));
        }
    }
}
