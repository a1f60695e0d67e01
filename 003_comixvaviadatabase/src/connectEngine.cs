/*
 * Provides cached reads and reflection-driven writes for model classes whose type names match
 * table names, plus single-row lookups for merchants, post users, servers, game links and
 * sign-ins. Each public method creates its own IDataBase through EngineFactory.CreateEngine. The
 * read helpers look up XY.Cache under XY.MD5 of the SQL text, query the engine only when that
 * lookup returns null, and add the result with a 30-minute TimeSpan; Login and GetNumber query the
 * engine directly. Rows become objects through DataTableToList, and objects become SQL through
 * Append for inserts and UpdateX for updates, which both ask AppendSpr whether a value must be
 * quoted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Data;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    /// <summary>
    /// 连接SQL配置
    /// </summary>
    public class connectEngine
    {
        #region Convert
        /// <summary>
        /// 将dataTable转换成为List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly asbl = Assembly.GetAssembly(type);
            IList<T> resultList = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                // Activator.CreateInstance<T> needs a public parameterless constructor, and the T
                // : class constraint does not require one, so a T without it fails at run time.
                T item = Activator.CreateInstance<T>();
                T a = item as T;
                PropertyInfo[] pros = a.GetType().GetProperties();
                foreach (PropertyInfo p in pros)
                {
                    string name = p.Name;
                    // Same Boolean rule as the GameCards converter: 0 or FALSE gives false,
                    // anything else, DBNull included, gives true.
                    if (p.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            p.SetValue(a, false, null);
                        }
                        else
                        {
                            p.SetValue(a, true, null);
                        }
                    }
                    else
                    {
                        if (row.IsNull(name))
                        {
                            p.SetValue(a, null, null);
                        }
                        else
                        {                            
                             p.SetValue(a, row[name], null);
                        }
                    }
                }
                resultList.Add(a);
            }
            return resultList;
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Same quote doubling as in GameCards, applied to every string argument placed inside
            // quotes below.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取一个分页列表数据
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
            IDataBase engine = EngineFactory.CreateEngine();
            // A page index of zero or less is treated as the first page; pageSize is used as
            // given.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            // whereAndOrderby holds an optional where clause, keyword included, followed by an
            // optional order by; null is treated as empty.
            string where = whereAndOrderby ?? "";
            string orderby = "ID desc";
            // The first order by, matched case-insensitively, splits the text: "where IsDelete=0
            // order by Time desc" gives where "where IsDelete=0 " and orderby " Time desc".
            // Without one, rows are ordered by ID desc.
            int obIndex = where.ToLowerInvariant().IndexOf("order by");
            if (obIndex >= 0)
            {
                // 8 is the length of "order by", so only the sort columns remain.
                orderby = where.Substring(obIndex + 8);
                where = where.Substring(0, obIndex);
            }
            // Rows are numbered over the filtered table and the page keeps rows after
            // pageSize*(pageIndex-1): pageSize 20 and pageIndex 2 keep rows 21 to 40, in row
            // order.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1}) as row,* from {2} {3})a where a.row >( {4} * ({5}-1)) order by a.row", pageSize, orderby, tableName, where, pageSize, pageIndex);
            string key = XY.MD5(sql);
            // The total is cached separately under the page key plus _count, so a cached page can
            // report its total without running the count query.
            string countKey = key + "_count";

            object obj = XY.Cache.Get(key);
            if(obj==null)
            {
                string sqlc = String.Format("select count(*) from {0} {1}", tableName,where); //如果只查询指定列
                DataTable dt = engine.Query(sql);
                // The count uses the same where text without ordering, so it covers every matching
                // row, not only the page.
                DataTable dc = engine.Query(sqlc);
                try
                {
                    // A count that cannot be read or converted falls back to 0.
                    count = Convert.ToInt32(dc.Rows[0][0]); //求出数据总数
                }
                catch
                {
                    count = 0;
                }
                IList<T> listT = DataTableToList<T>(dt);
                XY.Cache.Add(key, listT, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));
                return listT;
            }
            else
            {
                object cacheCount = XY.Cache.Get(countKey);
                // If the count entry is absent on a page hit, Convert.ToInt32(null) yields 0.
                count = Convert.ToInt32(cacheCount);
                return (IList<T>)obj;
               
            }
           
        }

        /// <summary>
        /// 获取游戏Card列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();

            // Same caching as the paged overload, but keyed on the caller's SQL and with no count.
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null) //如果cache里没有
            {
                DataTable dt = engine.Query(sql);
                IList<T> listT = DataTableToList<T>(dt);
                XY.Cache.Add(key, listT, new TimeSpan(0, 30, 0));
                return listT;
            }
            return (List<T>)obj;
        }

        /// <summary>
        /// 获取表全部列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IList<T> GetDatas<T>() where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();
            Type type = typeof(T);
            // The table name is the model's type name, so the class must be named after its table;
            // rows come back ordered by id desc.
            string sql = "select * from " + type.Name + " order by id desc";
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                DataTable dt = engine.Query(sql);
                IList<T> listT = DataTableToList<T>(dt);
                XY.Cache.Add(key, listT, new TimeSpan(0, 30, 0));
                return listT;
            }
            else
            {
                return (List<T>)obj;
            }
        }

        /// <summary>
        /// 获取单值
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public object GetObject(string sql)
        {
            IDataBase engine = EngineFactory.CreateEngine();
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            // Same rule as GameCards.GetObject: zero rows return null and are not cached,
            // otherwise only the first cell is cached and returned.
            if (obj == null)
            {
                DataTable dt = engine.Query(sql);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    XY.Cache.Add(key, dt.Rows[0][0], new TimeSpan(0, 30, 0));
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
                    return obj;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Caches the whole DataTable under the hash of its SQL; GetMore and GetMerchantsByUser
        /// read through it.
        /// </summary>
        private DataTable GetDataTable(string sql)
        {
            IDataBase engine = EngineFactory.CreateEngine();
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                DataTable dt = engine.Query(sql);
                XY.Cache.Add(key, dt, new TimeSpan(0, 30, 0));
                try
                {
                    return dt;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                try
                {
                    return (DataTable)obj;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Decides quoting by Type.Name: true means the value is written as a quoted string
        /// literal. Boolean and the listed numeric names return false and are written bare; any
        /// other name, such as String or DateTime, returns true.
        /// </summary>
        private bool AppendSpr(Type type)
        {
            //检错加不加'
            switch (type.Name)
            {
                case "Boolean":
                case "bool":
                    return false;
                case "int":
                case "Int":
                case "Int16":
                case "Int32":
                case "Int64":
                case "uint":
                case "uInt":
                case "uInt16":
                case "uInt32":
                case "uInt64":
                case "UInt":
                case "UInt16":
                case "UInt32":
                case "UInt64":
                case "decimal":
                case "Decimal":
                case "float":
                case "Float":
                case "double":
                case "Double":
                case "long":
                    return false;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Builds an insert for the entity's runtime type name, listing every public property
        /// except one named ID in any case, which is left to the database. The entity needs at
        /// least one other property, because the trailing comma is cut by length.
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder carb = new StringBuilder();
            StringBuilder cval = new StringBuilder();

            string name = entity.GetType().Name;
            string sql = "insert into " + name + " (";
            PropertyInfo[] entityProperties = entity.GetType().GetProperties();
            foreach (PropertyInfo p in entityProperties)
            {
                string key = p.Name;
                if (key.ToUpper() == "ID") continue;
                object val = p.GetValue(entity, null);

                carb.Append("[" + key + "],");

                // bool values become 1 or 0 before quoting is decided, and AppendSpr leaves
                // Boolean unquoted.
                if (p.PropertyType.Name == "Boolean")
                {
                    if (val.ToString().ToUpper() == "TRUE")
                    {
                        val = 1;
                    }
                    else
                    {
                        val = 0;
                    }
                }

                // A null value becomes NULL; quoted values have their single quotes doubled.
                if (val == null)
                {
                    cval.Append("NULL,");
                }
                else if (AppendSpr(p.PropertyType))
                {
                    cval.Append("'" + val.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    cval.Append(val + ",");
                }
            }
            string car = carb.ToString();
            car = car.Substring(0, car.Length - 1);
            sql = sql + car;
            sql = sql + ")" + "VALUES" + "(";

            string cva = cval.ToString();
            cva = cva.Substring(0, cva.Length - 1);
            sql = sql + cva + ")";
            // SELECT SCOPE_IDENTITY() is appended so the batch also returns the new row's
            // identity, e.g. insert into xy_mycard ([Card],[GameId])VALUES('a''b',3) ; SELECT
            // SCOPE_IDENTITY().
            return sql+" ; SELECT SCOPE_IDENTITY()";
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public long Add<T>(T item) where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();

            string sql = Append<T>(item);
            // The insert and the identity query go to the engine's Append as one batch, and its
            // result is returned.
            return engine.Append(sql);
        }

        #region 更新
        /// <summary>
        /// Builds an update for typeof(T), not the runtime type as Append does, setting every
        /// non-null property; the ID property supplies the where clause and is never set.
        /// </summary>
        private string UpdateX<T>(T entity)
        {
            //检错加不加'
            Type type = typeof(T);
            string sql = "update " + type.Name + " set ";
            string carz = " ";
            string carw = "";
            PropertyInfo[] entityProperties = type.GetProperties();
            foreach (PropertyInfo p in entityProperties)
            {
                string key = p.Name;
                if (key.ToUpper() == "ID")
                {
                    // The ID value is concatenated unquoted, e.g. where ID = 42; the clause is
                    // appended after all set items wherever ID appears among the properties.
                    carw = " where ID = " + p.GetValue(entity, null);
                    continue;
                }
                object val = new object();

                val = p.GetValue(entity, null);
                if (val == null)
                {
                    // Null properties are left out of the set list, so their stored values stay
                    // unchanged.
                    continue;
                }

                if (p.PropertyType.Name == "Boolean")
                {
                    // bool values are written as 1 or 0.
                    if (Convert.ToBoolean(val))
                    {
                        val = 1;
                    }
                    else
                    {
                        val = 0;
                    }
                }

                if (AppendSpr(p.PropertyType))
                {
                    carz += "[" + p.Name + "] = '" + val.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    carz += "[" + p.Name + "] = " + val;                   
                }
                carz += ",";
            }
            // Removes the trailing comma. Example: an xy_gamecard with ID 42, CName "a" and VIP 3
            // gives update xy_gamecard set  [CName] = 'a',[VIP] = 3 where ID = 42, plus any other
            // non-null properties.
            carz = carz.Remove(carz.Length - 1, 1);
            sql = sql + carz + carw;
            return sql;
        }

        internal static long FindItemId<T>(T item)
        {
            // -2 is returned when the type has no property named ID in any case; otherwise the
            // first such property's value is converted to long.
            long cval = -2L;
            PropertyInfo[] entityProperties = item.GetType().GetProperties();
            foreach (PropertyInfo p in entityProperties)
            {
                String key = p.Name;
                if (key.ToUpper() != "ID") continue;
                object val = p.GetValue(item, null);

                cval = Convert.ToInt64(val);
                break;
            }
            return cval;
        }


        /// <summary>
        /// 更新 返回id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public long Update<T>(T item) where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();

            string sql = UpdateX<T>(item);

            // More than zero affected rows returns the item's ID from FindItemId, anything else
            // returns -1.
            int a = engine.Update(sql);
            long id = FindItemId<T>(item);
            if (a > 0)
            {
                return id;
            }
            else
            {
                return -1;
            }
        }
        #endregion




        /// <summary>
        /// 捆绑关系
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public cf_merchants GetMerchantsById(int id)
        {
            // First merchant with this ID, or null; the list is cached under the query text.
            IList<cf_merchants> listA = GetDatas<cf_merchants>("select * from cf_merchants where ID=" + id);
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }


        public DataTable GetMore(int id, String mac)
        {
            // Joins merchants to post users where the merchant's mNumber equals the user's mac,
            // for one post user ID and non-deleted merchants only.
            string sql = "select *  from dbo.cf_merchants m inner join dbo.cf_postuser p on m.mNumber=p.mac  where m.IsDelete=0 and m.mNumber='" + EscapeSql(mac) + "' and p.ID=" + id;
            return GetDataTable(sql);
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="mac"></param>
        /// <returns></returns>
        public DataTable GetMerchantsByUser(int pageSize, int pageIndex, string mac)
        {
            // Numbers only the non-deleted merchants with this mNumber, ordered by ID desc, before
            // joining post users: pageSize 10 and pageIndex 2 keep merchant rows numbered above
            // 10, and top 10 then limits the joined rows.
            string sql = "select top " + pageSize + "*  from (select ROW_NUMBER() over (order by ID desc)row,* from  dbo.cf_merchants where IsDelete=0 and mNumber='" + EscapeSql(mac) + "')m inner join dbo.cf_postuser p on m.mNumber=p.mac   where m.row>(" + pageSize + "*(" + pageIndex + "-1))";
            DataTable dtt = GetDataTable(sql);
            return dtt;
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<cf_merchants> GetMerchants(int pageSize, int pageIndex, out int count)
        {
            // An empty condition means no where clause and the default ID desc order.
            return GetDatas<cf_merchants>("cf_merchants", pageSize, pageIndex, "", out count);
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="tiaojian"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<cf_postuser> GetPostuser(int pageSize, int pageIndex, string tiaojian, out int count)
        {
            // tiaojian is passed on as the where/order text, so a filter must begin with the
            // keyword where.
            return GetDatas<cf_postuser>("cf_postuser", pageSize, pageIndex, tiaojian, out count);
        }
        
        /// <summary>
        /// 获取用户实体
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public cf_merchants GetMerchants(string account)
        {
            // Returns the first merchant with this account, or null.
            IList<cf_merchants> listA = GetDatas<cf_merchants>("select top 1 * from cf_merchants where [mAccount]='" + EscapeSql(account) + "'");
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }

        /// <summary>
        /// 获取用户MAC地址
        /// </summary>
        /// <param name="mNumber"></param>
        /// <returns></returns>
        public cf_merchants GetMerchantsByNumber(string mNumber)
        {
            // Returns the first merchant with this mNumber, or null.
            IList<cf_merchants> listA = GetDatas<cf_merchants>("select top 1 * from cf_merchants where [mNumber]='" + EscapeSql(mNumber) + "'");
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }


        /// <summary>
        /// 获取用户实体
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public cf_merchants GetMerchants(int uid)
        {
            IList<cf_merchants> listA = GetDatas<cf_merchants>("select top 1 * from cf_merchants where id=" + uid);
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }

        /// <summary>
        /// 连到的游戏
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public cf_gamelink GetGamelink(int uid)
        {
            // First link row for the uid, or null, in whatever order the database returns rows.
            IList<cf_gamelink> listA = GetDatas<cf_gamelink>("select top 1 * from cf_gamelink where uid=" + uid);
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }

        /// <summary>
        /// 用户连接线路
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public cf_uselinks GetUselinks(int uid)
        {
            IList<cf_uselinks> listA = GetDatas<cf_uselinks>("select top 1 * from cf_uselinks where uid=" + uid);
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }

        /// <summary>
        /// 用户签到
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public cf_usersign GetUseSign(int uid)
        {
            IList<cf_usersign> listA = GetDatas<cf_usersign>("select top 1 * from cf_usersign where uid=" + uid);
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }

        /// <summary>
        /// 获取用户新增户数编号
        /// </summary>
        /// <returns></returns>
        public String GetNumber()
        {
            IDataBase engine = EngineFactory.CreateEngine();
            DataTable dt = engine.Query("select count(*) from cf_merchants");
            object ob = dt.Rows.Count > 0 ? dt.Rows[0][0] : null;
            // The new number is 10001 plus the integer XY.ToInt gives for the merchant count, e.g.
            // 5 merchants give "10006". The count is read directly from the engine, not through
            // the cache.
            int odc = XY.ToInt(ob, 1);
            return (odc + 10001).ToString();
        }

        /// <summary>
        /// 获取用户登录信息
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="userpassword">用户密码</param>
        /// <returns>cf_merchants</returns>
        public cf_merchants Login(string username, string userpassword)
        {
            IDataBase engine = EngineFactory.CreateEngine();
            // Queries the engine directly and converts with DataTableToList, so each call reads
            // current rows instead of a cached list.
            IList<cf_merchants> listA = DataTableToList<cf_merchants>(engine.Query("select top 1 * from cf_merchants where [mAccount]='" + EscapeSql(username) + "' and [mPassword]='" + EscapeSql(userpassword) + "' "));
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }



        /// <summary>
        /// 获取连接效用
        /// </summary>
        /// <param name="sid">服务ID</param>
        /// <returns>cf_servers</returns>
        public cf_servers GetConnectServer(int sid)
        {
            // Matches on the ServerID column rather than ID.
            IList<cf_servers> listA = GetDatas<cf_servers>("select top 1 * from cf_servers where [ServerID]=" + sid);
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }



        /// <summary>
        /// 获取连接效用用户
        /// </summary>
        /// <param name="uid">连接用户信息</param>
        /// <param name="p"></param>
        /// <returns>cf_postuser</returns>
        public cf_postuser GetConnectUser(string uid, string p)
        {
            // Both uid and mac must match; the overload below matches uid alone.
            IList<cf_postuser> listA = GetDatas<cf_postuser>("select top 1 * from cf_postuser where [uid]='" + EscapeSql(uid) + "' and [mac]='" + EscapeSql(p) + "'");
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }

        public cf_postuser GetConnectUser(string uid)
        {
            IList<cf_postuser> listA = GetDatas<cf_postuser>("select top 1 * from cf_postuser where [uid]='" + EscapeSql(uid) + "'");
            if (listA.Count > 0)
            {
                return listA[0];
            }
            return null;
        }

        /// <summary>
        /// 获取连接效用游戏
        /// </summary>
        /// <returns></returns>
        public IList< xy_games> GetGame()
        {
            // Only games with at least one row in cf_servers; group by lists each GameID once in
            // the subquery.
            IList<xy_games> listA = GetDatas<xy_games>("select g.* from xy_games g where g.ID in (select GameID from cf_servers group by GameID) ");
            return listA;
        }

        public DataSet GetSumData(string sql)
        {
            // Runs caller-supplied SQL through the cached GetDataSet.
            DataSet ds = GetDataSet(sql);
            return ds;
        }

        public virtual DataSet GetDataSet(string sql)
        {
            IDataBase engine = EngineFactory.CreateEngine();

            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null) //如果cache里没有
            {
                // Same caching as GameCards.GetDataSet, but the engine is created for this call.
                DataSet dt = engine.QueryDataSet(sql);
                XY.Cache.Add(key, dt, new TimeSpan(0, 30, 0));
                try
                {
                    return dt;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                try
                {
                    return (DataSet)obj;
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
