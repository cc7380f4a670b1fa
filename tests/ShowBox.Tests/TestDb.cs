/*
 * Builds throwaway SQLite databases from the SQL scripts copied into the test output's db folder.
 * Test parallelism is turned off for the whole assembly because tests set the static SQLiteHelper
 * connection strings.
 */
using System;
using System.IO;
using Dal;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ShowBox.Tests
{
    //在临时目录中按db/下的SQL结构建立SQLite数据库
    public static class TestDb
    {
        public static string create(string schemaName, string extraSql = "")
        {
            // A new GUID folder on each call keeps databases apart while the file keeps the plain
            // name schemaName.db, which callers rely on.
            string dir = Path.Combine(Path.GetTempPath(), "showbox-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, schemaName + ".db");
            string sql = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "db", schemaName + ".sql"));
            // extraSql runs in the same batch after the schema, so it can insert into or alter the
            // fresh tables.
            SQLiteHelper.ExecuteNonQuery("data source=" + file, sql + extraSql, null);
            return file;
        }

        //新建项目数据库并设为SQLiteHelper.connectionString
        public static string useProject(string extraSql = "")
        {
            string file = create("showbox", extraSql);
            SQLiteHelper.connectionString = "data source=" + file;
            return file;
        }
    }
}
