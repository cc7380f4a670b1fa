/*
 * Reads storageVideo rows, either one row by id or every video of a folder in display order.
 */
using Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public class StorageVideoDal
    {
        public StorageVideo get(int id)
        {
            string strSql = "select * from storageVideo where id=@id";
            // The id is bound as an Int32 parameter. A missing row gives null, not an exception.
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@id",DbType.Int32,4){ Value=id},
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<StorageVideo>.FillModel(dt.Rows[0]);
        }

        //同一文件夹的视频，按idx顺序
        public List<StorageVideo> getByFolderId(int folderId)
        {
            // id breaks ties between equal idx values, so two videos with the same idx still come
            // back in the same order each time. A folder with no videos gives an empty list.
            string strSql = "select * from storageVideo where folderId=@folderId order by idx,id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@folderId",folderId),
                   };
            return DataToEntity<StorageVideo>.FillModelList(SQLiteHelper.ExecuteQuery(strSql, parameters));
        }
    }
}
