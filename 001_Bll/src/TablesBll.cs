/*
 * Thin pass-through to TablesDal for listing tables, listing a table's columns, running a
 * statement and reading one scalar value as int; nothing here picks a database, so the caller's
 * connection string decides which file is touched.
 */
using Dal;
using Model;
using System.Collections.Generic;

namespace Bll
{
    //表结构同步用，每个方法都在传入的连接字符串上执行
    public class TablesBll
    {
        private readonly TablesDal tablesDal = new TablesDal();

        public List<Tables> findAll(string connectionString)
        {
            return tablesDal.findAll(connectionString);
        }

        public List<Fields> getFields(string tableName, string connectionString)
        {
            return tablesDal.getFields(tableName, connectionString);
        }

        public int executeSql(string sql, string connectionString)
        {
            return tablesDal.executeSql(sql, connectionString);
        }

        public int executeScalar(string sql, string connectionString)
        {
            return tablesDal.executeScalar(sql, connectionString);
        }
    }
}
