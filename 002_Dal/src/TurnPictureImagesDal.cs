/*
 * Lists the images of one control in display order, joined with their stored-image records.
 */
using Model.dto;
using System.Collections.Generic;
using System.Data.SQLite;

namespace Dal
{
    public class TurnPictureImagesDal
    {
        //控件的图片，按idx顺序；url为存储图片的相对地址（内置图片storageImageId为负数，没有url）
        public List<TurnPictureImagesDto> getByDControlId(int dControlId)
        {
            // The left join keeps rows that have no storageImage match. For those rows url and
            // storageImageTitle come back null. Ordering by t.id after t.idx keeps images with
            // equal idx in a stable order.
            string strSql = "select t.id,t.dControlId,t.storageImageId,t.isLink,t.idx,s.url,s.title as storageImageTitle " +
                "from turnPictureImages t left join storageImage s on s.id=t.storageImageId where t.dControlId=@dControlId order by t.idx,t.id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@dControlId",dControlId),
                   };
            return DataToEntity<TurnPictureImagesDto>.FillModelList(SQLiteHelper.ExecuteQuery(strSql, parameters));
        }
    }
}
