/*
 * Runs raw SQL strings against SQL Server, opening a fresh SqlConnection from the stored
 * connection string for each call and closing it in a finally block. Writes and queries run inside
 * a TransactionScope that is completed only after the work finishes without an exception;
 * otherwise disposing the scope rolls the work back. Update is routed through Delete. Each
 * non-backup call passes its still-open connection to SettingConnection, which copies connection
 * details into XY fields and XY.Cache.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;

namespace com.ixvavia.engine
{
    /// <summary>
    /// sqlserver数据库访问实现
    /// </summary>
    internal class MsSqlServer : IDataBase
    {
        /// <summary>
        /// CommandTimeout is in seconds, so Append and Delete give up after 10 seconds, except a backup, which has no limit.
        /// </summary>
        private const int Timeout = 10;
        /// <summary>
        /// Connection string handed over by EngineFactory; it is not changed after construction.
        /// </summary>
        private readonly string _con = "";

        public MsSqlServer(string con)
        {
            _con = con;
        }

        /// <summary>
        /// When the key sys_cnct_com is missing, it reads the XY fields from an open connection and
        /// stores each under a suffixed cache key, or writes placeholder text and a PacketSize of 0
        /// for a closed connection. When the key is present, it reads the suffixed entries back.
        /// </summary>
        private void SettingConnection(SqlConnection con)
        {
            if (XY.Cache.Get("sys_cnct_com") == null)
            {
                if (con.State == ConnectionState.Open)
                {
                    XY.ServerVersion = con.ServerVersion;
                    XY.Database = con.Database;
                    XY.DataSource = con.DataSource;
                    XY.WorkstationId = con.WorkstationId;
                    XY.PacketSize = con.PacketSize;
                    XY.ConnectionString = con.ConnectionString;

                    // TimeSpan(1, 1, 1, 1) is 1 day, 1 hour, 1 minute and 1 second, i.e. 90061
                    // seconds, and is passed with every entry below.
                    var timeout = new TimeSpan(1, 1, 1, 1);
                    XY.Cache.Add("sys_cnct_com_ServerVersion", con.ServerVersion, timeout);
                    XY.Cache.Add("sys_cnct_com_Database", con.Database, timeout);
                    XY.Cache.Add("sys_cnct_com_DataSource", con.DataSource, timeout);
                    XY.Cache.Add("sys_cnct_com_WorkstationId", con.WorkstationId, timeout);
                    XY.Cache.Add("sys_cnct_com_PacketSize", con.PacketSize, timeout);
                    XY.Cache.Add("sys_cnct_com_ConnectionString", con.ConnectionString, timeout);
                }
                else
                {
                    XY.ServerVersion = "链接关闭中...";
                    XY.Database = "链接关闭中...";
                    XY.DataSource = "链接关闭中...";
                    XY.WorkstationId = "链接关闭中...";
                    XY.PacketSize = 0;
                    XY.ConnectionString = "链接关闭中...";
                }
            }
            else
            {
                XY.ServerVersion = XY.Cache.Get("sys_cnct_com_ServerVersion").ToString();
                XY.Database = XY.Cache.Get("sys_cnct_com_Database").ToString();
                XY.DataSource = XY.Cache.Get("sys_cnct_com_DataSource").ToString();
                XY.WorkstationId = XY.Cache.Get("sys_cnct_com_WorkstationId").ToString();
                // PacketSize is stored as an int, so it goes through XY.ToInt rather than ToString
                // like the other entries.
                XY.PacketSize = XY.ToInt(XY.Cache.Get("sys_cnct_com_PacketSize"));
                XY.ConnectionString = XY.Cache.Get("sys_cnct_com_ConnectionString").ToString();
            }
        }

        /// <summary>
        /// 添加记录的返回值
        /// </summary>
        /// <returns></returns>
        public long Append(string addSql)
        {
            // The connection is opened inside the scope so that it enlists in the scope's
            // transaction.
            using (TransactionScope ts = new TransactionScope())
            {
                var con = new SqlConnection(_con);
                con.Open();
                object obj;
                try
                {
                    var sc = con.CreateCommand();
                    sc.CommandText = addSql;
                    sc.CommandTimeout = Timeout;
                    // ExecuteScalar returns the first column of the first row. An insert followed
                    // by SELECT SCOPE_IDENTITY() that yields 42 therefore makes Append return 42.
                    obj = sc.ExecuteScalar();
                    sc.Parameters.Clear();
                    SettingConnection(con);
                }
                finally
                {
                    if (con != null)
                    {
                        con.Close();
                    }
                }
                // Skipped on any exception, so disposing the scope rolls the insert back.
                ts.Complete();
                // A null scalar, from a statement that returns no rows, becomes 0, while DBNull
                // throws InvalidCastException.
                return Convert.ToInt64(obj);
            }
        }

        /// <summary>
        /// 删除记录的返回值
        /// </summary>
        /// <returns></returns>

        public long Delete(string delSql)
        {
            // The check is case-sensitive, so "BACKUP DATABASE ..." takes the transactional path
            // below. A lowercase backup statement runs outside any TransactionScope because SQL
            // Server refuses BACKUP inside a user transaction.
            if (delSql.StartsWith("backup"))
            {
                var con = new SqlConnection(_con);
                con.Open();
                int n;
                try
                {
                    var sc = con.CreateCommand();
                    sc.CommandText = delSql;
                    sc.CommandTimeout = 0;
                    n = sc.ExecuteNonQuery();
                }
                finally
                {
                    if (con != null)
                    {
                        con.Close();
                    }
                }
                // This path skips SettingConnection, so the XY fields are not refreshed by a
                // backup.
                return n;
            }
            else
            {
                using (TransactionScope ts = new TransactionScope())
                {
                    var con = new SqlConnection(_con);
                    con.Open();
                    int n;
                    try
                    {
                        var sc = con.CreateCommand();
                        sc.CommandText = delSql;
                        sc.CommandTimeout = Timeout;
                        // Returns the rows affected by INSERT, UPDATE or DELETE, and -1 for other
                        // statements such as DDL.
                        n = sc.ExecuteNonQuery();
                        sc.Parameters.Clear();
                        SettingConnection(con);
                    }
                    finally
                    {
                        if (con != null)
                        {
                            con.Close();
                        }
                    }
                    ts.Complete();
                    return n;
                }
            }
        }
        /// <summary>
        /// 修改数据返回值
        /// </summary>
        /// <param name="updateSql"></param>
        /// <returns></returns>
        public int Update(string updateSql)
        {
            // Shares Delete's path, including the backup check and the 10-second timeout. The cast
            // cannot overflow because Delete's count starts as an int.
            return (int)Delete(updateSql);
        }
        /// <summary>
        /// 数据返回值-DataTable
        /// </summary>
        /// <param name="querySql"></param>
        /// <returns></returns>
        public DataTable Query(string querySql)
        {
            // Reads also use a TransactionScope, so they join a transaction the caller already has
            // open.
            using (TransactionScope ts = new TransactionScope())
            {
                var con = new SqlConnection(_con);
                con.Open();
                DataTable dt;
                try
                {
                    dt = new DataTable();

                    //此处必须给dt表指定TableName,否则当表中有相同名字的列时会报错
                    dt.TableName = Guid.NewGuid().ToString();
                    var sda = new SqlDataAdapter(querySql, con);
                    // Fill leaves an already-open connection open, so the finally block is still
                    // what closes it.
                    sda.Fill(dt);
                    sda.Dispose();
                    SettingConnection(con);
                }
                finally
                {
                    if (con != null)
                    {
                        con.Close();
                    }
                }
                ts.Complete();
                return dt;
            }
        }

        /// <summary>
        /// 数据返回值 - DataSet
        /// </summary>
        /// <param name="querySql"></param>
        /// <returns></returns>
        public DataSet QueryDataSet(string querySql)
        {
            using (TransactionScope ts = new TransactionScope())
            {
                var con = new SqlConnection(_con);
                con.Open();
                DataSet ds;
                try
                {
                    ds = new DataSet();
                    ds.DataSetName = Guid.NewGuid().ToString();
                    var sda = new SqlDataAdapter(querySql, con);
                    // Each result set of a batch becomes its own table, named Table, Table1 and so
                    // on.
                    sda.Fill(ds);
                    sda.Dispose();
                    SettingConnection(con);
                }
                finally
                {
                    if (con != null)
                    {
                        con.Close();
                    }
                }
                ts.Complete();
                return ds;
            }
        }

    }
}
