/*
 * Reads and writes dControlEvent rows. Lookups map rows with DataToEntity: one by control, screen
 * config and video position, or all of a control's rows. insert and update bind the same named
 * parameters through getParameters and differ only in their SQL; update keys on entity.id, while
 * insert leaves the id to the database.
 */
using Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public class DControlEventDal
    {
        public DControlEvent getByDControlIdScreenCfgIdVideoPositionSeconds(int dControlId, int screenCfgId, int videoPositionSeconds)
        {
            // All three values must match exactly; with no ORDER BY, if several rows match, SQLite
            // decides which comes first and only that one is returned.
            string strSql = "select * from dControlEvent where dControlId=@dControlId and screenCfgId=@screenCfgId and videoPositionSeconds=@videoPositionSeconds";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@dControlId",dControlId),
                   new SQLiteParameter("@screenCfgId",screenCfgId),
                   new SQLiteParameter("@videoPositionSeconds",videoPositionSeconds),
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<DControlEvent>.FillModel(dt.Rows[0]);
        }

        //控件的全部事件（每个屏幕一行）
        public List<DControlEvent> getByDControlId(int dControlId)
        {
            // Sorting by screenCfgId then id keeps each screen's rows together, in id order.
            string strSql = "select * from dControlEvent where dControlId=@dControlId order by screenCfgId,id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@dControlId",dControlId),
                   };
            return DataToEntity<DControlEvent>.FillModelList(SQLiteHelper.ExecuteQuery(strSql, parameters));
        }

        public int insert(DControlEvent entity)
        {
            string strSql = "insert into dControlEvent(dControlId,screenCfgId,linkToPageId,showInWhichCFrame,isDialogLink,messageCode,messageCodeOut,videoPositionSeconds,isMouseDown) " +
                "values(@dControlId,@screenCfgId,@linkToPageId,@showInWhichCFrame,@isDialogLink,@messageCode,@messageCodeOut,@videoPositionSeconds,@isMouseDown)";
            // Returns the affected row count from SQLiteHelper; entity.id is not set to the new
            // row's id.
            return SQLiteHelper.ExecuteNonQuery(strSql, getParameters(entity));
        }

        public int update(DControlEvent entity)
        {
            // Every listed column is overwritten, so callers must pass a fully filled entity; an
            // id with no row changes nothing.
            string strSql = "update dControlEvent set dControlId=@dControlId,screenCfgId=@screenCfgId,linkToPageId=@linkToPageId,showInWhichCFrame=@showInWhichCFrame,isDialogLink=@isDialogLink," +
                "messageCode=@messageCode,messageCodeOut=@messageCodeOut,videoPositionSeconds=@videoPositionSeconds,isMouseDown=@isMouseDown where id=@id";
            return SQLiteHelper.ExecuteNonQuery(strSql, getParameters(entity));
        }

        /// <summary>
        /// insert and update both bind from here, so a new column needs a parameter here and a
        /// matching name in both SQL strings.
        /// </summary>
        private SQLiteParameter[] getParameters(DControlEvent entity)
        {
            SQLiteParameter[] parameters ={
                    new SQLiteParameter("@dControlId",entity.dControlId),
                    new SQLiteParameter("@screenCfgId",entity.screenCfgId),
                    new SQLiteParameter("@linkToPageId",entity.linkToPageId),
                    new SQLiteParameter("@showInWhichCFrame",entity.showInWhichCFrame),
                    new SQLiteParameter("@isDialogLink",entity.isDialogLink),
                    new SQLiteParameter("@messageCode",entity.messageCode),
                    new SQLiteParameter("@messageCodeOut",entity.messageCodeOut),
                    new SQLiteParameter("@videoPositionSeconds",entity.videoPositionSeconds),
                    new SQLiteParameter("@isMouseDown",entity.isMouseDown),
                    new SQLiteParameter("@id",entity.id)
                   };
            return parameters;
        }
    }
}
