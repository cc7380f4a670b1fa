/*
 * Reads table and column metadata and runs raw SQL against a database chosen by the caller. Every
 * method takes the connection string as an argument and never uses the default one in
 * SQLiteHelper.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace Dal
{
    //在指定的数据库上操作表结构
    public class TablesDal
    {
        //只返回真正的表，不含索引和sqlite_sequence等系统表
        public List<Tables> findAll(string connectionString)
        {
            // In LIKE, '_' matches any one character, so any name that starts with "sqlite"
            // followed by any character is left out, not only the system tables.
            string strSql = "select * from sqlite_master where type='table' and name not like 'sqlite_%'";
            return DataToEntity<Tables>.FillModelList(SQLiteHelper.ExecuteQuery(connectionString, strSql, null));
        }

        public List<Fields> getFields(string tableName, string connectionString)
        {
            string strSql = "select * from pragma_table_info(@name)";
            SQLiteParameter[] parameters ={
                   new SQLiteParameter("@name",tableName),
                   };
            return DataToEntity<Fields>.FillModelList(SQLiteHelper.ExecuteQuery(connectionString, strSql, parameters));
        }

        //整段SQL在一个连接、一个命令中执行（ATTACH…DETACH）
        public int executeSql(string sql, string connectionString)
        {
            return SQLiteHelper.ExecuteNonQuery(connectionString, sql, null);
        }

        public int executeScalar(string sql, string connectionString)
        {
            // Convert.ToInt32 turns a null result, as when there is no row, into 0.
            return Convert.ToInt32(SQLiteHelper.ExecuteScalar(connectionString, sql, null));
        }
    }
}
