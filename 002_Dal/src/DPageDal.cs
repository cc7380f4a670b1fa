/*
 * Reads dPage rows: one page by id, one slice of a parent's children, and how many slices of a
 * given size those children fill. getNextPage and getPageCount count the same rows, so their
 * results agree for the same parentId and pageSize.
 */
using Model;
using Model.dto;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public class DPageDal
    {
        public DPage get(int id)
        {
            string strSql = "select * from dPage where id=@id";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@id",DbType.Int32,4){ Value=id},
                   };

            DataTable dt = SQLiteHelper.ExecuteQuery(strSql, parameters);
            if (dt == null || dt.Rows.Count <= 0)
                return null;
            return DataToEntity<DPage>.FillModel(dt.Rows[0]);
        }

        /// <summary>
        /// 子页面的第currPage页（从1开始）；orderByType：1 按创建时间倒序，其它按idx顺序
        /// </summary>
        public List<DPage> getNextPage(int currPage, int pageSize, int parentId, int orderByType, PageQueryString pageQueryString)
        {
            // Only one of two fixed strings is spliced into the SQL; id breaks ties so the order,
            // and so each slice, stays stable between calls.
            string orderBy = orderByType == 1 ? "createTime desc,id desc" : "idx,id";
            string strSql = "select * from dPage where parentId=@parentId order by " + orderBy + " limit @pageSize offset @offset";
            // offset is (currPage - 1) * pageSize: page 3 with pageSize 10 gives offset 20, rows
            // 21 to 30.
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@parentId",parentId),
                   new SQLiteParameter("@pageSize",pageSize),
                   new SQLiteParameter("@offset",(currPage - 1) * pageSize),
                   };
            return DataToEntity<DPage>.FillModelList(SQLiteHelper.ExecuteQuery(strSql, parameters));
        }

        public int getPageCount(int pageSize, int parentId, PageQueryString pageQueryString)
        {
            string strSql = "select count(*) from dPage where parentId=@parentId";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@parentId",parentId),
                   };
            int count = Convert.ToInt32(SQLiteHelper.ExecuteScalar(strSql, parameters));
            // Ceiling division: 25 children at pageSize 10 give (25+9)/10 = 3 pages, and 0
            // children give 0; pageSize must be positive, as 0 makes the division throw.
            return (count + pageSize - 1) / pageSize;
        }
    }
}
