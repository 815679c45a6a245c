/*
 * Runs PostgreSQL queries and statements through Npgsql, opening a fresh connection from the
 * ClassSet connection string for each call and disposing it afterwards, so no connection or
 * transaction is shared between calls. GetDt and GetDtKey both go through Fill, which runs a
 * parameterised select into a DataTable named after the caller's table name. The two differ only
 * in whether the adapter also loads the primary key.
 */
using System.Configuration;
using System.Data;
using Npgsql;

namespace ClassBasic
{
    /// <summary>
    /// 数据访问基类,连接串取自调用程序配置文件connectionStrings中的ClassSet
    /// </summary>
    public class csBasic
    {
        /// <summary>
        /// 查询,返回以tableName命名的DataTable
        /// </summary>
        public DataTable GetDt(string tableName, string sql)
        {
            return Fill(tableName, sql, MissingSchemaAction.Add);
        }

        /// <summary>
        /// 查询,返回以tableName命名并带主键的DataTable;values依次作为参数@p0、@p1…
        /// </summary>
        public DataTable GetDtKey(string tableName, string sql, params object[] values)
        {
            return Fill(tableName, sql, MissingSchemaAction.AddWithKey, values);
        }

        /// <summary>
        /// 执行SQL语句,错误交给调用者
        /// </summary>
        public void RunSql(string sql)
        {
            // Errors from Open or ExecuteNonQuery propagate, and the using blocks still dispose
            // the command and the connection.
            using (NpgsqlConnection conn = Connection())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        private DataTable Fill(string tableName, string sql, MissingSchemaAction action, params object[] values)
        {
            DataTable dt = new DataTable(tableName);
            using (NpgsqlConnection conn = Connection())
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(sql, conn))
            {
                // With AddWithKey the adapter sets dt.PrimaryKey from the query's schema; the
                // getCompanyParent test checks for one key column.
                da.MissingSchemaAction = action;
                for (int i = 0; i < values.Length; i++)
                {
                    // Parameter names are p0, p1…, matched by position with values; GetDt passes
                    // no values, so no parameters are added.
                    da.SelectCommand.Parameters.AddWithValue("p" + i, values[i]);
                }
                // Fill opens and closes the connection itself, which is why no explicit Open
                // precedes it.
                da.Fill(dt);
            }
            return dt;
        }

        private static NpgsqlConnection Connection()
        {
            return new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ClassSet"].ConnectionString);
        }
    }
}
