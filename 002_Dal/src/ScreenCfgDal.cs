/*
 * Reads every row of screenCfg in id order. App uses a screen's position in this list to pick
 * which page it shows first.
 */
using Model;
using System.Collections.Generic;

namespace Dal
{
    public class ScreenCfgDal
    {
        public List<ScreenCfg> findAll()
        {
            string strSql = "select * from screenCfg order by id";
            return DataToEntity<ScreenCfg>.FillModelList(SQLiteHelper.ExecuteQuery(strSql, null));
        }
    }
}
