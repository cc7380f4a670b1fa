/*
 * Runs SQLite queries, non-queries and scalar commands, each on its own short-lived connection.
 * The overloads without a connection string pass the static connectionString to the overloads that
 * take one, and those share createCommand to open the connection and attach parameters.
 * connectionString is a public mutable field, so the database these calls reach is whatever it
 * holds at call time.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Dal
{
    public static class SQLiteHelper
    {
        //启动时指向程序目录下的1.db（myproject、Cfg2），打开项目后改为项目的db\showbox.db
        public static string connectionString = "data source=" + AppDomain.CurrentDomain.BaseDirectory + "1.db";
        //注册信息所在的数据库
        public static string connectionString_reg = "data source=" + AppDomain.CurrentDomain.BaseDirectory + "1.db";

        /// <summary>
        /// connectionString is read when the call is made, so a change to it affects every later
        /// call and none already running.
        /// </summary>
        public static DataTable ExecuteQuery(string sql, SQLiteParameter[] parameters)
        {
            return ExecuteQuery(connectionString, sql, parameters);
        }

        public static int ExecuteNonQuery(string sql, SQLiteParameter[] parameters)
        {
            return ExecuteNonQuery(connectionString, sql, parameters);
        }

        public static object ExecuteScalar(string sql, SQLiteParameter[] parameters)
        {
            return ExecuteScalar(connectionString, sql, parameters);
        }

        public static DataTable ExecuteQuery(string conn, string sql, SQLiteParameter[] parameters)
        {
            // Every call opens a new connection. The using blocks dispose the adapter, then the
            // command, then the connection, which closes it even when Fill throws.
            using (SQLiteConnection connection = new SQLiteConnection(conn))
            using (SQLiteCommand cmd = createCommand(connection, sql, parameters))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
            {
                DataTable dt = new DataTable();
                // Fill works on the connection createCommand has already opened. A query with no
                // rows gives an empty DataTable with its columns, not null.
                adapter.Fill(dt);
                return dt;
            }
        }

        public static int ExecuteNonQuery(string conn, string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(conn))
            using (SQLiteCommand cmd = createCommand(connection, sql, parameters))
            {
                // Returns the number of rows changed, as SQLite reports it.
                return cmd.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string conn, string sql, SQLiteParameter[] parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(conn))
            using (SQLiteCommand cmd = createCommand(connection, sql, parameters))
            {
                // Returns the first column of the first row. The result can be null or DBNull, so
                // callers must convert it with care.
                return cmd.ExecuteScalar();
            }
        }

        private static SQLiteCommand createCommand(SQLiteConnection connection, string sql, SQLiteParameter[] parameters)
        {
            // The connection is opened here, before the command is built, so all three Execute
            // methods get an open connection. A null parameters array means the SQL has no
            // parameters.
            connection.Open();
            SQLiteCommand cmd = new SQLiteCommand(sql, connection);
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd;
        }
    }
}
