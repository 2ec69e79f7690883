/*
 * Runs SQL against the SQLite database named by the EvreTix connection string. Query fills a
 * DataTable and Exec returns the affected row count. Both open a new connection, bind values by
 * position as @p0, @p1 and so on, and close the connection before returning.
 */
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace EvreTix.SQLDAL
{
    /// <summary>
    /// 数据库访问，参数依次为@p0、@p1……
    /// </summary>
    public static class Sql
    {
        public static DataTable Sel(string table, string where, string order)
        {
            string sql = "select * from " + table;
            // where and order are inserted as text without their keywords, e.g. where "UserID=3"
            // and order "ID desc".
            if (!string.IsNullOrEmpty(where)) sql += " where " + where;
            if (!string.IsNullOrEmpty(order)) sql += " order by " + order;
            return Query(sql);
        }

        public static DataTable Query(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            using (SqliteConnection conn = Open())
            using (SqliteDataAdapter da = new SqliteDataAdapter(Command(conn, sql, values)))
            {
                da.Fill(dt);
            }
            return dt;
        }

        public static int Exec(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            {
                // The count lets callers such as B_User.MinusPurse tell a matching row from none.
                return Command(conn, sql, values).ExecuteNonQuery();
            }
        }

        private static SqliteConnection Open()
        {
            // Throws NullReferenceException when no connection string named EvreTix is configured.
            SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["EvreTix"].ConnectionString);
            conn.Open();
            return conn;
        }

        private static SqliteCommand Command(SqliteConnection conn, string sql, object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                // Value i binds to @pi, so the SQL text may reuse a placeholder, as MinusPurse
                // does with @p0.
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }
    }
}
