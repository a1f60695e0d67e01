/*
 * Builds SQL text for promotion, order and payroll tables, runs it through one database engine
 * held per instance, and maps the rows either to model objects by reflection or to raw DataSets.
 * Reads go through a shared cache keyed by the MD5 of the SQL text and kept for 30 minutes; the
 * paged readers number rows with ROW_NUMBER ordered by ID descending and store the total count
 * beside the page under the same key plus "_count". Insert, update and delete statements are built
 * from an entity's public properties, using its type name as the table and its property named ID
 * as the key. The search methods join optional filters into where-clause strings, doubling single
 * quotes in text filters and parsing game and server ids as integers, and then hand those clauses
 * to the paging or DataSet helpers. Several report methods delete the cache entry for their page
 * query before running it, so that query is re-run on every call.
 */
using System;
using System.Data;
using com.ixvavia.database;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
namespace com.ixvavia.database
{
    /// <summary>
    /// Holds no state apart from the engine field; every method builds its SQL from its arguments,
    /// so one instance can serve many calls.
    /// </summary>
    public class tg_Spread_Admin
    {
        #region 基础增删改查方法
        /// <summary>
        /// Runs raw SQL and returns it as a list of T, served from the cache when the same text was
        /// run within the last 30 minutes.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The key depends only on the exact SQL text, so two queries differing only in spacing
            // or case get separate entries, and the same text gives the same entry whatever T is.
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                // Cache miss: query, map every row through DataTableToList and store the new list
                // before returning it.
                DataTable dt = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(dt);
                // TimeSpan(0, 30, 0) is 30 minutes; until then, rows written to the database are
                // not seen by a call with identical SQL.
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                // The object stored on a miss is the List<T> built by DataTableToList, which is
                // what lets this cast succeed on a hit.
                return (List<T>)obj;
            }
        }
        /// <summary>
        /// Counts rows with select count(*) from tableName followed by the clause text appended
        /// verbatim. tableName may be a parenthesised subquery with an alias, as the search methods
        /// pass. No caching is used, so the count reflects the database at the time of the call.
        /// </summary>
        public int jinri(string tableName, string whereAndOrderby)
        {
            int count = 0;
            // The clause must begin with its own "where" keyword, because none is added here.
            string totalCountSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
            // Errors raised by the query itself occur outside the try block and reach the caller.
            DataTable dt = _engine.Query(totalCountSql);
            try
            {
                // An empty result or a value that cannot be converted lands in the catch and
                // yields 0.
                count = Convert.ToInt32(dt.Rows[0][0]);
            }
            catch
            {
                count = 0;
            }
            return count;
        }
        /// <summary>
        /// Returns one page of T for a table or derived table, plus the total matching count. Both
        /// are cached for 30 minutes under keys derived from the page SQL.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Page indexes of zero or below are treated as the first page.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            // The inner select numbers the filtered rows by ID descending, and the outer select
            // keeps rows after pageSize*(pageIndex-1), taking at most pageSize of them. Example:
            // pageSize 10, pageIndex 3 keeps rows with row > 30-10 = 20, so rows 21 to 30. The
            // ordering column is fixed to ID, and whereAndOrderby is placed right after the source
            // inside the numbered select.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {0} * ({4}-1))", pageSize, "ID", tableName, whereAndOrderby, pageIndex);

            string key = XY.MD5(sql);
            // The count shares the page key with a fixed suffix, so every page of the same filter
            // stores its own copy of the total.
            string keyCount = key + "_count";

            // Only the page entry decides between hit and miss; the count entry is read from the
            // cache on a hit without being checked.
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                // The count uses the same source and clause as the page, but without the row
                // window.
                string totalCountSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable dt = _engine.Query(sql);
                DataTable dcount = _engine.Query(totalCountSql);
                try
                {
                    // A missing row or a value that cannot be converted sets the out count to 0
                    // rather than failing.
                    count = Convert.ToInt32(dcount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = DataTableToList<T>(dt);
                // Page and count are stored with the same 30-minute lifetime, so on most hits they
                // are read as a pair.
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(keyCount, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                object obj1 = XY.Cache.Get(keyCount);
                // If the count entry is absent, Convert.ToInt32 of null gives 0, so count is 0
                // while the list still comes from the cache.
                count = Convert.ToInt32(obj1);
                return (IList<T>)obj;
            }
        }
        /// <summary>
        /// Same SQL text and cache keys as the paged GetDatas, so for equal arguments the two
        /// methods read and write the same cached entries.
        /// </summary>
        public virtual IList<T> GetDatasRen<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {0} * ({4}-1))", pageSize, "ID", tableName, whereAndOrderby, pageIndex);

            string key = XY.MD5(sql);
            string keyCount = key + "_count";

            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                string totalCountSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable dt = _engine.Query(sql);
                DataTable dcount = _engine.Query(totalCountSql);
                try
                {
                    count = Convert.ToInt32(dcount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(keyCount, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                object obj1 = XY.Cache.Get(keyCount);
                count = Convert.ToInt32(obj1);
                return (IList<T>)obj;
            }
        }
        /// <summary>
        /// 将Datatable转换成List<T>
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            // Each row becomes a new T, and every public property is filled from the column with
            // the same name. A property with no matching column makes dr[pName] throw
            // ArgumentException, so the query must return at least one column for each property.
            Type type = typeof(T);

            Assembly assembly = Assembly.GetAssembly(type);

            IList<T> lstItem = new List<T>();

            foreach (DataRow dr in table.Rows)
            {
                // The instance is created by full type name within T's own assembly, which needs a
                // public parameterless constructor.
                object obj = assembly.CreateInstance(type.FullName);

                T item = (T)obj;

                // Properties come from the runtime type of the created object, which here is T
                // itself.
                PropertyInfo[] piT = item.GetType().GetProperties();

                foreach (PropertyInfo pi in piT)
                {
                    string pName = pi.Name;
                    // Only a plain bool has the type name "Boolean"; a nullable bool reports
                    // Nullable`1 and is handled by the general branch below.
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        // A value of "0" or "false" in any letter case maps to false. Every other
                        // value maps to true, including 1, "True" and a database null, whose
                        // ToString is the empty string.
                        if (dr[pName].ToString().ToUpper() == "0" || dr[pName].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(item, false, null);
                        }
                        else
                        {
                            pi.SetValue(item, true, null);
                        }
                    }
                    else
                    {
                        // DBNull becomes null. Reflection turns null into the default value for a
                        // value-type property, so an int property gets 0.
                        if (dr.IsNull(pName))
                        {
                            pi.SetValue(item, null, null);
                        }
                        else
                        {
                            // The column value is assigned as it stands, with no conversion, so
                            // its CLR type must fit the property type; an Int32 column into an
                            // Int64 property throws.
                            pi.SetValue(item, dr[pName], null);
                        }
                    }
                }
                lstItem.Add(item);
            }
            return lstItem;
        }
        /// <summary>
        /// Runs SQL into a DataSet, using the same MD5 key scheme and 30-minute lifetime as
        /// GetDatas. The key does not record which method stored an entry.
        /// </summary>
        public virtual DataSet GetDataSet(string sql)
        {
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                // The DataSet is put in the cache before it is returned, so a second call with the
                // same text within 30 minutes returns the cached entry.
                DataSet ds = _engine.QueryDataSet(sql);
                XY.Cache.Add(key, ds, new TimeSpan(0, 30, 0));
                try
                {
                    return ds;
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
                    // A cached object that is not a DataSet throws InvalidCastException here; the
                    // catch turns that into a null return.
                    return (DataSet)obj;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Decides whether a value must be quoted in generated SQL. It returns false (unquoted) for
        /// booleans and the listed numeric names, and true for everything else. Matching is on
        /// Type.Name, so only the CLR names such as Int32, Decimal and Double ever match. Types
        /// whose names are not listed fall to the default and are quoted, including Single, Byte,
        /// DateTime, string, Guid and nullable types, whose Name is Nullable`1.
        /// </summary>
        private bool AppendSpr(Type type)
        {
            switch (type.Name)
            {
                case "Boolean":
                case "bool":
                    {
                        return false;
                    }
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
                    {
                        return false;
                    }
                default:
                    {
                        return true;
                    }
            }
        }
        /// <summary>
        /// Doubles each single quote so that text can sit inside a quoted SQL literal; for example
        /// ab'c becomes ab''c. A null input is returned as null, and callers then treat it as an
        /// absent filter.
        /// </summary>
        private static string SafeSql(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }
        /// <summary>
        /// Builds an insert for the entity's runtime type name as the table. All public properties
        /// except the one named ID in any letter case become columns, and the statement ends with
        /// SELECT SCOPE_IDENTITY() so the same batch returns the new identity. Example: ID=5,
        /// Name="a'b", Flag=true, Count=3 gives insert into X
        /// ([Name],[Flag],[Count])VALUES('a''b',1,3) ; SELECT SCOPE_IDENTITY().
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sb_value = new StringBuilder();

            string tablename = entity.GetType().Name;
            string sqlt = "insert into " + tablename + " (";
            PropertyInfo[] pis = entity.GetType().GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                string name = pi.Name;
                // The ID column is left out so the database can assign it.
                if (name.ToUpper() == "ID")
                {
                    continue;
                }
                object obj = pi.GetValue(entity, null);

                // Column names are bracketed, so names that clash with SQL keywords still work.
                sb.Append("[" + name + "],");

                // Booleans are converted to 1 or 0 before the null and quoting checks; a
                // non-nullable bool is never null, so ToString is always available here.
                if (pi.PropertyType.Name == "Boolean")
                {
                    if (obj.ToString().ToUpper() == "TRUE")
                    {
                        obj = 1;
                    }
                    else
                    {
                        obj = 0;
                    }
                }
                // A null property value becomes the literal NULL, so the column list and the value
                // list stay aligned one to one.
                if (obj == null)
                {
                    sb_value.Append("NULL,");
                }
                else if (AppendSpr(pi.PropertyType))
                {
                    // Quoted values double their single quotes in the same way as SafeSql.
                    sb_value.Append("'" + obj.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    // Unquoted numbers are written with their default ToString.
                    sb_value.Append(obj + ",");
                }
            }

            string str_sb = sb.ToString();
            // Drops the trailing comma. An entity whose only property is ID leaves an empty
            // string, and Substring(0, -1) then throws ArgumentOutOfRangeException.
            str_sb = str_sb.Substring(0, str_sb.Length - 1);
            sqlt += str_sb;
            sqlt += ")VALUES(";

            str_sb = sb_value.ToString();
            str_sb = str_sb.Substring(0, str_sb.Length - 1);
            sqlt += str_sb + ")";

            return sqlt + " ; SELECT SCOPE_IDENTITY()";
        }
        /// <summary>
        /// Returns the value of the first property named ID in any letter case, converted to long.
        /// It returns -2 when no such property exists and 0 when the property holds null, because
        /// Convert.ToInt64 of null is 0.
        /// </summary>
        internal static long FindItemId<T>(T item)
        {
            long id = -2;

            PropertyInfo[] pis = item.GetType().GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                string name = pi.Name;
                if (name.ToUpper() != "ID")
                {
                    continue;
                }
                object obj = pi.GetValue(item, null);
                id = Convert.ToInt64(obj);
                break;
            }
            return id;
        }
        /// <summary>
        /// Builds an update for typeof(T), the compile-time type, unlike Append, which uses the
        /// runtime type. Properties holding null are skipped, so this statement can set columns to
        /// values but never to NULL. Example: ID=7, Name="x", Flag=false gives update T set  [Name]
        /// = 'x',[Flag] = 0 where ID = 7.
        /// </summary>
        internal string UpdateBase<T>(T entity)
        {
            Type type = typeof(T);

            string sql = "update " + type.Name + " set ";
            string sqlKey = " ";
            string sqlId = "";

            foreach (PropertyInfo pi in type.GetProperties())
            {
                if (pi.Name.ToUpper() == "ID")
                {
                    // The ID property is not part of the set list; its value is written unquoted
                    // into the where clause.
                    sqlId = " where ID = " + pi.GetValue(entity, null);
                    continue;
                }
                object val = new object();

                val = pi.GetValue(entity, null);
                if (val == null)
                {
                    continue;
                }
                if (pi.PropertyType.Name == "Boolean")
                {
                    // Booleans become 1 or 0, which the check below leaves unquoted.
                    if (Convert.ToBoolean(val))
                    {
                        val = 1;
                    }
                    else
                    {
                        val = 0;
                    }
                }
                if (AppendSpr(pi.PropertyType))
                {
                    sqlKey += "[" + pi.Name + "] = '" + val.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    sqlKey += "[" + pi.Name + "] = " + val + "";
                }

                sqlKey += ",";
            }
            // Removes the trailing comma added after the last assignment.
            sqlKey = sqlKey.Remove(sqlKey.Length - 1, 1);

            sql += sqlKey + sqlId;
            return sql;

        }
        /// <summary>
        /// Returns whatever the engine's Append gives for the insert batch, whose last statement
        /// selects SCOPE_IDENTITY().
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Append<T>(item);
            long ls = _engine.Append(sql);
            return ls;
        }
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase<T>(item);
            // The number of affected rows decides the result: the entity's ID when at least one
            // row changed, otherwise -1. An entity with no ID property yields -2 even when rows
            // changed.
            int affect = _engine.Update(sql);
            long itemid = FindItemId<T>(item);
            if (affect > 0)
            {

                return itemid;
            }
            return -1;
        }
        internal static string FindTableName<T>(T item)
        {
            string tableName = item.GetType().Name;
            return tableName;
        }
        /// <summary>
        /// Deletes by the entity's ID from the table named after its runtime type; T-SQL accepts
        /// delete without FROM. Returns the ID when rows were removed, else -1.
        /// </summary>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long itemid = FindItemId<T>(item);
            string tableName = FindTableName<T>(item);
            long isdel = _engine.Delete("delete " + tableName + " where ID = " + itemid);
            if (isdel > 0)
            {
                return itemid;
            }
            return -1;
        }
        #endregion
        #region 创建工具类数据库操作对象引擎
        /// <summary>
        /// The engine is created once for each instance when it is constructed, and every query,
        /// insert, update and delete in this class runs through it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        #endregion

        #region 根据推广Id查推广表(没用)
        /// <summary>
        /// 根据推广Id查推广表
        /// </summary>
        [Obsolete("方法错误")]
        public com.ixvavia.model.tg_Spread_Admin GetSpreadUserAdmin(int Id)
        {
            // Goes through the cached GetDatas, so the result may come from a list cached for the
            // same Id within the last 30 minutes.
            IList<com.ixvavia.model.tg_Spread_Admin> list = GetDatas<com.ixvavia.model.tg_Spread_Admin>("select * from tg_Spread_Admin where SpreadID= " + Id);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region 根据用户名查推广表
        /// <summary>
        /// 根据用户名查推广表
        /// </summary>
        /// <param name="userName"></param>
        public com.ixvavia.model.tg_Spread_Admin GetSpreadUserByusername(string userName)
        {
            // The account is escaped before it is embedded. The subquery is compared with =, so
            // SQL Server raises an error if more than one tg_users row has that account.
            userName = SafeSql(userName);
            IList<com.ixvavia.model.tg_Spread_Admin> list = GetDatas<com.ixvavia.model.tg_Spread_Admin>("select * from tg_Spread_Admin where UserID=(select id  from tg_users where account='" + userName + "')");
            // Only the first matching row is returned; null when there is none.
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region 根据用户Id查推广表
        /// <summary>
        /// 根据Id查推广表
        /// </summary>
        /// <param name="uId"></param>
        public com.ixvavia.model.tg_Spread_Admin GetSpreadUserByUid(int uId)
        {
            // The integer id is embedded directly; the result is cached like the other GetDatas
            // calls.
            IList<com.ixvavia.model.tg_Spread_Admin> list = GetDatas<com.ixvavia.model.tg_Spread_Admin>("select * from tg_Spread_Admin where UserID= " + uId);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region 获取游戏账号信息
        /// <summary>
        /// Pages tg_Spread_Admin rows with the given SpreadID, newest ID first, and returns the
        /// total count through count.
        /// </summary>
        public IList<com.ixvavia.model.tg_Spread_Admin> GetSpread_Admin(int id, int pageSize, int pageIndex, out int count)
        {
            IList<com.ixvavia.model.tg_Spread_Admin> list = GetDatas<com.ixvavia.model.tg_Spread_Admin>("tg_Spread_Admin", pageSize, pageIndex, " where SpreadID= " + id, out count);
            return list;
        }
        #endregion
        #region 管理中心二级搜索_管理员
        /// <summary>
        /// Fills three clause strings with the same filters. zhuanti drives the paged list and its
        /// count. where drives jinris, the count limited to records whose date_ZC falls on today or
        /// later. jinri is kept as bare " and ..." fragments for the per-IP subqueries. Both
        /// queries run over a derived table that joins tg_SpreadUser so that UserName can be
        /// filtered.
        /// </summary>
        public IList<com.ixvavia.model.tg_Spread_Admin> er_Seach(string id, string username, string account, string quchong, DateTime? addstart, DateTime? addend, string gameid, string serverid, string ip, int pagesize, int index, out int count, out int jinris)
        {
            id = SafeSql(id);
            username = SafeSql(username);
            account = SafeSql(account);
            ip = SafeSql(ip);
            string where = " 1=1 ";
            string zhuanti = " 1=1 ";
            string jinri = "";
            // Limits to SpreadIDs that tg_SpreadUser lists under the given yiji_id.
            if (!string.IsNullOrEmpty(id))
            {
                jinri += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "')";
                zhuanti += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "')";
                where += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "')";
            }
            // The username condition also requires yiji_id to equal id, which is the empty string
            // when no id was given, so only spread users whose yiji_id is the empty string can
            // match in that case.
            if (!string.IsNullOrEmpty(username))
            {
                jinri += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'" + " and UserName like '%" + username + "%')";
                zhuanti += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'" + " and UserName like '%" + username + "%')";
                where += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'" + " and UserName like '%" + username + "%')";
            }
            if (!string.IsNullOrEmpty(ip))
            {
                jinri += " and IP='" + ip + "'";
                zhuanti += " and IP='" + ip + "'";
                where += " and IP='" + ip + "'";
            }
            if (!string.IsNullOrEmpty(account))
            {
                jinri += " and Account like '%" + account + "%'";
                zhuanti += " and Account like '%" + account + "%'";
                where += " and Account like '%" + account + "%'";
            }
            // DATEDIFF(DAY, start, date_ZC) >= 0 keeps records whose date_ZC is on or after the
            // start's calendar day, whatever the time of day. The DateTime is embedded as text in
            // the current culture's format.
            if (addstart != null)
            {
                jinri += " and DATEDIFF(DAY,'" + addstart.Value + "',date_ZC)>=0  ";
                zhuanti += " and DATEDIFF(DAY,'" + addstart.Value + "',date_ZC)>=0  ";
                where += " and DATEDIFF(DAY,'" + addstart.Value + "',date_ZC)>=0  ";
            }
            // A DATEDIFF of zero or below keeps records up to the end of the end date's day, so
            // the end day is included.
            if (addend != null)
            {
                jinri += " and DATEDIFF(DAY,'" + addend.Value + "',date_ZC)<=0  ";
                zhuanti += " and DATEDIFF(DAY,'" + addend.Value + "',date_ZC)<=0  ";
                where += " and DATEDIFF(DAY,'" + addend.Value + "',date_ZC)<=0  ";
            }
            where += " and date_ZC >= '" + System.DateTime.Now.ToShortDateString() + "' ";

            // An empty value or "-1" means no game filter; any other value must parse as an
            // integer, or int.Parse throws FormatException.
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {
                jinri += " and GameID=" + int.Parse(gameid);
                zhuanti += " and GameID=" + int.Parse(gameid);
                where += " and GameID=" + int.Parse(gameid);
            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {
                jinri += " and ServerID=" + int.Parse(serverid);
                zhuanti += " and ServerID=" + int.Parse(serverid);
                where += " and ServerID=" + int.Parse(serverid);
            }
            // When quchong is "on", only the highest id for each IP is kept. str_id applies to the
            // list, and str_dd adds the today-or-later condition for the count.
            if (quchong == "on")
            {
                string str_id = "select MAX(tg_Spread_Admin.id) as id from tg_Spread_Admin left join tg_SpreadUser on tg_Spread_Admin.SpreadID=tg_SpreadUser.Spread_ID   where   1=1 " + jinri + " group by ip";
                string str_dd = "select MAX(tg_Spread_Admin.id) as id from tg_Spread_Admin left join tg_SpreadUser on tg_Spread_Admin.SpreadID=tg_SpreadUser.Spread_ID   where   1=1 " + jinri + " and  DATEDIFF(DAY,'" + System.DateTime.Now.ToShortDateString() + "',date_ZC)>=0 group by ip";
                zhuanti += " and id in(" + str_id + ")";
                where += " and id in(" + str_dd + ")";
            }
            else
            {
                where += " and  DATEDIFF(DAY,'" + System.DateTime.Now.ToShortDateString() + "',date_ZC)>=0";
            }
            // jinri is the uncached counting method, so this count is taken fresh on every call,
            // while the list below may come from the 30-minute cache.
            jinris = this.jinri("( select tg_Spread_Admin.id,tg_Spread_Admin.SpreadID,tg_Spread_Admin.UserID,tg_SpreadUser.UserName,tg_Spread_Admin.Account,tg_Spread_Admin.IP,tg_Spread_Admin.GameID,tg_Spread_Admin.GameName,tg_Spread_Admin.ServerID,tg_Spread_Admin.ServerName,tg_Spread_Admin.date_ZC from tg_Spread_Admin left join tg_SpreadUser on tg_Spread_Admin.SpreadID=tg_SpreadUser.Spread_ID ) a", " where  " + where);
            // The derived table is aliased a; paging orders it by its id column descending.
            IList<com.ixvavia.model.tg_Spread_Admin> list = GetDatas<com.ixvavia.model.tg_Spread_Admin>("( select tg_Spread_Admin.id,tg_Spread_Admin.SpreadID,tg_Spread_Admin.UserID,tg_SpreadUser.UserName,tg_Spread_Admin.Account,tg_Spread_Admin.IP,tg_Spread_Admin.GameID,tg_Spread_Admin.GameName,tg_Spread_Admin.ServerID,tg_Spread_Admin.ServerName,tg_Spread_Admin.date_ZC from tg_Spread_Admin left join tg_SpreadUser on tg_Spread_Admin.SpreadID=tg_SpreadUser.Spread_ID ) a", pagesize, index, " where  " + zhuanti, out count);
            return list;
        }
        #endregion
        #region 管理中心按照转化代理搜索
        /// <summary>
        /// Same three-clause layout as er_Seach, but the id filter also admits the id itself
        /// through union select. The result therefore covers the agent's own records and those of
        /// spread users under it. The username filter here does not involve id.
        /// </summary>
        public IList<com.ixvavia.model.tg_Spread_Admin> Seach_zc(string id, string lianjie, string ip, string quchong, string username, string account, DateTime? addstart, DateTime? addend, string gameid, string serverid, int pagesize, int index, out int count, out int jinris)
        {
            id = SafeSql(id);
            lianjie = SafeSql(lianjie);
            ip = SafeSql(ip);
            username = SafeSql(username);
            account = SafeSql(account);
            string where = " 1=1 ";
            string zhuanti = " 1=1 ";
            string jinri = "";
            if (!string.IsNullOrEmpty(id))
            {
                where += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "')";
                zhuanti += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "')";
                jinri += " and SpreadID in (select Spread_ID from tg_SpreadUser where yiji_id='" + id + "'  union select '" + id + "')";
            }
            if (!string.IsNullOrEmpty(username))
            {
                where += " and SpreadID in (select Spread_ID from tg_SpreadUser where UserName like '%" + username + "%')";
                zhuanti += " and SpreadID in (select Spread_ID from tg_SpreadUser where UserName like '%" + username + "%')";
                jinri += " and SpreadID in (select Spread_ID from tg_SpreadUser where UserName like '%" + username + "%')";
            }
            if (!string.IsNullOrEmpty(ip))
            {
                where += " and IP ='" + ip + "'";
                zhuanti += " and IP ='" + ip + "'";
                jinri += " and IP ='" + ip + "'";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where += " and Account like '%" + account + "%'";
                zhuanti += " and Account like '%" + account + "%'";
                jinri += " and Account like '%" + account + "%'";
            }
            // lianjie selects users whose xy_user_fields.sui equals the sui of the tg_youxilian
            // row with that dizhi. The inner subquery is compared with =, so it must return at
            // most one row.
            if (!string.IsNullOrEmpty(lianjie))
            {
                where += " and UserID in ( select tg_Spread_Admin.UserID from xy_user_fields left join tg_Spread_Admin on xy_user_fields.UserId=tg_Spread_Admin.UserID where sui= (select sui from tg_youxilian where dizhi='" + lianjie + "') )";
                zhuanti += " and UserID in ( select tg_Spread_Admin.UserID from xy_user_fields left join tg_Spread_Admin on xy_user_fields.UserId=tg_Spread_Admin.UserID where sui= (select sui from tg_youxilian where dizhi='" + lianjie + "') )";
                jinri += " and UserID in ( select tg_Spread_Admin.UserID from xy_user_fields left join tg_Spread_Admin on xy_user_fields.UserId=tg_Spread_Admin.UserID where sui= (select sui from tg_youxilian where dizhi='" + lianjie + "') )";
            }
            if (addstart != null)
            {
                where += " and  DATEDIFF(DAY,'" + addstart.Value + "',date_ZC)>=0 ";
                zhuanti += " and  DATEDIFF(DAY,'" + addstart.Value + "',date_ZC)>=0 ";
                jinri += " and  DATEDIFF(DAY,'" + addstart.Value + "',date_ZC)>=0 ";
            }
            if (addend != null)
            {
                where += " and  DATEDIFF(DAY,'" + addend.Value + "',date_ZC)<=0 ";
                zhuanti += " and  DATEDIFF(DAY,'" + addend.Value + "',date_ZC)<=0 ";
                jinri += " and  DATEDIFF(DAY,'" + addend.Value + "',date_ZC)<=0 ";
            }

            // Game and server ids follow the same rule as in er_Seach: empty or "-1" skips the
            // filter, and any other value must be an integer.
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {
                where += " and GameID=" + int.Parse(gameid);
                zhuanti += " and GameID=" + int.Parse(gameid);
                jinri += " and GameID=" + int.Parse(gameid);
            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {
                where += " and ServerID=" + int.Parse(serverid);
                zhuanti += " and ServerID=" + int.Parse(serverid);
                jinri += " and ServerID=" + int.Parse(serverid);
            }
            // The per-IP rule matches er_Seach; without it, only the count gains the
            // today-or-later condition.
            if (quchong == "on")
            {
                string str_id = "select MAX(tg_Spread_Admin.id) as id from tg_Spread_Admin left join tg_SpreadUser on tg_Spread_Admin.SpreadID=tg_SpreadUser.Spread_ID   where   1=1 " + jinri + " group by ip";
                string str_dd = "select MAX(tg_Spread_Admin.id) as id from tg_Spread_Admin left join tg_SpreadUser on tg_Spread_Admin.SpreadID=tg_SpreadUser.Spread_ID   where   1=1 " + jinri + " and  DATEDIFF(DAY,'" + System.DateTime.Now.ToShortDateString() + "',date_ZC)>=0 group by ip";
                zhuanti += " and id in(" + str_id + ")";
                where += " and id in(" + str_dd + ")";
            }
            else
            {
                where += " and  DATEDIFF(DAY,'" + System.DateTime.Now.ToShortDateString() + "',date_ZC)>=0";
            }
            // The derived table is aliased tg_Spread_Admin, so the outer query and its filters can
            // use that name for the joined rows.
            jinris = this.jinri("(select tg_Spread_Admin.id,tg_Spread_Admin.SpreadID,tg_Spread_Admin.UserID,tg_SpreadUser.UserName as UserName,tg_Spread_Admin.Account,tg_Spread_Admin.IP,tg_Spread_Admin.GameID,tg_Spread_Admin.GameName,tg_Spread_Admin.ServerID,tg_Spread_Admin.ServerName,tg_Spread_Admin.date_ZC from tg_Spread_Admin left join tg_SpreadUser on tg_Spread_Admin.SpreadID=tg_SpreadUser.Spread_ID)tg_Spread_Admin", " where  " + where);
            IList<com.ixvavia.model.tg_Spread_Admin> list = GetDatas<com.ixvavia.model.tg_Spread_Admin>("(select tg_Spread_Admin.id,tg_Spread_Admin.SpreadID,tg_Spread_Admin.UserID,tg_SpreadUser.UserName as UserName,tg_Spread_Admin.Account,tg_Spread_Admin.IP,tg_Spread_Admin.GameID,tg_Spread_Admin.GameName,tg_Spread_Admin.ServerID,tg_Spread_Admin.ServerName,tg_Spread_Admin.date_ZC from tg_Spread_Admin left join tg_SpreadUser on tg_Spread_Admin.SpreadID=tg_SpreadUser.Spread_ID)tg_Spread_Admin", pagesize, index, " where  " + zhuanti, out count);
            return list;
        }
        #endregion
        #region 人
        /// <summary>
        /// Pages the tg_Spread_Admin rows of users whose xy_user_fields.sui equals sui. Because of
        /// the left join, a user with no tg_Spread_Admin row still yields a row whose columns are
        /// all null, and value-type properties then get their defaults.
        /// </summary>
        public IList<com.ixvavia.model.tg_Spread_Admin> SeachRen(string sui, int pagesize, int index, out int count)
        {
            sui = SafeSql(sui);
            string zhuanti = " 1=1 ";
            IList<com.ixvavia.model.tg_Spread_Admin> list = GetDatas<com.ixvavia.model.tg_Spread_Admin>("( select tg_Spread_Admin.* from xy_user_fields left join tg_Spread_Admin on xy_user_fields.UserId=tg_Spread_Admin.UserID where sui= '" + sui + "') as  tg_Spread_Admin", pagesize, index, " where  " + zhuanti, out count);
            return list;
        }

        #endregion
        #region  按照内充查询
        /// <summary>
        /// Pages xy_order rows joined with game, server and user names, limited to orders whose
        /// PayType contains the fixed text in the query. The results come back as a DataSet with
        /// the row count in count, and both are cached for 30 minutes through GetDataSet.
        /// </summary>
        public DataSet Seach_Neichong(string dingdan, string username, string account, DateTime? addstart, DateTime? addend, string meony_start, string meony_end, string gameid, string serverid, int pagesize, int index, out int count)
        {
            dingdan = SafeSql(dingdan);
            username = SafeSql(username);
            account = SafeSql(account);
            meony_start = SafeSql(meony_start);
            meony_end = SafeSql(meony_end);
            string where = " where 1=1 ";
            if (!string.IsNullOrEmpty(dingdan))
            {
                where += " and OrderId='" + dingdan + "'";
            }
            // The username argument is compared for equality with PayType.
            if (!string.IsNullOrEmpty(username))
            {
                where += " and PayType ='" + username + "'";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where += " and Account like '%" + account + "%' ";
            }
            // The date bounds compare CreateTime directly with the DateTime text, so the time of
            // day counts here, unlike the DATEDIFF day filters used elsewhere.
            if (addstart != null)
            {
                where += " and xy_order.CreateTime >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                where += " and xy_order.CreateTime <= '" + addend.Value + "' ";
            }
            // Money bounds are embedded as quoted text, and the database converts them for the
            // comparison with PayMoney.
            if (!string.IsNullOrEmpty(meony_start))
            {
                where += " and PayMoney >='" + meony_start + "'";
            }
            if (!string.IsNullOrEmpty(meony_end))
            {
                where += " and PayMoney <='" + meony_end + "'";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {
                where += " and xy_order.GameID=" + int.Parse(gameid);
            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {
                where += " and xy_order.ServerID=" + int.Parse(serverid);
            }

            // Paging uses the same window as GetDatas but has no guard for index: with pagesize 20
            // and index 0 the condition is row > -20, so the first page is returned. The wozhi
            // column is PayMoney as decimal(18,2).
            string strsql = "select top " + pagesize + " a.* from(select ROW_NUMBER() OVER (order by xy_order.ID desc) as row,xy_order.*,xy_games.Name as you,cynelios.Name as fu,xy_users.Account,CONVERT(decimal(18,2),xy_order.PayMoney) as wozhi from xy_order left join xy_games on xy_order.gameid=xy_games.ID left join cynelios on cynelios.ID=xy_order.serverid left join xy_users on xy_users.ID=xy_order.UserId " + where + " and xy_order.PayType like '%内充%')a where a.row >( " + pagesize + " * (" + index + "-1))";

            // The count joins only xy_users, which the Account filter needs; every other filter
            // refers to xy_order columns.
            string totalCountSql = "select count(*) from xy_order left join xy_users on xy_users.ID=xy_order.UserId" + where + " and xy_order.PayType like '%内充%'";
            DataSet ds = GetDataSet(strsql);
            // The count goes through GetDataSet, so it is cached too; a value that cannot be
            // converted throws here.
            count = Convert.ToInt32(this.GetDataSet(totalCountSql).Tables[0].Rows[0][0].ToString());
            return ds;
        }
        #endregion
        #region 管理员

        /// <summary>
        /// Base condition: records whose SpreadID is id, or whose SpreadID is a UserID that
        /// tg_Recharge_Bl lists with ji equal to id. Username and account are exact matches here.
        /// Date bounds compare date_ZC directly, including the time of day.
        /// </summary>
        public IList<com.ixvavia.model.tg_Spread_Admin> Seach_admin(string username, string account, int id, DateTime? addstart, DateTime? addend, string gameid, string serverid, string ip, int pagesize, int index, out int count)
        {
            username = SafeSql(username);
            account = SafeSql(account);
            ip = SafeSql(ip);

            string where = " (SpreadID= " + id + " or SpreadID in (select UserID from tg_Recharge_Bl where ji='" + id + "'))";
            if (!string.IsNullOrEmpty(username))
            {
                where += " and username='" + username + "'";
            }
            if (!string.IsNullOrEmpty(account))
            {
                where += " and Account = '" + account + "' ";
            }
            if (addstart != null)
            {
                where += " and date_ZC >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                where += " and date_ZC <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {
                where += " and GameID=" + int.Parse(gameid);
            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {
                where += " and ServerID=" + int.Parse(serverid);
            }
            if (!string.IsNullOrEmpty(ip))
            {
                where += " and ip='" + ip + "'";
            }
            // The result goes through the cached paged GetDatas over tg_Spread_Admin.
            IList<com.ixvavia.model.tg_Spread_Admin> list = GetDatas<com.ixvavia.model.tg_Spread_Admin>("tg_Spread_Admin", pagesize, index, " where  " + where, out count);
            return list;
        }

        #endregion
        #region 员工工资记录
        /// <summary>
        /// Pages tg_gongzi rows joined with the user's account, newest id first. The page query's
        /// cache entry is deleted before it runs, but the count query keeps its 30-minute cache
        /// entry.
        /// </summary>
        public DataSet getgongzi(string id, DateTime? addstart, DateTime? addend, int shu, int ye, out int count)
        {
            id = SafeSql(id);
            string where = "1=1";
            if (!string.IsNullOrEmpty(id))
            {
                where += " and userid='" + id + "' ";
            }
            if (addstart != null)
            {
                where += " and DATEDIFF(DAY,'" + addstart.Value + "',riqi)>=0";
            }
            if (addend != null)
            {
                where += " and DATEDIFF(DAY,'" + addend.Value + "',riqi)<=0";
            }
            // The count is taken before ye is adjusted and uses the same where text as the page.
            count = Convert.ToInt32(this.GetDataSet("select count(*) from tg_gongzi where " + where).Tables[0].Rows[0][0].ToString());
            // Only zero is changed to 1; negative page numbers pass through unchanged.
            if (ye == 0)
                ye = 1;
            // Paging skips the first shu*(ye-1) ids by descending id using NOT IN, then takes shu
            // rows. Example: shu 10, ye 3 skips the top 20 ids and returns the next 10.
            string strsql = "select top " + shu + " tg_gongzi.*,xy_users.Account  from tg_gongzi  left join xy_users on xy_users.ID=tg_gongzi.userid  where " + where + " and tg_gongzi.id not in ( select top (" + shu + "*( " + ye + "-1)) id from  tg_gongzi where " + where + " order by id desc) order by id desc";
            // Removing the entry first means the GetDataSet call below always queries and then
            // stores a fresh result.
            XY.Cache.Delete(XY.MD5(strsql));
            DataSet ds = this.GetDataSet(strsql);
            return ds;
        }
        #endregion

        #region 工资列表
        /// <summary>
        /// Pages tg_Recharge_Bl rows with ji=1, joined by userid with gongzi. State codes 0, 1 and
        /// 2 are mapped to text labels by a CASE expression, and any other code gives null.
        /// </summary>
        public DataSet getliebiao(string account, DateTime? addstart, DateTime? addend, int shu, int ye, out int count)
        {
            account = SafeSql(account);
            string where = "1=1";
            if (!string.IsNullOrEmpty(account))
            {
                where += " and Account like '%" + account + "%' ";
            }
            if (addstart != null)
            {
                where += " and DATEDIFF(DAY,'" + addstart.Value + "',datetime)>=0";
            }
            if (addend != null)
            {
                where += " and DATEDIFF(DAY,'" + addend.Value + "',datetime)<=0";
            }
            // The count applies the filter directly to tg_Recharge_Bl, so Account and datetime
            // must be columns of that table. The count is cached while the page is refreshed.
            count = Convert.ToInt32(this.GetDataSet("select count(*) from tg_Recharge_Bl where " + where + " and ji=1").Tables[0].Rows[0][0].ToString());
            if (ye == 0)
                ye = 1;
            // fcbl is converted to decimal(18,0), so it is rounded to a whole number in the
            // result. The NOT IN subquery repeats the derived table without that conversion, but
            // it only uses id.
            string strsql = "select top " + shu + " *  from (select tg_Recharge_Bl.id,tg_Recharge_Bl.userid,tg_Recharge_Bl.Account,gongzi.dixin,CONVERT(decimal(18,0),tg_Recharge_Bl.fcbl) as fcbl,gongzi.moshi,gongzi.name,(case [State] when '0' then '正常' when '1' then '暂停'  when '2' then '删除'end)state,datetime,ji from tg_Recharge_Bl left join gongzi on gongzi.userid=tg_Recharge_Bl.userid ) bb where " + where + " and ji=1 and id not in ( select top (" + shu + "*( " + ye + "-1)) id from  (select tg_Recharge_Bl.id,tg_Recharge_Bl.userid,tg_Recharge_Bl.Account,gongzi.dixin,tg_Recharge_Bl.fcbl,gongzi.moshi,gongzi.name,(case [State] when '0' then '正常' when '1' then '暂停'  when '2' then '删除'end)state,datetime,ji from tg_Recharge_Bl left join gongzi on gongzi.userid=tg_Recharge_Bl.userid ) bb where " + where + " and ji=1 order by id desc) order by id desc";
            XY.Cache.Delete(XY.MD5(strsql));
            DataSet ds = this.GetDataSet(strsql);
            return ds;
        }
        #endregion
        #region 坐席数据统计
        /// <summary>
        /// Pages tg_Recharge_Bl rows with ji=1, then runs one further query per row to add five
        /// computed columns. A page of n rows therefore costs n+1 round trips, plus the count.
        /// </summary>
        public DataSet getdataSource(string account, DateTime? addstart, DateTime? addend, int shu, int ye, out int count)
        {
            account = SafeSql(account);
            string where = "1=1";
            if (!string.IsNullOrEmpty(account))
            {
                where += " and Account like '%" + account + "%' ";
            }
            if (addstart != null)
            {
                where += " and DATEDIFF(DAY,'" + addstart.Value + "',datetime)>=0";
            }
            if (addend != null)
            {
                where += " and DATEDIFF(DAY,'" + addend.Value + "',datetime)<=0";
            }
            count = Convert.ToInt32(this.GetDataSet("select count(*) from tg_Recharge_Bl where " + where + " and ji=1").Tables[0].Rows[0][0].ToString());
            if (ye == 0)
                ye = 1;
            string strsql = "select top " + shu + " *  from tg_Recharge_Bl where " + where + " and ji=1 and id not in ( select top (" + shu + "*( " + ye + "-1)) id from  tg_Recharge_Bl where " + where + " and ji=1 order by id desc) order by id desc";
            XY.Cache.Delete(XY.MD5(strsql));
            DataSet ds = this.GetDataSet(strsql);
            // Columns added with only a name are string columns, so the computed figures are
            // stored as text.
            ds.Tables[0].Columns.Add("Count");
            ds.Tables[0].Columns.Add("SumMoney");
            ds.Tables[0].Columns.Add("SumTC");
            ds.Tables[0].Columns.Add("T_Money");
            ds.Tables[0].Columns.Add("W_Money");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // For the row's userid, the query returns four values. Count is the number of
                // tg_Spread_Admin records under that id or under users whose ji is that id.
                // sumMoney is the PayMoney total over the latest tg_Recharge row for each dingdan,
                // limited to Spread_IDs under that yiji_id or the id itself. SumTC is the total of
                // PayMoney*SPro/100 over the same rows. T_Money is the total ApplyMoney of
                // approved (IsSH=1) tg_SpreadUserDeil rows. isnull turns empty totals into 0.
                string strsql1 = @"select(select COUNT (*)from dbo.tg_Spread_Admin where SpreadID='" + ds.Tables[0].Rows[i]["userid"] + "' or SpreadID in (select UserID from tg_Recharge_Bl where ji='" + ds.Tables[0].Rows[i]["userid"] + "'))Count,isnull((select  sum(CONVERT(decimal(12,2), aa.PayMoney)) as R_Money from ( select tg_Recharge.dingdan, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.Spread_ID  from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where 1=1  and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + ds.Tables[0].Rows[i]["userid"] + "'  union select '" + ds.Tables[0].Rows[i]["userid"] + "')),0)sumMoney,isnull((select  CONVERT(decimal(12,2),sum( aa.PayMoney*aa.SPro/100)) as D_Money from ( select tg_Recharge.dingdan, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.Spread_ID  from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where 1=1  and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='" + ds.Tables[0].Rows[i]["userid"] + "'  union select '" + ds.Tables[0].Rows[i]["userid"] + "')),0)SumTC,isnull((select SUM(ApplyMoney) from dbo.tg_SpreadUserDeil where IsSH=1 and UserID='" + ds.Tables[0].Rows[i]["userid"] + "'),0)T_Money";
                // The per-row query's cache entry is removed so each row's figures are recomputed
                // on every call.
                XY.Cache.Delete(XY.MD5(strsql1));
                DataSet ds1 = this.GetDataSet(strsql1);
                ds.Tables[0].Rows[i]["Count"] = ds1.Tables[0].Rows[0]["Count"].ToString();
                ds.Tables[0].Rows[i]["SumMoney"] = ds1.Tables[0].Rows[0]["sumMoney"].ToString();
                ds.Tables[0].Rows[i]["SumTC"] = ds1.Tables[0].Rows[0]["SumTC"].ToString();
                ds.Tables[0].Rows[i]["T_Money"] = ds1.Tables[0].Rows[0]["T_Money"].ToString();
                // W_Money is SumTC minus T_Money formatted with two decimals; for example, 150.5
                // and 100 give "50.50".
                ds.Tables[0].Rows[i]["W_Money"] = (Convert.ToDouble(ds1.Tables[0].Rows[0]["SumTC"].ToString()) - Convert.ToDouble(ds1.Tables[0].Rows[0]["T_Money"].ToString())).ToString("0.00");
            }
            return ds;
        }
        #endregion

        #region 游戏搜索角色比例数据统计
        /// <summary>
        /// Returns one row of paid-order counts (OnPay=1) for each day of a month. Each column is a
        /// scalar subquery named with the Chinese numeral for its day. COUNT(UserId) counts orders,
        /// not distinct users. The result is cached for 30 minutes, so recent payments can take
        /// that long to appear.
        /// </summary>
        public DataSet bili(int gid, int uid, int year, int month, string names)
        {
            names = SafeSql(names);
            string gameid = "";
            // A game id of -1 or 0 means no game filter.
            if (gid != -1 && gid != 0)
            {
                gameid = " and gameid='" + gid + "'";
            }
            string serverid = "";
            // uid is compared with serverid; -1 or 0 means no server filter.
            if (uid != -1 && uid != 0)
            {
                serverid = " and serverid='" + uid + "'";
            }
            // The date text is year-month with no zero padding, and each subquery appends -day
            // before Convert(date, ...) parses it. datediff(day, ...)=0 then matches payments made
            // on that calendar day.
            string time = year + "-" + month;
            string name = "";
            if (names != "" && names != null)
            {
                name = " and xy_users.Account='" + names + "'";
            }
            // February gets 28 day columns. In leap years a 29th column and constant zero columns
            // for days 30 and 31 are added; otherwise only the 28 columns are returned.
            if (month == 2)
            {
                string strsql = "select ( select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-1'))=0 " + gameid + serverid + ") 一,( select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-2'))=0 " + gameid + serverid + ") 二,( select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-3'))=0 " + gameid + serverid + ") 三,( select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-4'))=0 " + gameid + serverid + ") 四,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-5'))=0 " + gameid + serverid + " ) 五,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-6'))=0 " + gameid + serverid + " ) 六,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-7'))=0 " + gameid + serverid + " ) 七,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-8'))=0 " + gameid + serverid + " ) 八,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-9'))=0 " + gameid + serverid + ") 九,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-10'))=0 " + gameid + serverid + ") 十,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-11'))=0 " + gameid + serverid + " ) 十一,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-12'))=0 " + gameid + serverid + " ) 十二,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-13'))=0 " + gameid + serverid + " ) 十三,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-14'))=0 " + gameid + serverid + " ) 十四,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-15'))=0 " + gameid + serverid + " ) 十五,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-16'))=0 " + gameid + serverid + " ) 十六,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-17'))=0 " + gameid + serverid + " ) 十七,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-18'))=0 " + gameid + serverid + " ) 十八,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-19'))=0 " + gameid + serverid + " ) 十九,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-20'))=0 " + gameid + serverid + " ) 二十,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-21'))=0 " + gameid + serverid + ") 二十一,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-22'))=0 " + gameid + serverid + " ) 二十二,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-23'))=0 " + gameid + serverid + " ) 二十三,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-24'))=0 " + gameid + serverid + ") 二十四,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-25'))=0 " + gameid + serverid + " ) 二十五,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-26'))=0 " + gameid + serverid + " ) 二十六,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-27'))=0 " + gameid + serverid + ") 二十七,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-28'))=0 " + gameid + serverid + " ) 二十八";
                // Gregorian leap rule: divisible by 4 and not by 100, or divisible by 400. A year
                // divisible by 100 but not by 400 therefore gets only 28 columns.
                if (Convert.ToInt32(year) % 4 == 0 && Convert.ToInt32(year) % 100 != 0 || Convert.ToInt32(year) % 400 == 0)
                {
                    strsql += ",(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-29'))=0 " + gameid + serverid + "  ) 二十九,(0) 三十,(0) 三十一";
                }
                DataSet ds = GetDataSet(strsql);
                return ds;
            }
            else
            {
                // Other months start with 30 columns. A month outside 1 to 12 also reaches this
                // branch, and the date text then fails to convert in SQL Server.
                string strsql = "select ( select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-1'))=0 " + gameid + serverid + ") 一,( select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-2'))=0 " + gameid + serverid + ") 二,( select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-3'))=0 " + gameid + serverid + ") 三,( select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-4'))=0 " + gameid + serverid + ") 四,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-5'))=0 " + gameid + serverid + " ) 五,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-6'))=0 " + gameid + serverid + " ) 六,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-7'))=0 " + gameid + serverid + " ) 七,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-8'))=0 " + gameid + serverid + " ) 八,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-9'))=0 " + gameid + serverid + ") 九,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-10'))=0 " + gameid + serverid + ") 十,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-11'))=0 " + gameid + serverid + " ) 十一,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-12'))=0 " + gameid + serverid + " ) 十二,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-13'))=0 " + gameid + serverid + " ) 十三,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-14'))=0 " + gameid + serverid + " ) 十四,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-15'))=0 " + gameid + serverid + " ) 十五,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-16'))=0 " + gameid + serverid + " ) 十六,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-17'))=0 " + gameid + serverid + " ) 十七,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-18'))=0 " + gameid + serverid + " ) 十八,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-19'))=0 " + gameid + serverid + " ) 十九,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-20'))=0 " + gameid + serverid + " ) 二十,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-21'))=0 " + gameid + serverid + ") 二十一,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-22'))=0 " + gameid + serverid + " ) 二十二,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-23'))=0 " + gameid + serverid + " ) 二十三,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-24'))=0 " + gameid + serverid + ") 二十四,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-25'))=0 " + gameid + serverid + " ) 二十五,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-26'))=0 " + gameid + serverid + " ) 二十六,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-27'))=0 " + gameid + serverid + ") 二十七,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-28'))=0 " + gameid + serverid + " ) 二十八,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-29'))=0 " + gameid + serverid + ") 二十九,(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-30'))=0 " + gameid + serverid + " ) 三十";
                // Months with 31 days gain the 31st column; April, June, September and November
                // keep 30.
                switch (month)
                {
                    case 1:
                    case 3:
                    case 5:
                    case 7:
                    case 8:
                    case 10:
                    case 12:
                        strsql += ",(select COUNT( xy_order.UserId ) from xy_order left join xy_users on xy_users.ID=xy_order.UserId where xy_order.OnPay=1 " + name + " and datediff(day,PayTime,Convert(date,'" + time + "-31'))=0 " + gameid + serverid + "  ) 三十一";
                        break;
                }
                DataSet ds = GetDataSet(strsql);
                return ds;
            }
        }
        #endregion
    }
}
