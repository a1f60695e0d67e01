/*
 * Provides data access for recharge, order and game tables over one IDataBase engine per instance.
 * Queries run as SQL text and are mapped to model objects by DataTableToList, which matches
 * properties to columns. Results are cached for 30 minutes under a key XY.MD5 computes from the
 * SQL text. Paged reads also cache the row count under that key plus "_count". String values
 * spliced into SQL first pass through SqlText. Add and Update take their SQL from Factory.Produce,
 * while Delete builds its SQL from the item's runtime type name and its ID property.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using com.ixvavia.engine;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    public class tg_neichong
    {
        /// <summary>
        /// Created once per instance and used for every query in this class.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// Doubles each single quote so the value stays inside the surrounding '...' literal; ab'c
        /// becomes ab''c. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 获取数据单项
        /// </summary>
        public virtual object GetObject(string sql)
        {
            // Only the first cell of the first row is cached. An empty result returns null without
            // caching, so it is queried again on each call. A DBNull cell is not null, so it is
            // cached and returned as DBNull.
            string path = XY.MD5(sql);//MD5
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {
                DataTable dt = _engine.Query(sql);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    //存储数据
                    XY.Cache.Add(path, dt.Rows[0][0], new TimeSpan(0, 30, 0));
                    try
                    {
                        return dt.Rows[0][0];
                    }
                    catch
                    {
                        return null;
                    }
                    
                }

            }
            else
            {
                try
                {
                    return list;
                }
                catch
                {
                    return null;
                }
                
            }
           
        }

        /// <summary>
        /// 修改对象
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = Factory.Produce.Update<T>(item);
            int result = _engine.Update(sql);
            // The id is read from the item itself, so it is returned only when at least one row
            // was updated; otherwise the method returns -1.
            long Id = Factory.Produce.FindItemId<T>(item);
            if (result > 0)
            {
                return Id;
            }
            return -1;

        }
        /// <summary>
        /// The table name is the runtime class name of the item, not of T, so a derived class maps
        /// to its own name.
        /// </summary>
        internal static string FindTableName<T>(T item)
        {
            string tablename = item.GetType().Name;
            return tablename;
        }
        /// <summary>
        /// Takes the first public property named ID in any letter case, and -2 means the type has
        /// none. A null value converts to 0, and a non-numeric one makes Convert.ToInt64 throw.
        /// </summary>
        internal static long FindItemId<T>(T item)
        {
            long id = -2;
            PropertyInfo[] props = item.GetType().GetProperties();
            foreach (PropertyInfo prop in props)
            {

                string name = prop.Name;
                if (name.ToUpper() != "ID") continue;
                object o = prop.GetValue(item, null);
                id = Convert.ToInt64(o);
                break;
            }
            return id;
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long Id = FindItemId<T>(item);
            string tablename = FindTableName<T>(item);
            // Returns the id when the engine reports at least one deleted row, otherwise -1.
            long result = _engine.Delete("delete " + tablename + " where ID = " + Id);
            if (result > 0)
            {
                return Id;
            }
            return -1;
        }

        /// <summary>
        /// 添加对象
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Factory.Produce.Append<T>(item);
            return _engine.Append(sql);
        }

        #region 取表数据
        /// <summary>
        /// Each row yields a new T from T's assembly via CreateInstance, so T needs a public
        /// parameterless constructor and each public property must match a column name.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            Type t = typeof(T);
            var assembly = Assembly.GetAssembly(t);
            IList<T> list = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object objinstance = assembly.CreateInstance(t.FullName);
                T item = (T)objinstance;
                PropertyInfo[] props = item.GetType().GetProperties();
                foreach (PropertyInfo prop in props)
                {
                    string name = prop.Name;
                    //运行时出错，如果不做处理，则报错Object of type 'System.DBNull' cannot be converted to type 'System.Boolean'.
                    if (prop.PropertyType.Name == "Boolean")
                    {
                        // "0" or "false" in any letter case map to false. Every other text maps to
                        // true, including the empty text of DBNull.
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            prop.SetValue(item, false, null);
                        }
                        else
                        {
                            prop.SetValue(item, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(name))
                        {
                            prop.SetValue(item, null, null);
                        }
                        else
                        {
                            prop.SetValue(item, dr[name], null);
                        }

                    }
                }
                list.Add(item);
            }
            return list;

        }



        /// <summary>
        /// 获取数据
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="whereAndOrderby">后续判断条件</param>
        /// <param name="count">总数</param>
        /// <returns>数据集合</returns>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count)
           where T : IModelContext
        {

            // Page numbers below 1 are treated as page 1.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            // Rows in the filtered set are numbered by [Index] then ID, both descending, and the
            // outer query keeps pageSize rows after the skipped ones. Example: pageSize 10 and
            // pageIndex 3 skip rows 1–20 and return rows 21–30. whereAndOrderby is placed right
            // after the table name, here and in the count query, so it must be empty or begin a
            // where clause.
            string sqlSource = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by [Index] desc,{1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string path = XY.MD5(sqlSource);//MD5
            // The total is kept in a second entry so that both a cache hit and a miss can fill
            // count.
            string counts = path + "_count";
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {


                // Counts the whole filtered set, not the page. If the count cannot be read, count
                // becomes 0.
                string countSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable dt = _engine.Query(sqlSource);
                DataTable dtAll = _engine.Query(countSql);

                try
                {
                    count = Convert.ToInt32(dtAll.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> li = DataTableToList<T>(dt);
                //存储数据
                XY.Cache.Add(path, li, new TimeSpan(0, 30, 0));
                XY.Cache.Add(counts, count, new TimeSpan(0, 30, 0));
                return li;

            }
            else
            {
                // If only the count entry has expired, Convert.ToInt32(null) yields 0 while the
                // page still comes from the cache.
                object cou = XY.Cache.Get(counts);
                count = Convert.ToInt32(cou);
                return (IList<T>)list;
            }
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="whereAndOrderby">后续判断条件</param>
        /// <param name="count">总数</param>
        /// <returns>数据集合</returns>
        public IList<T> GetDatas2<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count)
         where T : IModelContext
        {

            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            // Uses the same paging as GetDatas1 but numbers rows by [OthIndex] then ID, both
            // descending. The SQL text therefore differs, and so do the cache keys for the same
            // filter.
            string sqlSource = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by [OthIndex] desc,{1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string path = XY.MD5(sqlSource);//MD5
            string counts = path + "_count";
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {


                string countSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable dt = _engine.Query(sqlSource);
                DataTable dtAll = _engine.Query(countSql);

                try
                {
                    count = Convert.ToInt32(dtAll.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> li = DataTableToList<T>(dt);
                //存储数据
                XY.Cache.Add(path, li, new TimeSpan(0, 30, 0));
                XY.Cache.Add(counts, count, new TimeSpan(0, 30, 0));
                return li;

            }
            else
            {
                object cou = XY.Cache.Get(counts);
                count = Convert.ToInt32(cou);
                return (IList<T>)list;
            }
        }




        /// <summary>
        /// 获取用户的充值账号、分成比例和内充编号
        /// </summary>
        public string[] zhi(string id)
        {
            // The left join keeps the recharge row when no tg_xinzi row matches. In that case
            // neichongid is DBNull and str[2] becomes an empty string. decimal(18,0) leaves the
            // share ratio with no decimal places.
            string sql = "select tg_Recharge_Bl.Account,CONVERT(decimal(18,0),tg_Recharge_Bl.fcbl) as fcbl,tg_xinzi.neichongid from tg_Recharge_Bl left join tg_xinzi on tg_xinzi.userid=tg_Recharge_Bl.userid where tg_Recharge_Bl.userid='" + SqlText(id) + "'";
            DataTable dt = _engine.Query(sql);
            string[] str = new string[3];
            // With no matching row, all three entries stay null. When several rows match, only the
            // first is used.
            if (dt.Rows.Count > 0)
            {
                str[0] = dt.Rows[0][0].ToString();
                str[1] = dt.Rows[0][1].ToString();
                str[2] = dt.Rows[0][2].ToString();
            }
            return str;
           
        }
        #endregion
        #region 扩展的取数据方法

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <typeparam name="T">实体类型</typeparam>
        /// <param name="sql">执行的sql</param>
        /// <returns>数据集合</returns>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // Uses the same 30-minute list cache as the paging methods, keyed only by the SQL
            // text.
            string path = XY.MD5(sql);//MD5
            //获取缓存
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {

                DataTable dt = _engine.Query(sql);
                IList<T> li = DataTableToList<T>(dt);
                //存储数据
                XY.Cache.Add(path, li, new TimeSpan(0, 30, 0));
                return li;
            }
            else
            {
                return (List<T>)list;
            }
        }

        /// <summary>
        /// 获取冲值等级
        /// </summary>
        public IList<T> GetChongxiang<T>(string id) where T : com.ixvavia.DB.Interface.IModelContext
        {
            // The id text is quoted after SqlText, and the result is cached for 30 minutes like
            // any GetDatas2 read.
            return GetDatas2<T>("select * from tg_neichong where id='" + SqlText(id) + "'");
        }

        /// <summary>
        /// 获取会员未处理的订单
        /// </summary>
        public IList<T> GetDingdan<T>(string name) where T : com.ixvavia.DB.Interface.IModelContext
        {
            // Selects paid orders (OnPay=1) of the user with this Name whose OrderId appears as
            // dingdan in neither xy_Recharge nor tg_Recharge for the same account. Because the
            // list is cached, a repeat call within 30 minutes returns the earlier result even if a
            // recharge row was added since.
            return GetDatas2<T>("select * from xy_order where UserId=(select id from xy_users where xy_users.Name='" + SqlText(name) + "') and OnPay=1 and  OrderId not in (select dingdan from xy_Recharge where xy_Recharge.R_Account='" + SqlText(name) + "' ) and  OrderId not in (select dingdan from tg_Recharge where tg_Recharge.R_Account='" + SqlText(name) + "' )");
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        public IList<T> GetDatas<T>() where T : com.ixvavia.DB.Interface.IModelContext
        {
            string sql = "select * from tg_neichong";
            return GetDatas2<T>(sql);
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : com.ixvavia.DB.Interface.IModelContext
        {
            // The filter is joined with "and" when whereAndOrderby already contains "where"
            // anywhere, in any letter case; otherwise a where clause is started. Rows come from
            // xy_games, paged by [Index].
            if(whereAndOrderby.ToLower().Contains("where"))
                whereAndOrderby += " and isdelete = 0 ";
            else
                whereAndOrderby += " where isdelete = 0 ";
            return GetDatas1<T>("xy_games", pageSize, pageIndex, whereAndOrderby, out count);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count, string games) where T : com.ixvavia.DB.Interface.IModelContext
        {
            // Applies the same deleted-row filter but pages through GetDatas2, so rows follow
            // [OthIndex] order.
            if (whereAndOrderby.ToLower().Contains("where"))
                whereAndOrderby += "and isdelete = 0 ";
            else
                whereAndOrderby += "where isdelete = 0 ";
            return GetDatas2<T>("xy_games", pageSize, pageIndex, whereAndOrderby, out count);
        }
        
        

        /// <summary>
        /// 搜索游戏
        /// </summary>
        public IList<xy_games> Seach(string GameName, string GameType, int size, int index, out int count)
        {
            // Starts from non-deleted games and adds a substring match on Name and an exact match
            // on Type only for non-empty arguments. With both empty, every non-deleted game is
            // paged.
            string where = " where [isdelete]=0 ";
            if (!string.IsNullOrEmpty(GameName))
            {
                where += " and Name like '%" + SqlText(GameName) + "%' ";
            }
            if (!string.IsNullOrEmpty(GameType))
            {
                where += " and Type ='" + SqlText(GameType) + "' ";
            }

            return GetDatas1<xy_games>("xy_games", size, index, where, out count);
        }

        #endregion
    }
}
