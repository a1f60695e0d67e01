/*
 * Is the engine EngineFactory builds for the sqlite setting. Its constructor ignores the
 * connection string, and each of its five IDataBase members throws NotSupportedException at once.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Data;


namespace com.ixvavia.engine
{
    /// <summary>
    /// sqlite数据库访问实现 (实现未完成)
    /// </summary>
    internal class SqliteServer : IDataBase
    {
        public SqliteServer(string con) { }

        public long Append(string addSql)
        {
            throw new NotSupportedException();
        }

        public long Delete(string delSql)
        {
            throw new NotSupportedException();
        }

        public int Update(string updateSql)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Query and QueryDataSet return no data and throw like the write methods, so callers must
        /// catch NotSupportedException or avoid this setting.
        /// </summary>
        public System.Data.DataTable Query(string querySql)
        {
            throw new NotSupportedException();
        }

        public System.Data.DataSet QueryDataSet(string querySql)
        {
            throw new NotSupportedException();
        }
    }
}
