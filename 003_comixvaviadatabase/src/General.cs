/*
 * Runs generic reads and writes against the engine returned by EngineFactory.CreateEngine, with
 * Produce turning entities into SQL and result tables back into typed lists. Every read first
 * passes its SQL through SecuritySql.Security and builds a key with XY.MD5 of the resulting text.
 * When XY.Cache.Get returns null for that key, the read queries the engine and stores the result
 * with XY.Cache.Add for 30 minutes, so the same SQL text within that window returns the stored
 * value. The write methods make no XY.Cache calls of their own. SplitOrderBy is shared with
 * Slider's paged read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.database.Factory;

namespace com.ixvavia.database
{
    /// <summary>
    /// 最通用的数据库访问类
    /// 基本情况：由原开发者添加其它方法无法满足时所用
    /// </summary>
    public class General : IDataContent
    {
        /// <summary>
        /// Each General instance gets its own engine when it is constructed, and every method below
        /// runs through it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// Splits a trailing "order by" clause off a paged list's whereAndOrderby: returns the filter, which goes into
        /// the derived table and the count, and gives the order for ROW_NUMBER (ID desc when there is none).
        /// </summary>
        internal static string SplitOrderBy(string whereAndOrderby, out string orderbySql)
        {
            // A null argument becomes the empty string, so the paged query then has no filter and
            // the order falls back to ID desc.
            string whereSql = whereAndOrderby ?? "";
            orderbySql = "ID desc";
            // The search ignores case, so "ORDER BY" also matches. It takes the last occurrence,
            // so an "order by" inside an earlier subquery stays in the filter. For "where State=1
            // order by Sort asc" the index is 14.
            int orderIndex = whereSql.LastIndexOf("order by", StringComparison.OrdinalIgnoreCase);
            if (orderIndex < 0)
            {
                return whereSql;
            }
            // Eight is the length of "order by". In the example, the order becomes " Sort asc" and
            // the returned filter is "where State=1 ".
            orderbySql = whereSql.Substring(orderIndex + 8);
            return whereSql.Substring(0, orderIndex);
        }

        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Zero or negative page numbers are treated as the first page, so the row offset below
            // never goes negative.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            string orderbySql;
            string whereSql = General.SplitOrderBy(whereAndOrderby, out orderbySql);
            // ROW_NUMBER numbers the filtered rows in the requested order. The outer query keeps
            // rows past pageSize*(pageIndex-1) and takes the top pageSize of them. With pageSize
            // 10 and pageIndex 3, that means rows after 20, so rows 21–30.
            string SQL = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1}) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, orderbySql, tableName, whereSql, pageSize, pageIndex);
            SQL = SecuritySql.Security(SQL, "General.GetDatas<T> paged");
            // The key comes from the checked page SQL. The total is stored under the same key plus
            // "_count", so a page and its count are stored and looked up as a pair.
            string key = XY.MD5(SQL);
            string keyCount = key + "_count";
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                // The count uses the same filter but not the order, which SplitOrderBy has already
                // removed, so it counts every matching row, not just one page.
                string CountSql = string.Format(@"select count(*) from {0} {1}", tableName, whereSql);
                CountSql = SecuritySql.Security(CountSql, "General.GetDatas<T> paged count");
                DataTable table = _engine.Query(SQL);
                DataTable countTable = _engine.Query(CountSql);
                try
                {
                    // If the count table has no row or its value will not convert, the total falls
                    // back to 0 instead of throwing.
                    count = Convert.ToInt32(countTable.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = Produce.DataTableToList<T>(table);

                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(keyCount, count, new TimeSpan(0, 30, 0));

                return list;
            }
            object dataCount = XY.Cache.Get(keyCount);
            // If the count entry is gone while the page entry remains, Convert.ToInt32 of null
            // gives 0.
            count = Convert.ToInt32(dataCount);
            return (IList<T>)data;
        }
        #region 运营业务

        /// <summary>
        /// 添加实体
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="item">实体</param>
        /// <returns>成功返回正值，否则小于或等于0</returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Produce.Append(item);
            return _engine.Append(sql);
        }
        /// <summary>
        /// 添加实体(排除): with shield the named column is left out of the insert
        /// </summary>
        public virtual long Add<T>(T item, bool shield, string column) where T : IModelContext
        {
            // When shield is false, null is passed, so no column is left out.
            string sql = Produce.Append(item, shield ? column : null);
            return _engine.Append(sql);
        }
        /// <summary>
        /// 批量添加 以ID为主键
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(IList<T> item) where T : IModelContext
        {
            // Each entity is saved through the single-item Add. The return value is the list's
            // Count, not the sum of the individual results.
            foreach (var model in item)
            {
                Add(model);
            }
            return item.Count;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="item">实体</param>
        /// <returns>成功返回&lt;=0，否则返回其实ID值 </returns>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long resId = Produce.FindItemId(item);
            string tableName = Produce.FindTableName(item);
            // The table is named after the entity's type and the row is matched on its ID. A
            // positive engine result returns that ID; anything else returns -1.
            long result = _engine.Delete("delete " + tableName + " where ID = " + resId);
            if (result > 0)
                return resId;
            return -1;
        }

        public virtual long Delete<T>(long id) where T : IModelContext
        {
            Type type = typeof(T);
            long result = 0;
            // The value -999 drops the where clause, so every row of the table named after T is
            // deleted. Any other id deletes only the matching row.
            if (id == -999)
            {
                result = _engine.Delete("delete " + type.Name);
            }
            else
            {
                result = _engine.Delete("delete " + type.Name + " where ID = " + id);
            }
            if (result > 0)
                return id;
            return -1;
        }
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <typeparam name="T">实体类型&模型基类</typeparam>
        /// <param name="item">实体</param>
        /// <returns>成功返回正值，否则小于或等于0</returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = Produce.Update(item);
            int result = _engine.Update(sql);
            long resId = Produce.FindItemId(item);
            // A positive update result returns the entity's own ID, taken from the entity and not
            // from the database; anything else returns -1.
            if (result > 0)
            {
                return resId;
            }
            return -1;
        }
        #endregion



        public virtual IList<T> GetDatas<T>() where T : IModelContext
        {
            Type type = typeof(T);
            // The table is named after T's type name, with the newest IDs first.
            string sql = "select * from " + type.Name + " order by id desc";
            sql = SecuritySql.Security(sql, "General.GetDatas<T>() line 137");
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> list = Produce.DataTableToList<T>(table);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                //添加缓存
                return list;
            }
            return (List<T>)data;
        }
        /// <summary>
        /// 根据一条查询语句输出类型结果
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The caller's SQL is checked first. The checked text is both the query that runs and
            // the source of the key.
            sql = SecuritySql.Security(sql, "General.GetDatas<T> line 160");
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                var table = _engine.Query(sql);
                IList<T> list = Produce.DataTableToList<T>(table);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            return (List<T>)data;
        }

        public virtual DataTable GetDataTable(string sql)
        {
            sql = SecuritySql.Security(sql, "General.GetDataTable line 180");
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                var result = _engine.Query(sql);
                // The whole DataTable is stored, so later calls with the same SQL get back the
                // same stored object.
                XY.Cache.Add(key, result, new TimeSpan(0, 30, 0));
                try
                {
                    return result;
                }
                catch
                {
                    return null;
                }
            }

            try
            {
                return (DataTable)data;
            }
            catch
            {
                return null;
            }
        }

        public virtual DataSet GetDataSet(string sql)
        {
            sql = SecuritySql.Security(sql, "General.GetDataSet line 209");
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                DataSet result = _engine.QueryDataSet(sql);
                XY.Cache.Add(key, result, new TimeSpan(0, 30, 0));
                try
                {
                    return result;
                }
                catch
                {
                    return null;
                }
            }

            try
            {
                return (DataSet)data;
            }
            catch
            {
                return null;
            }
        }

        public virtual object GetObject(string sql)
        {
            sql = SecuritySql.Security(sql, "General.GetObject line 248");
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                var result = _engine.Query(sql);
                // An empty result returns null and stores nothing, so the next call with the same
                // SQL queries the engine again.
                if (result.Rows.Count == 0)
                {
                    return null;
                }
                // Only the first column of the first row is kept. For "select count(*) from X"
                // that is the count itself.
                XY.Cache.Add(key, result.Rows[0][0], new TimeSpan(0, 30, 0));
                try
                {
                    return result.Rows[0][0];
                }
                catch
                {
                    return null;
                }
            }

            try
            {
                return data;
            }
            catch
            {
                return null;
            }
        }

        public virtual T GetObject<T>(string sql)
        {
            sql = SecuritySql.Security(sql, "General.GetObject<T> line 287");
            string key = XY.MD5(sql);
            object data = XY.Cache.Get(key);
            if (data == null)
            {
                var result = _engine.Query(sql);
                // The first cell is cast to T before it is stored, and the value read back later
                // is cast to T the same way.
                XY.Cache.Add(key, (T)result.Rows[0][0], new TimeSpan(0, 30, 0));
                try
                {
                    return (T)result.Rows[0][0];
                }
                catch
                {
                    throw new NullReferenceException("Data is empty.");
                }
            }
            return (T)data;
        }


        /// <summary>
        /// The statement, whatever its kind, is sent through the engine's Delete call, and the long
        /// result is narrowed to int. Backup relies on this to run its backup command.
        /// </summary>
        public virtual int EngineSql(string selSql)
        {
            selSql = SecuritySql.Security(selSql, "EngineSql");
            return (int)_engine.Delete(selSql);
        }
        public int Backup(string path)
        {
            // The file name is the current local time down to the second, so backups made in
            // different seconds do not overwrite each other.
            String filePath = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
            if (XY.Database == "")
            {
                // When XY.Database is the empty string, -10 is returned and no statement is sent.
                return -10;
            }
            // The path is joined directly to the timestamp, so it must end with a directory
            // separator. Single quotes in it are doubled so the quoted literal stays intact, and a
            // null path counts as empty.
            string selsql = "backup database " + XY.Database + " to disk = '" + (path ?? "").Replace("'", "''") + filePath + ".bak'";
            return EngineSql(selsql);
        }

    }
}
