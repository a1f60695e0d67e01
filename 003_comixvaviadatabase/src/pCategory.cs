/*
 * Reads and writes the xy_pCategory table and other model tables through an IDataBase engine,
 * caching query results in XY.Cache under keys made by XY.MD5 from the SQL text. Inserts, updates
 * and one list mapper are delegated to Produce. The paging method GetDatas1 and pGetDatas map rows
 * with this class's own DataTableToList. Most category lookups filter on isdelete = 0, so flagged
 * rows are hidden from paging and child lookups, while GetGroup, GetProduct, HasGroup and
 * GetDatas(string) do not filter. Single values come from GetObject.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Reflection;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using System.Collections;
using com.ixvavia.database.Factory;

namespace com.ixvavia.database
{
    /// <summary>
    /// 这是分类类别，数据最大支持4级
    /// </summary>
    public class pCategory
    {
        readonly IDataBase _engine = EngineFactory.CreateEngine();

        #region 更新方法


        /// <summary>
        /// 更新
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // The SQL comes from Produce.Update and the ID from Produce.FindItemId; the result is
            // that ID when a row changed, otherwise -1.
            string sql = Produce.Update(item);
            int r = _engine.Update(sql);

            long id = Produce.FindItemId<T>(item);

            if (r > 0)
                return id;
            else
                return -1;
        }


        /// <summary>
        /// 添加用户
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Produce.Append(item);
            long i = _engine.Append(sql);
            return i;
        }
        /// <summary>
        /// FUNC-只是返回单记录的single操作
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual object GetObject(string sql)
        {
            // Caches only the first column of the first row. An empty result returns null without
            // caching anything, so the query runs again on the next call.
            var key = XY.MD5(sql);
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                DataTable table = _engine.Query(sql);
                if (table.Rows.Count == 0) return null;
                XY.Cache.Add(key, table.Rows[0][0], new TimeSpan(0, 30, 0));
                try
                {
                    return table.Rows[0][0];
                }
                catch
                { return null; }
            }
            else
            {

                try
                {
                    return cache;
                }
                catch
                { return null; }
            }
        }
        #region SQL数据集转List方法
        /// <summary>
        /// DataTable转List类以及属性值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            //创建一个泛型集合   
            IList<T> ts = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                //创建具体对象   
                object obj = assembly.CreateInstance(type.FullName);
                //创建泛型对象   
                T t = (T)obj;
                //获取类中的所有公共属性   
                PropertyInfo[] pis = t.GetType().GetProperties();
                // There is no column check here, so every public property of T needs a column of
                // the same name in the result, or the DataRow indexer throws ArgumentException.
                foreach (PropertyInfo pi in pis)
                {
                    string tempName = pi.Name;
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        // Booleans follow the text rule: 0 or false in any case gives false, and
                        // anything else gives true.
                        if (dr[tempName].ToString().ToUpper() == "0" || dr[tempName].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(t, false, null);
                        }
                        else
                        {
                            pi.SetValue(t, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(tempName))
                        {
                            pi.SetValue(t, null, null);
                        }
                        else
                        {
                            //设置给定对象的属性   
                            pi.SetValue(t, dr[tempName], null);
                        }
                    }
                }
                ts.Add(t);
            }
            return ts;
        }
        #endregion

        public virtual IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
                pageIndex = 1;
            var oder = "ID";
            // Rows are numbered by ID descending, so pageSize 20 with pageIndex 2 filters a.row >
            // 20 and returns rows 21 to 40.
            string sql = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                                      pageSize, oder, tableName, whereAndOrderby, pageSize, pageIndex);

            var key = XY.MD5(sql);
            // The count is cached beside the page under key plus '_count' and read back from there
            // on a hit, giving 0 if that entry is gone.
            var key1 = key + "_count";
            var cache = XY.Cache.Get(key);
            
            if (cache == null)
            {
               
                string countsql = string.Format(@"select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable table = _engine.Query(sql);
                DataTable tableCount = _engine.Query(countsql);
                try
                {
                    count = Convert.ToInt32(tableCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = DataTableToList<T>(table);
                //缓存数据
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                //缓存分页数据
                XY.Cache.Add(key1, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                var cache1 = XY.Cache.Get(key1);
                count = Convert.ToInt32(cache1);
                return ((IList<T>)cache);
            }
        }

        /// <summary>
        /// 获取所有数据集方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            var key = XY.MD5(sql);
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                DataTable table = _engine.Query(sql);
                // Maps through Produce.DataTableToList instead of the local method. A hit is cast
                // to List<T>, so the cached entry must come from a call with the same T.
                IList<T> list = Produce.DataTableToList<T>(table);
                //缓存数据
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }

            return (List<T>)cache;
        }

        public virtual IList<T> GetDatas<T>() where T : IModelContext
        {
            Type type = typeof(T);
            // The table is T's simple type name, and all rows are returned, including flagged
            // ones, ordered by id descending.
            string sql = "select * from " + type.Name + " order by id desc";

            var key = XY.MD5(sql);
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> list = Produce.DataTableToList<T>(table);
                //缓存数据
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                return ((List<T>)cache);
            }
        }
        #endregion

        public int getPid(int id)
        {
            // The parent ID comes through GetObject, so it is cached per ID, and the cell passes
            // through XY.ToInt.
            var s = XY.ToInt(GetObject("select ParentID from  xy_pCategory  where ID=" + id));
            return s;
            
        }
        public IList<xy_pCategory> GetList(int pageSize, int pageIndex, out int count,int id)
        {
            // Pages the direct children of id that are not flagged as deleted.
            return GetDatas1<xy_pCategory>("xy_pCategory", pageSize, pageIndex, " where ParentID=" + id + " and isdelete = 0  ", out count);
        }
        /// <summary>
        /// Not cached: a new engine runs the fixed xy_pCategory query on every call, returning rows
        /// not flagged as deleted, newest ID first, mapped by the local DataTableToList.
        /// </summary>
        public virtual IList<T> pGetDatas<T>() where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();
            Type type = typeof(T);
            DataTable table = engine.Query("select * from xy_pCategory where isdelete=0 order by ID desc");
            return DataTableToList<T>(table);
        }
        public xy_pCategory Getchild(int id)
        {
            // Returns one child only; the SQL has no ORDER BY, so with several children the
            // database decides which comes first.
            var list = GetDatas2<xy_pCategory>("select * from xy_pCategory where ParentID=" + id + " and isdelete=0");
            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }
        public xy_pCategory GetProduct(int id)
        {
            var list = GetDatas2<xy_pCategory>("select * from xy_pCategory where ID=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }
        public bool HasGroup(string name)
        {
            // Exact name match with quotes doubled and a null name treated as empty; categories
            // flagged as deleted also count.
            var list = GetDatas2<xy_pCategory>("select * from xy_pCategory where [pCategoryName]='" + (name ?? string.Empty).Replace("'", "''") + "'");
            return list.Count > 0;
            
        }
        public IList<xy_pCategory> GetList(int pageSize, int pageIndex, out int count)
        {
            return GetDatas1<xy_pCategory>("xy_pCategory", pageSize, pageIndex, " where isdelete = 0  ", out count);
        }
        /// <summary>
        /// 获取分类
        /// </summary>
        /// <returns></returns>
        public IList<xy_pCategory> GetGroup()
        {
            return GetDatas<xy_pCategory>();
        }
        public IList<xy_pCategory> pGetGroup()
        {
            // Uncached and without flagged rows, unlike GetGroup, which uses the cached query over
            // the whole table.
            return pGetDatas<xy_pCategory>();
        }
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Adds the isdelete filter to the clause passed in: '' becomes ' where isdelete = 0 ',
            // and ' where ParentID=3' becomes ' where ParentID=3 and isdelete = 0 '. The test is a
            // case-insensitive substring search, and a null clause throws NullReferenceException.
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby = whereAndOrderby + " and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby = whereAndOrderby + " where isdelete = 0 ";
            }

            return GetDatas1<T>("xy_pCategory", pageSize, pageIndex, whereAndOrderby, out count);
        }
        public IList<T> GetDatas<T>(string id) where T : IModelContext
        {
            int newid = XY.ToInt(id);
            // Returns the category with this ID together with its direct children, including ones
            // flagged as deleted.
            return GetDatas2<T>("select * from xy_pCategory  where ID =" + newid + " or ParentID=" + newid);
        }

       
    }
}
