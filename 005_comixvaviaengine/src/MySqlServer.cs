/*
 * Satisfies IDataBase for the mysql setting in database.config. The constructor drops the
 * connection string and every member throws NotSupportedException, so any database call made
 * through this engine fails.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Data;

namespace com.ixvavia.engine
{
    /// <summary>
    /// mysql数据库访问实现 (实现未完成)
    /// </summary>
    public class MySqlServer : IDataBase
    {
        public MySqlServer(string con) { }


        /// <summary>
        /// Callers get NotSupportedException before the SQL is looked at, even for null or empty
        /// input.
        /// </summary>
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
