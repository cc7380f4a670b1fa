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
    }
}
