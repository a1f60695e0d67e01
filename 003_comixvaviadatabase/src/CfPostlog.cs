/*
 * Reads log rows from the cf_postlog table and returns them as cf_postlog objects or as DataSets.
 * Each public read builds SQL text and asks XY.Cache for an entry keyed by XY.MD5 of that text.
 * Only when that returns null does it run the SQL through an IDataBase from
 * EngineFactory.CreateEngine, map the DataTable with DataTableToList, and store the result with a
 * 30-minute TimeSpan. The paged GetDatas also stores the total row count under the same key plus
 * "_count", so the two entries are read together. GetAllLog and both GetLog overloads are thin
 * wrappers over the two GetDatas overloads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using System.Data;
using com.ixvavia.model;
using com.ixvavia.database.Factory;
namespace com.ixvavia.database
{
    /// <summary>
    /// 打印日志公用方法操作
    /// </summary>
    public class CfPostlog
    {
        #region 公共方法区域
        /// <summary>
        /// DataTable装换为List
        /// </summary>
        /// <param name="table">DataTable</param>
        /// <returns>IList</returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Builds one T per row and fills every public property from the column of the same
            // name. Each property therefore needs a matching column, or the DataRow indexer
            // throws.
            Type t = typeof(T);

            Assembly asm = Assembly.GetAssembly(t);

            IList<T> list = new List<T>(); ;
            foreach (DataRow dr in table.Rows)
            {
                // Activator.CreateInstance<T> needs a public parameterless constructor on T.
                T item = Activator.CreateInstance<T>();
                object obj = item;
                PropertyInfo[] pis = obj.GetType().GetProperties();
                foreach (PropertyInfo pi in pis)
                {
                    string name = pi.Name;
                    // A Boolean property becomes false only when the cell text, upper-cased, is
                    // "0" or "FALSE". Any other text gives true, including a DBNull cell, whose
                    // text is empty.
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(obj, false, null);
                        }
                        else
                        {
                            pi.SetValue(obj, true, null);
                        }
                    }
                    else
                    {
                        // DBNull becomes null; any other cell value is passed to SetValue
                        // unconverted, so the column's CLR type has to fit the property type
                        // exactly.
                        if (dr.IsNull(name))
                        {
                            pi.SetValue(obj, null, null);
                        }
                        else
                        {
                            pi.SetValue(obj, dr[name], null);
                        }
                    }
                }
                list.Add(item);
            }
            return list;
        }
        #endregion

        #region IQuery 成员
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            IDataBase _engine = EngineFactory.CreateEngine();

            // Page numbers start at 1; zero or a negative index is treated as the first page.
            if (pageIndex <= 0) pageIndex = 1;

            // Rows are numbered by ID descending inside the derived table, and the outer filter
            // keeps those after the first pageSize*(pageIndex-1). For example, pageSize 10 and
            // pageIndex 3 keep row numbers above 20, and TOP 10 returns rows 21 to 30.
            // whereAndOrderby is pasted right after the table name, so it must be empty or a WHERE
            // clause; the ordering always comes from ID.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);

            // The key comes from the full SQL text, so each page, size and filter has its own
            // entry; countKey ties the total to that page.
            string md5Key = XY.MD5(sql);
            string countKey = md5Key + "_count";

            object cacheData = XY.Cache.Get(md5Key);
            if (cacheData == null)
            {
                // The count uses the same filter without paging, so it gives the total across all
                // pages.
                string countSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable dataTable = _engine.Query(sql);
                DataTable dataCount = _engine.Query(countSql);
                // An empty or unconvertible count result yields 0 instead of an exception.
                try
                {
                    count = Convert.ToInt32(dataCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }

                IList<T> list = DataTableToList<T>(dataTable);

                XY.Cache.Add(md5Key, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));

                return list;
            }
            else
            {
                // On a hit the count comes from its own entry. If that entry is absent,
                // Convert.ToInt32(null) gives 0 while the cached page is still returned.
                object countObj = XY.Cache.Get(countKey);
                count = Convert.ToInt32(countObj);
                return (IList<T>)cacheData;
            }
        }
        /// <summary>
        /// Runs any SQL with the same look-up-then-query pattern, keyed by the SQL text alone. The
        /// cast in the hit branch holds because the stored value is the List&lt;T&gt; built by
        /// DataTableToList.
        /// </summary>
        public IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            IDataBase _engine = EngineFactory.CreateEngine();

            string md5Key = XY.MD5(sql);

            object cacheData = XY.Cache.Get(md5Key);
            if (cacheData == null)
            {
                DataTable dataTable = _engine.Query(sql);

                IList<T> list = DataTableToList<T>(dataTable);

                XY.Cache.Add(md5Key, list, new TimeSpan(0, 30, 0));

                return list;
            }
            else
            {
                return (List<T>)cacheData;
            }
        }
        #endregion
        /// <summary>
        /// 获取日志所有
        /// </summary>
        public IList<cf_postlog> GetAllLog(string WheStr, int pageSize, int pageIndex, out int count)
        {
            // WheStr goes into both the page query and the count query, so it must be empty or
            // start with WHERE.
            return GetDatas<cf_postlog>("cf_postlog", pageSize, pageIndex, WheStr, out count);
        }
        /// <summary>
        /// 获取单条日志
        /// </summary>
        public cf_postlog GetLog(int id)
        {
            // The single-row query is cached like any other, so repeated calls for the same id get
            // the stored list back.
            IList<cf_postlog> list = GetDatas<cf_postlog>("select * from cf_postlog where ID=" + id);

            if (list.Count > 0)
            {
                return list[0];
            }

            return null;
        }
        /// <summary>
        /// 获取日志信息
        /// </summary>
        public IList<cf_postlog> GetLog(int pageSize, int pageIndex, out int count,string LogNumber)
        {
            // Filters on the mac column; quotes in LogNumber are doubled and null is treated as
            // empty.
            return GetDatas<cf_postlog>("cf_postlog", pageSize, pageIndex, " where mac='" + (LogNumber ?? "").Replace("'", "''") + "' ", out count);
        }


        #region Querry
        /// <summary>
        /// 获取Sum数据
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>DataSet</returns>
        public DataSet GetSumData(string sql)
        {
            DataSet DS = GetDataSet(sql);
            return DS;
        }
        /// <summary>
        /// 获取全体数据
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>DataSet</returns>
        public virtual DataSet GetDataSet(string sql)
        {
            IDataBase _engine = EngineFactory.CreateEngine();

            string md5Key = XY.MD5(sql);
            object cacheData = XY.Cache.Get(md5Key);
            if (cacheData == null)
            {
                DataSet dataSet = _engine.QueryDataSet(sql);

                XY.Cache.Add(md5Key, dataSet, new TimeSpan(0, 30, 0));

                try { return dataSet; }
                catch { return null; }
            }
            else
            {
                // The cast throws when the key holds another kind of value, such as a list stored
                // by GetDatas for identical SQL text, and the catch turns that into null.
                try { return (DataSet)cacheData; }
                catch { return null; }
            }
        }

        #endregion
    }
}
