/*
 * Reads and writes rows of xy_article and, through generic helpers, of any table named after a
 * model class. Paged reads build a ROW_NUMBER query in GetDatas1 and unpaged reads run caller SQL
 * in GetDatas2. Both look up XY.Cache first under the MD5 of the final SQL text. On a miss they
 * query the engine, map rows to objects with DataTableToList and store the list with a
 * thirty-minute TimeSpan. The article methods only compose WHERE clauses that exclude IsDelete
 * rows and hand them to these helpers, while writes use the same per-instance engine and report
 * the entity ID or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.model;
using System.Data;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.database.Factory;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    /// <summary>
    /// 文章管理
    /// </summary>
    public class Articles
    {
        /// <summary>
        /// 删除某个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual long Delete<T>(long id) where T : IModelContext
        {
            Type type = typeof(T);

            // The table name is the model's class name, so T must be named exactly like its table.
            string tableName = type.Name;
            long a = 0;
            // The value -999 drops the WHERE clause and deletes every row of the table; any other
            // id deletes only the row with that ID.
            if (id == -999)
            {
                a = _engine.Delete("delete " + tableName);
            }
            else
            {
                a = _engine.Delete("delete " + tableName + " where ID = " + id);
            }

            // A positive affected count returns the id passed in, so the -999 case returns -999
            // when it removed anything; zero affected rows returns -1.
            if (a > 0L)
            {
                return id;
            }
            return -1;
        }

        /// <summary>
        /// 修改某个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // Produce builds the UPDATE text from the item; the ID returned below is read from the
            // item itself, not from the database.
            string sql = Produce.Update<T>(item);
            int i = _engine.Update(sql);
            long id = Produce.FindItemId<T>(item);
            // -1 means no row was affected, for example when the item's ID no longer exists in the
            // table.
            if (i > 0)
            {
                return id;
            }
            return -1;
        }
        //把一个表对象转换为一个数据实例
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Creates one T per row through the parameterless constructor that
            // Assembly.CreateInstance calls, then fills every public property from the column of
            // the same name; a property with no matching column makes the DataRow indexer throw,
            // so models must mirror the selected columns.
            Type type = typeof(T);
            Assembly _assembly = Assembly.GetAssembly(type);

            IList<T> ilist = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object model = _assembly.CreateInstance(type.FullName);
                T obj = (T)model;
                PropertyInfo[] pinfo = obj.GetType().GetProperties();
                foreach (PropertyInfo item in pinfo)
                {
                    string name = item.Name;

                    // Booleans are compared as text: "0" or "false" in any letter case sets false,
                    // and any other text, such as "1" or "True", sets true.
                    if (item.PropertyType.Name == "Boolean")
                    {
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            item.SetValue(obj, false, null);
                        }
                        else
                        {
                            item.SetValue(obj, true, null);
                        }
                    }
                    else
                    {
                        // DBNull becomes null on the property; other values are passed as they
                        // are, so the column's runtime type must be assignable to the property
                        // type because SetValue does no conversion.
                        if (dr.IsNull(name))
                        { item.SetValue(obj, null, null); }
                        else
                        {
                            //赋值
                            item.SetValue(obj, dr[name], null);
                        }
                    }
                }
                ilist.Add(obj);
            }
            return ilist;
        }
        /// <summary>
        /// 带分页的获取实体
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="tableName"></param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="strWhere">条件</param>
        /// <param name="count">总记录数</param>
        /// <returns></returns>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Page numbers start at 1; zero or negative is treated as the first page.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            // Rows are numbered by ID descending inside the filtered subquery, and the outer query
            // skips pageSize*(pageIndex-1) of them. Example: pageSize 10, pageIndex 3 keeps rows
            // with row > 20 and takes the top 10, i.e. rows 21 to 30 of the newest-ID-first order.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            // The key is the hash of the whole page SQL, so every distinct filter, page size and
            // page index gets its own entry; the total count sits beside it under the same key
            // plus "_count".
            string MD5key = XY.MD5(sql);
            string countKey = MD5key + "_count";
            object obj = XY.Cache.Get(MD5key);
            if (obj == null)
            {
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable dt = _engine.Query(sql);
                DataTable dtCount = _engine.Query(countsql);
                try
                {
                    // An empty or non-numeric count result falls back to 0 instead of throwing.
                    count = Convert.ToInt32(dtCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> ilist = DataTableToList<T>(dt);
                // List and count are stored with the same thirty-minute span so that a later hit
                // can read both.
                XY.Cache.Add(MD5key, ilist, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));
                return ilist;
            }
            else
            {
                // On a hit the count comes from its own entry; if that entry is absent
                // Convert.ToInt32(null) yields 0 while the cached list is still returned.
                object objcount = XY.Cache.Get(countKey);
                count = Convert.ToInt32(objcount);
                return (IList<T>)obj;
            }
        }
        /// <summary>
        /// 没有分页的获取实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // Same cache scheme as GetDatas1 without a count: the MD5 of the exact SQL text is the
            // key, so equivalent queries written differently are cached separately.
            string MD5key = XY.MD5(sql);

            // The hit path casts to List<T>, which matches the list type DataTableToList stores.
            object obj = XY.Cache.Get(MD5key);
            if (obj == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> ilist = DataTableToList<T>(dt);
                XY.Cache.Add(MD5key, ilist, new TimeSpan(0, 30, 0));
                return ilist;
            }
            else { return (List<T>)obj; }
        }
        /// <summary>
        /// 添加实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // The value returned is whatever the engine's Append reports for the generated insert.
            string sql = Produce.Append<T>(item);
            return this._engine.Append(sql);
        }
        //基础数据库操作类使用开始

        /// <summary>
        /// 会员中心
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="whereAndOrderby"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // The check is a case-insensitive substring search. Any occurrence of "where", even
            // inside a quoted value, makes it append with "and". Example: "" becomes " where
            // isdelete = 0 ", while " where Title='x'" becomes " where Title='x' and isdelete = 0
            // ".
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby += " and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby += " where isdelete = 0 ";
            }
            // The filtered clause is then paged over xy_article by GetDatas1.
            return GetDatas1<T>("xy_article", pageSize, pageIndex, whereAndOrderby, out count);
        }

        //基础数据库操作类使用结束

        /// <summary>
        /// 单个获取文章
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_article GetArticle(int id)
        {
            // Only non-deleted articles are found; no match, or a deleted one, returns null.
            IList<xy_article> list = GetDatas2<xy_article>("select * from xy_article where IsDelete=0 and ID=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// 获取文章列表
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public IList<xy_article> GetArticless(int category)
        {
            // Returns the six newest non-deleted articles of the category by AddTime, cached under
            // this SQL like any GetDatas2 call.
            IList<xy_article> list = GetDatas2<xy_article>("select top 6 * from xy_article where IsDelete=0 and [Category]=" + category + " order by AddTime desc");
            return list;
        }
        /// <summary>
        /// 获取文章列表
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public IList<xy_article> GetTopArticless(int category)
        {
            // Same query limited to one row, returned as a list that holds at most one article.
            IList<xy_article> list = GetDatas2<xy_article>("select top 1 * from xy_article where IsDelete=0 and [Category]=" + category + " order by AddTime desc");
            return list;
        }
        /// <summary>
        /// 前端带分页1
        /// </summary>
        /// <param name="newsBaseId"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_article> GetArticles(int newsBaseId, int pageSize, int pageIndex, out int count)
        {
            // Example: newsBaseId 5, pageSize 10, pageIndex 2 pages " where [Category] = 5 and
            // IsDelete=0" and returns rows 11 to 20 by ID descending, with count set to all
            // matching rows.
            return GetDatas1<xy_article>("xy_article", pageSize, pageIndex, " where [Category] = " + newsBaseId + " and IsDelete=0", out count);
        }

        /// <summary>
        /// 后台列表带分页
        /// </summary>
        /// <param name="newsBaseId"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="isadmin"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_article> GetArticlesWeb(int newsBaseId, int pageSize, int pageIndex, bool isadmin, out int count)
        {
            // Non-admin callers also get only rows with isshow = 1; admins see hidden rows too.
            string wherIsAdmin = "";
            if (!isadmin)
            {
                wherIsAdmin = " and isshow = 1 ";
            }
            // -1 means every category; "1=1" keeps the WHERE clause valid when no category filter
            // applies.
            string wherebase = " 1=1 ";
            if (newsBaseId != -1)
            {
                wherebase = " [Category] = " + newsBaseId;
            }
            return GetDatas1<xy_article>("xy_article", pageSize, pageIndex, " where  " + wherebase + " and IsDelete=0 " + wherIsAdmin, out count);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="title"></param>
        /// <param name="addstart"></param>
        /// <param name="addend"></param>
        /// <param name="pagesize"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_article> Seach(string title,
             DateTime? addstart, DateTime? addend,
             int pagesize, int index, out int count)
        {
            string wheres = " 1=1 ";

            // Single quotes are doubled so the title stays inside the LIKE literal; a null or
            // empty title adds no title filter.
            if (!string.IsNullOrEmpty(title))
            {
                wheres += " and Title like '%" + title.Replace("'", "''") + "%' ";
            }

            if (addstart != null)
            {
                // DATEDIFF by DAY ignores the time of day, so any article added on the start day
                // or later passes; the DateTime is written in its default string form.
                wheres += " and  DATEDIFF(DAY,'" + addstart + "',AddTime)>=0 ";
            }

            if (addend != null)
            {
                // This keeps articles added on or before the end day, including those added late
                // on that same day.
                wheres += " and DATEDIFF(DAY,'" + addend + "',AddTime)<=0 ";
            }


            // count receives the number of matches across all pages, not just this page.
            IList<xy_article> list = GetDatas1<xy_article>("xy_article", pagesize, index, " where  " + wheres + " and IsDelete=0 ", out count);
            return list;
        }
        /// <summary>
        /// Each Articles instance creates its own engine from EngineFactory when constructed, and
        /// all its methods share it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
    }
}
