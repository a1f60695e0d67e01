/*
 * Reads and writes the houdong_game table, plus a slides query, through raw SQL built from the
 * arguments. All reads key XY.Cache by XY.MD5 of the final SQL text. On a null result they run the
 * query on _engine, map rows to entities by reflection in DataTableToList, and store the list with
 * a 30-minute TimeSpan. The paged readers also cache a total count under the page key plus
 * "_count". The public list methods differ only in the filter text they pass to GetDatas1 or
 * GetDatas3, while updates and inserts get their SQL text from Factory.Produce.
 */
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace com.ixvavia.database
{
    public class huodongs
    {
        #region 对象操作

        /// <summary>数据库引擎。</summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>删除删除操作。</summary>
        /// <param name="id">MVC数据对象编号.</param>
        /// <returns>返回参数。</returns>
        public virtual long Delete<T>(long id) where T : IModelContext
        {
            Type type = typeof(T);
            long num = 0L;
            // The value -999 clears the whole table named after T. Other ids delete one row by ID.
            if (id == -999L)
            {
                num = _engine.Delete("delete " + type.Name);
            }
            else
            {
                num = _engine.Delete("delete " + type.Name + " where ID = " + id);
            }
            if (num > 0L)
            {
                return id;
            }
            return -1L;
        }

        /// <summary>修改数据对象。</summary>
        /// <param name="item">MVC数据实体.</param>
        /// <returns>返回参数。</returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // Statement text and the returned ID both come from Factory.Produce. The ID is
            // returned only when the engine reports a row updated, and -1 otherwise.
            var UpdateContent = Factory.Produce.Update<T>(item);
            int updateNumber = _engine.Update(UpdateContent);
            long iD = Factory.Produce.FindItemId<T>(item);
            if (updateNumber > 0)
            {
                return iD;
            }
            return -1L;
        }

        /// <summary>
        /// Maps each row to a new T by matching public property names to column names. A missing
        /// column throws. Booleans are true unless the text is "0" or "false" in any case, and
        /// other values are copied unconverted, with database nulls as null.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                object obj2 = assembly.CreateInstance(type.FullName);
                T t = (T)obj2;
                PropertyInfo[] properties = t.GetType().GetProperties();
                foreach (PropertyInfo info in properties)
                {
                    string index = info.Name;
                    if (info.PropertyType.Name == "Boolean") { 
                if (row[index].ToString().ToUpper() == "0" || row[index].ToString().ToUpper() == "FALSE")
                {
                    info.SetValue(t, false, null);
                }
                else
                {
                    info.SetValue(t, true, null);
                }
            } else
                    if (row.IsNull(index))
                    {
                        info.SetValue(t, null, null);
                    }
                    else
                    {
                        info.SetValue(t, row[index], null);
                    }
                }
                list.Add(t);
            }
            return list;
        }

        /// <summary>
        /// Pages through tableName by id descending. For example, pageSize 10 and pageIndex 2
        /// return rows 11 to 20. The total match count is returned through count. A cache hit
        /// restores count from the companion "_count" entry, and a missing entry gives 0.
        /// </summary>
        public IList<T> GetDatas3<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", new object[] { pageSize, "id", tableName, whereAndOrderby, pageSize, pageIndex });
            string num = XY.MD5(sql);
            string key = num + "_count";
            object cached = XY.Cache.Get(num);
            if (cached == null)
            {
                string str4 = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable table = _engine.Query(sql);
                DataTable table2 = _engine.Query(str4);
                try
                {
                    count = Convert.ToInt32(table2.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = this.DataTableToList<T>(table);
                XY.Cache.Add(num, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(key, count, new TimeSpan(0, 30, 0));
                return list;
            }
            object obj2 = XY.Cache.Get(key);
            count = Convert.ToInt32(obj2);
            return (IList<T>)cached;
        }

        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            // Selects a fixed column list and replaces xingzhi with a computed status label. The
            // CASE tests run in order: xingzhi = '1' first, then end before today, start after
            // today, and finally today within the range. Today's date is embedded as
            // ToShortDateString text, so the dates are compared as strings in the current
            // culture's format. Because that date is part of the SQL, the cache key changes each
            // day.
            string sql = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,ID,biaoti,biaotu,jianjie,jiantu,timesta,timeend,tuijian,neirong,kong1,kong2,(case when xingzhi='1' then '永久' when timeend<'" + System.DateTime.Now.ToShortDateString() + "' then '已结束' when timesta>'" + System.DateTime.Now.ToShortDateString() + "' then '未开始' when timeend>='" + System.DateTime.Now.ToShortDateString() + "' and timesta<='" + System.DateTime.Now.ToShortDateString() + "' then '进行中'end) as xingzhi from {2} {3})a where a.row >( {4} * ({5}-1))", new object[] { pageSize, "id", tableName, whereAndOrderby, pageSize, pageIndex });
            string num = XY.MD5(sql);
            string key = num + "_count";
            object cached = XY.Cache.Get(num);
            if (cached == null)
            {
                string str4 = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable table = _engine.Query(sql);
                DataTable table2 = _engine.Query(str4);
                try
                {
                    count = Convert.ToInt32(table2.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = this.DataTableToList<T>(table);
                XY.Cache.Add(num, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(key, count, new TimeSpan(0, 30, 0));
                return list;
            }
            object obj2 = XY.Cache.Get(key);
            count = Convert.ToInt32(obj2);
            return (IList<T>)cached;
        }

        /// <summary>
        /// Runs the given SQL through the same cache and mapper as the paged readers, keyed only by
        /// the SQL text.
        /// </summary>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            string tableName = XY.MD5(sql);
            object cached = XY.Cache.Get(tableName);
            if (cached == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> list = this.DataTableToList<T>(table);
                XY.Cache.Add(tableName, list, new TimeSpan(0, 30, 0));
                return list;
            }
            return (List<T>)cached;
        }
        #endregion

        #region 添加实体
        /// <summary>添加数据实体。</summary>
        /// <param name="item">MVC数据实体.</param>
        /// <returns>返回参数。</returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            var Content = Factory.Produce.Append<T>(item);
            return _engine.Append(Content);
        }
        #endregion

        #region 列表实体
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // The isdelete filter is appended to the end of the caller's clause. The choice
            // between "and" and "where" depends on whether the text contains "where" in any case.
            // The tableName argument is not used, and the query always reads houdong_game.
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby += " and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby += " where isdelete = 0 ";
            }
            return GetDatas1<T>("houdong_game", pageSize, pageIndex, whereAndOrderby, out count);

        }
        #endregion

        #region 文章实体
        public houdong_game GetArticle(int id)
        {
            // The int id goes straight into the SQL. The first mapped row is returned, or null
            // when none match.
            IList<houdong_game> list = this.GetDatas2<houdong_game>("select * from houdong_game where id=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        #endregion

        public houdong_game Gethuodongs(int id)
        {
            IList<houdong_game> list = this.GetDatas2<houdong_game>("select * from houdong_game where id=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public IList<houdong_game> GetArticles(int newsBaseId, int pageSize, int pageIndex, out int count)
        {
            return this.GetDatas1<houdong_game>("houdong_game", pageSize, pageIndex, " where [Category] = " + newsBaseId + " ", out count);
        }

        public IList<houdong_game> GethuodongWeb(int newsBaseId, int pageSize, int pageIndex, out int count)
        {
            // Only the tuijian = 'tui' filter is applied here, and newsBaseId does not affect the
            // query. Rows come back by id descending without the computed status column.
            return this.GetDatas3<houdong_game>("houdong_game", pageSize, pageIndex, " where tuijian='tui'", out count);
        }

        public IList<houdong_game> GetArticlesWeb(string tiaojian, int pageSize, int pageIndex, bool isadmin, out int count)
        {
            string where = "";
            string strWhere = " 1=1 ";
            // Each recognised tiaojian value adds one date or xingzhi condition. Any other value
            // leaves only " 1=1 ", so all rows are listed.
            if (tiaojian == "yong")
            {
                strWhere += " and [xingzhi] = '1'";
            }
            if (tiaojian == "jin")
            {
                // Dates are inserted as ToShortDateString text, so the server must read that
                // culture format as a date.
                strWhere += " and [timesta] <='" + DateTime.Now.ToShortDateString() + "' and [timeend]>='" + DateTime.Now.ToShortDateString() + "'";
            }
            if (tiaojian == "wei")
            {
                strWhere += " and [timesta] >'" + DateTime.Now.ToShortDateString() + "' ";
            }
            if (tiaojian == "jie")
            {
                strWhere += " and [timeend] <'" + DateTime.Now.ToShortDateString() + "'and xingzhi!='1'";
            }
            return GetDatas1<houdong_game>("houdong_game", pageSize, pageIndex, " where  " + strWhere + "  " + where + "", out count);
        }

        public IList<houdong_game> Seach(string title,DateTime? addstart,DateTime? addend, int pagesize, int index, out int count)        {
            string strWhere = " 1=1 ";
            if (!string.IsNullOrEmpty(title))
            {
                // Single quotes in title are doubled before the text is placed inside the LIKE
                // pattern, which matches the title anywhere in biaoti.
                strWhere += " and biaoti like '%" + title.Replace("'", "''") + "%' ";
            }
            if (addstart != null)
            {
                // DATEDIFF(DAY, addstart, timesta) >= 0 keeps events starting on or after
                // addstart's day. The nullable DateTime is written with its default ToString
                // format.
                strWhere = strWhere + " and  DATEDIFF(DAY,'" + addstart + "',timesta)>=0 ";
            }
            if (addend != null)
            {
                // Keeps events whose end falls on or before addend's day.
                strWhere = strWhere + " and  DATEDIFF(DAY,'" + addend + "',timeend)<=0 ";
            }
            return GetDatas1<houdong_game>("houdong_game", pagesize, index, " where  " + strWhere + " ", out count);
        }

        public IList<houdong_game> GetAllHuoDong()
        {
            string sql = "select * from houdong_game";
            return GetDatas<houdong_game>(sql);
        }

        public IList<xy_slides> GetSlides()
        {
            string sql = "select * from xy_slides where [Page] ='huodong_sliders' order by ID desc";
            return GetDatas<xy_slides>(sql);
        }

        /// <summary>
        /// The result is cached by the SQL text for 30 minutes. The list is cast back to
        /// List&lt;T&gt; on a hit, since the stored object is the List&lt;T&gt; built by
        /// DataTableToList.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            var key = XY.MD5(sql);
            var data = XY.Cache.Get(key);
            if (data == null)
            {
                var dt = _engine.Query(sql);
                var d = DataTableToList<T>(dt);
                XY.Cache.Add(key, d, new TimeSpan(0, 30, 0));
                return d;
            }
            else
            {
                return (List<T>)data;
            }
        }
    }
}
