/*
 * Reads, inserts, updates and deletes order, station-order, order-log and user rows through one
 * IDataBase engine per instance, building every statement as SQL text. Entity statements are
 * produced by reflection: Append and UpdateBase turn an entity's public properties into columns of
 * a table named after its type, and DataTableToList maps result columns back onto properties of
 * the same name. GetDatas, GetDataSet and GetObject key XY.Cache by XY.MD5 of the exact SQL text
 * and query the engine only when XY.Cache.Get returns null for that key. The report methods
 * assemble WHERE fragments from optional filters, run a paged query plus a count or sum query, and
 * return DataSets. String filter values pass through SqlEscape, SqlInList or SqlNumber before they
 * are concatenated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using System.Reflection;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    /// <summary>
    /// Entry point for order data access; every public method builds SQL and runs it through
    /// _engine, usually by way of the cached readers in the Find region.
    /// </summary>
    public class OrderServer
    {
        /// <summary>
        /// Created by EngineFactory when the instance is constructed, so each OrderServer has its
        /// own engine. Every query, insert, update and delete in this class goes through it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        #region Find

        /// <summary>
        /// The cache key is XY.MD5 of the SQL text, so two statements that differ only in spacing
        /// or letter case get separate entries. On a miss the query runs, its rows are mapped by
        /// DataTableToList, and the list is stored with a 30-minute TimeSpan before it is returned.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            string MD5Str = XY.MD5(sql);
            object obj = XY.Cache.Get(MD5Str);
            if (obj == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(table);
                XY.Cache.Add(MD5Str, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                // DataTableToList always creates a List<T>, so entries written by this method cast
                // back. An object of another type stored under the same key would make this cast
                // throw InvalidCastException.
                return (List<T>)obj;
            }


        }


        /// <summary>
        /// 列出多条记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">数据表</param>
        /// <param name="pageSize">每页显示记录数</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="whereAndOrderby">查询条件</param>
        /// <param name="count">输出记录行数</param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {

            // A zero or negative page index becomes 1, so the row offset computed below is never
            // negative.
            if (pageIndex <= 0) pageIndex = 1;

            // Rows are numbered by ID descending, and the TOP and offset pick one page. For
            // example, pageSize 10 and pageIndex 3 keep rows whose number is greater than
            // 10*(3-1)=20, which gives rows 21 to 30. whereAndOrderby goes inside the derived
            // table and also after the count query's FROM, so it has to be valid in both places,
            // for example a WHERE clause or an empty string.
            string str_sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            //代表是哪个AppCache分类
            string MD5Str = XY.MD5(str_sql);

            //代表是哪个AppCache分类
            string countMD5Str = MD5Str + "_count";

            object obj = XY.Cache.Get(MD5Str);
            if (obj == null)
            {
                // The count uses the same filter without paging, so count is the number of
                // matching rows across all pages.
                string sqlcount = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable table = _engine.Query(str_sql);
                DataTable tableCount = _engine.Query(sqlcount);
                // If the count result has no row or a value that cannot be converted, count falls
                // back to 0 and the page is still returned.
                try
                {
                    count = Convert.ToInt32(tableCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }

                IList<T> list = DataTableToList<T>(table);
                XY.Cache.Add(MD5Str, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countMD5Str, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                // On a hit the count comes from the companion key. Convert.ToInt32 of a null
                // object returns 0, so a missing count entry reports 0 while the cached page is
                // still returned.
                object objCount = XY.Cache.Get(countMD5Str);
                count = Convert.ToInt32(objCount);
                return (IList<T>)obj;
            }


        }

        /// <summary>
        /// Creates one T per row through Assembly.CreateInstance with the type's full name, then
        /// fills each public property from the column with the same name. A property with no
        /// matching column makes dr[name] throw. Non-Boolean values are assigned as they are, with
        /// no conversion, so the column's CLR type has to fit the property type.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();// T 集合
            foreach (DataRow dr in table.Rows)
            {
                //将DataRow强制转换成T类的实体对象se
                //在进一步处理一般需要判断是否是空值得情况
                object obj = assembly.CreateInstance(type.FullName);
                T t = (T)obj;                        //T实例
                // t.GetType() is T here, because the instance was created from T's full name.
                PropertyInfo[] pifs = t.GetType().GetProperties();   //属性集合
                foreach (var pif in pifs)
                {
                    string name = pif.Name;
                    if (pif.PropertyType.Name == "Boolean")
                    {
                        // Only "0" or "FALSE" in any case gives false. Every other value gives
                        // true, including DBNull, whose ToString() is empty, and the text "1".
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            pif.SetValue(t, false, null);
                        }
                        else
                        {
                            pif.SetValue(t, true, null);
                        }
                    }
                    else
                    {
                        // DBNull is turned into a plain null before it is assigned, because a
                        // DBNull object cannot be assigned to a typed property.
                        if (dr.IsNull(name))
                        {
                            pif.SetValue(t, null, null);
                        }
                        else
                        {
                            pif.SetValue(t, dr[name], null);
                        }
                    }

                }
                list.Add(t);
            }
            return list;


        }

        /// <summary>
        /// Uses the same caching as GetDatas but stores the whole DataSet, so every table the SQL
        /// returns is kept under one key.
        /// </summary>
        public virtual DataSet GetDataSet(string sql)
        {
            string MD5Str = XY.MD5(sql);
            object obj = XY.Cache.Get(MD5Str);
            if (obj == null)
            {
                // The result is stored before it is returned, so the next call with identical SQL
                // reads the cached DataSet.
                DataSet ds = _engine.QueryDataSet(sql);
                XY.Cache.Add(MD5Str, ds, new TimeSpan(0, 30, 0));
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
                    return (DataSet)obj;

                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion

        #region Add 添加

        #region 特殊添加表方法

        /// <summary>
        /// 特殊类型是否需要' '号
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool AppendSpr(Type type)
        {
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
                default: return true;
            }
        }

        /// <summary>
        /// Builds an INSERT for the table named after the entity's runtime type and skips the
        /// property named ID in any letter case. For example, a type Foo with ID, Name = "O'K" and
        /// Count = 3 gives: insert into Foo ([Name],[Count])VALUES('O''K',3) ; SELECT
        /// SCOPE_IDENTITY(). Column order follows GetProperties.
        /// </summary>
        internal string Append<T>(T entity)
        {
            System.Text.StringBuilder propertyStringBuilder = new StringBuilder();
            System.Text.StringBuilder valuesStringBuilder = new StringBuilder();

            string TableName = entity.GetType().Name;
            string sqlstr = "insert into " + TableName + " (";
            PropertyInfo[] pros = entity.GetType().GetProperties();
            foreach (var pro in pros)
            {
                string name = pro.Name;
                if (name.ToUpper() == "ID")
                {
                    continue;
                }
                // The value is read before the Boolean check because that branch replaces val with
                // 1 or 0.
                object val = pro.GetValue(entity, null);

                propertyStringBuilder.Append("[" + name + "],");

                // Only a non-nullable bool has the type name Boolean, so val is never null inside
                // this branch.
                if (pro.PropertyType.Name == "Boolean")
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
                // Null values become the SQL keyword NULL whatever the property type is, so the
                // quoting choice below is only made for non-null values.
                if (val == null)
                {
                    valuesStringBuilder.Append("NULL,");
                }
                else if (AppendSpr(pro.PropertyType))
                {
                    // Doubling single quotes keeps the text inside its SQL string literal.
                    valuesStringBuilder.Append("'" + val.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    valuesStringBuilder.Append("" + val + ",");
                }

            }
            string strsql = propertyStringBuilder.ToString();
            // Drops the trailing comma. If the entity has no property other than ID, the builder
            // is empty and Substring throws ArgumentOutOfRangeException.
            strsql = strsql.Substring(0, strsql.Length - 1);
            sqlstr += strsql;
            sqlstr += ")VALUES(";
            string strsql1 = valuesStringBuilder.ToString();
            strsql1 = strsql1.Substring(0, strsql1.Length - 1);
            sqlstr += strsql1 + ")";
            // SCOPE_IDENTITY() is appended to the same batch so the identity value created by this
            // insert can come back from _engine.Append.
            sqlstr += " ; SELECT SCOPE_IDENTITY()";

            return sqlstr;
        }




        /// <summary>
        /// 得到数据项内Id值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static long FindItemId<T>(T item)
        {
            // -2 remains when the type has no property named ID. An ID property whose value is
            // null converts to 0.
            long id = -2;
            PropertyInfo[] pros = item.GetType().GetProperties();
            foreach (var pro in pros)
            {
                string name = pro.Name;
                if (name.ToUpper() != "ID")
                {
                    continue;
                }
                object val = pro.GetValue(item, null);
                id = Convert.ToInt64(val);
                break;
            }
            return id;
        }

        /// <summary>
        /// Unlike Append, this uses the compile-time typeof(T) for the table name and property
        /// list. Null properties are skipped, so this statement cannot set a column to NULL. For
        /// example, ID 7, Name "A", Note null and Active true give: update Foo set  [Name] =
        /// 'A',[Active] = 1 where ID = 7.
        /// </summary>
        internal string UpdateBase<T>(T entity)
        {
            Type type = typeof(T);
            string tableName = type.Name;
            string sqlstr = "update " + tableName + " set ";
            string fileds = " ";
            string where = "";
            PropertyInfo[] pros = type.GetProperties();
            foreach (var pro in pros)
            {
                string name = pro.Name;
                if (name.ToUpper() == "ID")
                {
                    where = " where ID = " + pro.GetValue(entity, null);
                    continue;
                }
                object val = new object();
                val = pro.GetValue(entity, null);
                if (val == null)
                {
                    continue;
                }
                if (pro.PropertyType.Name == "Boolean")
                {
                    // Boolean values are written as 1 or 0, matching Append.
                    if (Convert.ToBoolean(val))
                        val = 1;
                    else
                        val = 0;
                }
                if (AppendSpr(pro.PropertyType))
                {
                    fileds += "[" + name + "] = '" + val.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    fileds += "[" + name + "] = " + val;
                }
                fileds += ",";
            }
            // Removes the trailing comma. If every non-ID value was null, this removes the leading
            // space and no assignment is left.
            fileds = fileds.Remove(fileds.Length - 1, 1);
            sqlstr = sqlstr + fileds + where;
            return sqlstr;
        }




        /// <summary>
        /// 添加
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // Returns whatever the engine's Append returns for the insert plus SCOPE_IDENTITY
            // batch.
            string sql = Append<T>(item);
            return _engine.Append(sql);
        }

        /// <summary>
        /// 数据更新（按主键Id更新数据）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns>返回行Id</returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // The id is read from the entity after the update, so the return value is the entity's
            // own ID when at least one row changed and -1 otherwise.
            string sql = UpdateBase<T>(item);
            int row = _engine.Update(sql);
            long id = FindItemId<T>(item);
            if (row > 0)
                return id;
            else
                return -1;


        }

        #endregion

        #endregion

        #region Del 删除

        /// <summary>
        /// 按主键查找Id然后删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            // The id comes from the entity's ID property (-2 if there is none), and the table is
            // the entity's runtime type name, matching Append rather than UpdateBase.
            long id = FindItemId<T>(item);
            string tableName = FindTableName<T>(item);

            long row = _engine.Delete("delete " + tableName + " where ID = " + id);
            if (row > 0)
                return id;
            else
                return -1;
        }

        /// <summary>
        /// 查找得到表名
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static string FindTableName<T>(T item)
        {
            // Returns the runtime type name, not the name of T, so a derived instance targets the
            // derived type's table.
            string tableName = item.GetType().Name;
            return tableName;
        }

        #endregion

        #region Base

        /// <summary>
        /// Returns the first column of the first row. An empty result returns null and is not
        /// cached, so it is queried again on every call. A database NULL in that cell is cached and
        /// returned as DBNull rather than null.
        /// </summary>
        public virtual object GetObject(string sql)
        {
            string MD5Str = XY.MD5(sql);
            object obj = XY.Cache.Get(MD5Str);
            if (obj == null)
            {
                DataTable table = _engine.Query(sql);
                if (table.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    XY.Cache.Add(MD5Str, table.Rows[0][0], new TimeSpan(0, 30, 0));
                    try
                    {
                        return table.Rows[0][0];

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

        #endregion

        #region Sql 语句值处理

        /// <summary>
        /// 字符串值中的单引号转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(string value)
        {
            // Null passes through unchanged, and string concatenation turns it into empty text.
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 数字值检查，非数字时不匹配任何记录
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlNumber(string value)
        {
            // Null or empty input is returned unchanged. Otherwise the trimmed text must parse as
            // a long: "  42 " gives "42", while "4a" gives "NULL", so a condition such as
            // UserID=NULL matches no row in SQL.
            if (string.IsNullOrEmpty(value))
                return value;
            long number;
            if (long.TryParse(value.Trim(), out number))
                return number.ToString();
            return "NULL";
        }

        /// <summary>
        /// in() 列表中每一项加引号并转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlInList(string value)
        {
            // Splits on commas, trims spaces and surrounding quotes from each item, escapes any
            // inner quote and requotes it. For example, "3, '5',x'y" becomes '3','5','x''y'. Null
            // or empty input is returned unchanged.
            if (string.IsNullOrEmpty(value))
                return value;
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }

        #endregion


        public void OrderLog(xy_orderlog log)
        {
            // Inserts the log row through the generic Add; its return value is discarded.
            Add(log);
        }


        public long AppendOrder(xy_order order)
        {
            // Looks up the OrderId through GetObject, so a value that was found stays cached and
            // keeps being reported as a duplicate for later calls with the same id.
            object objOrder = this.GetObject("select [OrderId] from xy_order where [OrderId]='" + SqlEscape(order.OrderId) + "'");
            if (objOrder != null)
            {
                if (!string.IsNullOrEmpty(objOrder.ToString()))
                {
                    // -999 signals that an order with this OrderId already exists, and nothing is
                    // inserted.
                    return -999;
                }
            }

            return Add(order);
        }

        public long AppendStaOrder(xy_stationOrder order)
        {
            // Same duplicate check as AppendOrder, but against xy_stationOrder.
            object objOrder = this.GetObject("select [OrderId] from xy_stationOrder where [OrderId]='" + SqlEscape(order.OrderId) + "'");
            if (objOrder != null)
            {
                if (!string.IsNullOrEmpty(objOrder.ToString()))
                {
                    return -999;
                }
            }
            return Add(order);
        }

        /// <summary>
        /// 获取订单日志
        /// </summary>
        /// <returns></returns>
        public IList<xy_orderlog> GetOrderLog(int pageindex, int pagesize, out int count, int id)
        {
            // Note the argument order: pagesize comes before pageindex in GetDatas. The int id
            // goes directly into the WHERE clause, and the page and the count are cached through
            // GetDatas.
            return GetDatas<xy_orderlog>("xy_orderlog ", pagesize, pageindex, "where OrderId=" + id, out count);
        }

        /// <summary>
        /// 取得订单
        /// </summary>
        /// <param name="Id">订单id</param>
        /// <returns></returns>
        public xy_order GetOrder(int Id)
        {
            // Returns the first row, or null when none matches. The list comes through GetDatas,
            // so the same Id within the cache period is not queried again.
            IList<xy_order> list = GetDatas<xy_order>("select * from xy_order where ID=" + Id);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }


        public xy_users GetUser(int Id)
        {
            // Same pattern as GetOrder(int), against xy_users.
            IList<xy_users> list = GetDatas<xy_users>("select * from xy_users where ID=" + Id);
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }
        /// <summary>
        /// 取得订单
        /// </summary>
        /// <param name="orderId">订单id</param>
        /// <returns></returns>
        public xy_order GetOrder(string orderId)
        {
            // The order number is a quoted and escaped string literal, unlike the numeric ID
            // lookup above.
            IList<xy_order> list = GetDatas<xy_order>("select * from xy_order where [OrderId]='" + SqlEscape(orderId) + "'");
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }

        public xy_stationOrder GetStationOrder(string oid)
        {
            // Looks up by the station order's OrderId string; the result is cached through
            // GetDatas like the other lookups.
            IList<xy_stationOrder> list = GetDatas<xy_stationOrder>("select * from xy_stationOrder where [OrderId]='" + SqlEscape(oid) + "'");
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }

        public xy_stationOrder GetStationOrderById(string oid)
        {
            // The id is compared as a quoted string literal, so SQL Server converts it to the
            // column's type.
            IList<xy_stationOrder> list = GetDatas<xy_stationOrder>("select * from xy_stationOrder where [id]='" + SqlEscape(oid) + "'");
            if (list.Count > 0)
                return list[0];
            else
                return null;
        }


        /// <summary>
        /// 取得订单
        /// </summary>
        /// <returns></returns>
        public DataSet GetOrder(string postUser, string whr_city_ids, string whr_vip_ids, string OrderId, string PayUser, string DateType, DateTime? start, DateTime? end, string Staus, string PayFs, string IPType, string ip,
           decimal paymoney_start, decimal paymoney_end,string compgame,string compserver,  int pageindex, int pagesize, out int count, out string summoney)
        {
            // sql2 holds the filters without a table alias for the inner ROW_NUMBER query on
            // xy_order. sqls holds the same filters with the o. alias for the joined count and sum
            // query. Every filter below is added to both, so the page and the totals stay
            // consistent.
            string sql2 = "  ";
            string sqls = "";
            if (OrderId != "" && OrderId != null)
            {
                sql2 += " and OrderId='" + SqlEscape(OrderId) + "'";
                sqls += " and o.OrderId='" + SqlEscape(OrderId) + "'";
            }
            //proxy
            if (whr_city_ids != string.Empty)
            {
                // These ID lists are compared only with string.Empty. When both city and VIP lists
                // are given, both IN conditions apply, so a user has to be in both lists.
                sql2 += " and UserId in (" + SqlInList(whr_city_ids) + ")";
                sqls += " and o.UserId in (" + SqlInList(whr_city_ids) + ")";
            }

            if (whr_vip_ids != string.Empty)
            {
                sql2 += " and UserId in (" + SqlInList(whr_vip_ids) + ")";
                sqls += " and o.UserId in (" + SqlInList(whr_vip_ids) + ")";
            }

            if (PayUser != "" && PayUser != null)
            {
                // The account name is resolved to a user ID first. An account with no user adds a
                // condition on userid -9999 instead of dropping the filter.
                xy_users nu = new Account().GetUserByAccount(PayUser);
                if (nu != null)
                {
                    sql2 += " and userid='" + nu.ID + "'";
                    sqls += " and o.userid='" + nu.ID + "'";
                }
                else
                {
                    sql2 += " and userid=-9999";
                    sqls += " and o.userid=-9999";
                }
            }

            if (!string.IsNullOrEmpty(postUser))
            {
                sql2 += " and postuser='" + SqlEscape(postUser) + "'";
                sqls += " and o.postuser='" + SqlEscape(postUser) + "'";
            }

            // DateType "1" filters CreateTime by whole calendar days, because DATEDIFF(DAY) counts
            // day boundaries and so both end days are inclusive. DateType "2" below compares
            // PayTime against the exact timestamps. The DateTime values are written with their
            // default ToString format.
            if (DateType == "1" && DateType != null)
            {
                if (start != null)
                {
                    sql2 += " and  DATEDIFF(DAY,'" + start.Value + "',CreateTime)>=0";
                    sqls += "  and  DATEDIFF(DAY,'" + start.Value + "',o.CreateTime)>=0";
                }
                if (end != null)
                {
                    sql2 += " and  DATEDIFF(DAY,'" + end.Value + "',CreateTime)<=0";
                    sqls += "  and  DATEDIFF(DAY,'" + end.Value + "',o.CreateTime)<=0";
                }
            }
            else if (DateType == "2" && DateType != null)
            {
                if (start != null)
                {
                    sql2 += " and PayTime >= '" + start.Value + "' ";
                    sqls += " and o.PayTime >= '" + start.Value + "' ";
                }
                if (end != null)
                {
                    sql2 += " and PayTime <= '" + end.Value + "' ";
                    sqls += " and o.PayTime <= '" + end.Value + "' ";
                }
            }

            // The literal 全部 (all), like null, turns off the status filter.
            if (Staus != "全部" && Staus != null)
            {
                sql2 += " and Staus ='" + SqlEscape(Staus) + "' ";
                sqls += " and o.Staus ='" + SqlEscape(Staus) + "' ";
            }

            if (PayFs != "全部" && PayFs != null && PayFs != "")
            {
                sql2 += " and PayType in(" + SqlInList(PayFs) + ")";
                sqls += " and o.PayType in(" + SqlInList(PayFs) + ")";
            }
            if (IPType == "1" && ip != null && ip != "")
            {
                sql2 += " and CreateIp='" + SqlEscape(ip) + "'";
                sqls += " and o.CreateIp='" + SqlEscape(ip) + "'";
            }
            // The money range applies only when paymoney_end is non-zero, and then both bounds are
            // used. For example, start 50 with end 0 adds no money filter at all.
            if (paymoney_end != 0)
            {
                sql2 += " and PayMoney>=" + paymoney_start + " and PayMoney<=" + paymoney_end;
                sqls += " and o.PayMoney>=" + paymoney_start + " and o.PayMoney<=" + paymoney_end;
            }
            if (compgame != "" && compgame != null && compgame != "-1")
            {
                sql2 += " and gameid='" + SqlEscape(compgame) + "'";
                sqls += " and o.gameid='" + SqlEscape(compgame) + "'";
            }
            if (compserver != "" && compserver != null && compserver != "-1")
            {
                sql2 += " and serverid='" + SqlEscape(compserver) + "'";
                sqls += " and o.serverid='" + SqlEscape(compserver) + "'";
            }
            // Filters are applied inside the ROW_NUMBER derived table before paging. The TOP page
            // is then inner-joined to games, cynelios and users, so an order without a match in
            // any of them is left out of the page, and the page can hold fewer than pagesize rows.
            string sql = "select o.ID,o.UserId,o.OrderId,o.PayMoney,o.PayGameMoney,o.CreateTime,o.PayTime,o.CreateIp,o.PayIp,o.PayResults,o.OnPay,o.Staus,o.PayType,o.GameResults,o.gameid,o.serverid,(ga.Name)gamename,(s.name)ServerName,u.Account from ( select top " + pagesize + " x.* from  (select ROW_NUMBER() over (order by id desc)row,* from  dbo.xy_order where 1=1 " + sql2 + ") x where 1=1 and x.row>(" + pagesize + "*(" + pageindex + "-1)) ) o inner join dbo.xy_games ga on o.gameid=ga.ID inner join dbo.cynelios s on s.ID=o.serverid  inner join dbo.xy_users u on o.UserId=u.ID ";
            // Clears the key that GetDataSet will look up, so this report does not return a result
            // cached earlier under the same SQL. GetDataSet then stores the new result.
            XY.Cache.Delete(XY.MD5(sql));
            DataSet dataset = GetDataSet(sql);
            // Counts and sums over the same joins and filters as the page query, without paging.
            string sql1 = " select COUNT(*),SUM(PayMoney),sum(PayGameMoney) from  dbo.xy_order o inner join dbo.xy_games ga on o.gameid=ga.ID inner join dbo.cynelios s on s.ID=o.serverid  inner join dbo.xy_users u on o.UserId=u.ID   where 1=1    " + sqls + "";
            XY.Cache.Delete(XY.MD5(sql1));
            DataSet sumSet = GetDataSet(sql1);
            try
            {
                if (sumSet != null && sumSet.Tables[0].Rows.Count > 0)
                {
                    // With no matching rows, the SUM columns are NULL, Convert.ToDecimal of DBNull
                    // throws, and the catch below reports zero totals. The money text joins both
                    // sums formatted with no decimals.
                    count = int.Parse(sumSet.Tables[0].Rows[0][0].ToString());
                    summoney = Convert.ToDecimal(sumSet.Tables[0].Rows[0][1]).ToString("f0") + "元,游戏共:" +Convert.ToDecimal(sumSet.Tables[0].Rows[0][2]).ToString("f0")+ "元";
                }
                else
                {
                    count = 0;
                    summoney = "0元,游戏共:0元";
                }
            }
            catch (Exception)
            {
                count = 0;
                summoney = "0元,游戏共:0元";
            }
            return dataset;
        }


        /// <summary>
        /// 游戏币订单管理
        /// </summary>
        /// <param name="compgame"></param>
        /// <param name="compserver"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="IsPay"></param>
        /// <param name="paymoney_start"></param>
        /// <param name="paymoney_end"></param>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public DataSet GetGameOrders(string OrderId, string PayUser, string compgame, string compserver, DateTime? start, DateTime? end, string IsPay,
            decimal paymoney_start, decimal paymoney_end, int pageindex, int pagesize, out int count)
        {
            // Paging numbers all xy_order rows by id descending, and the sqlszf filters are
            // appended after the row-number condition, so they narrow rows that have already been
            // numbered.
            string sql = "select top " + pagesize + "o.ID,o.UserId,o.OrderId,o.PayMoney,o.CreateTime,o.PayTime,o.CreateIp,o.PayIp,o.PayResults, " +
           "o.OnPay,o.Staus,o.PayType,o.GameResults,o.gameid,o.serverid,(ga.Name)gamename,(s.name)ServerName from  " +
           "(select ROW_NUMBER() over (order by id desc)row,* from  dbo.xy_order) o inner join dbo.xy_games ga on o.gameid=ga.ID " +
           "inner join dbo.cynelios s on s.ID=o.serverid where 1=1 and o.row>(" + pagesize + "*(" + pageindex + "-1)) ";
            string sqlszf = " ";
            if (OrderId != "" && OrderId != null)
            {
                sqlszf += " and o.OrderId='" + SqlEscape(OrderId) + "'";
            }
            if (PayUser != "" && PayUser != null)
            {
                // Unlike the other reports, an unknown account adds no user condition here, so the
                // PayUser filter has no effect.
                xy_users nu = new Account().GetUserByAccount(PayUser);
                if (nu != null)
                {
                    sqlszf += " and o.userid='" + nu.ID + "'";
                }
            }
            if (compgame != "" && compgame != null && compgame != "-1")
            {
                sqlszf += " and o.gameid='" + SqlEscape(compgame) + "'";
            }
            if (compserver != "" && compserver != null && compserver != "-1")
            {
                sqlszf += " and o.serverid='" + SqlEscape(compserver) + "'";
            }
            if (start != null)
            {
                sqlszf += " and o.PayTime >= '" + start.Value + "' ";
            }
            if (end != null)
            {
                sqlszf += " and o.PayTime <= '" + end.Value + "' ";
            }
            // IsPay "1" keeps paid orders and "2" unpaid ones; any other value adds no OnPay
            // condition.
            if (IsPay == "1" && IsPay != null)
            {
                sqlszf += " and o.OnPay ='true' ";
            }
            else if (IsPay == "2" && IsPay != null)
            {
                sqlszf += " and o.OnPay ='false'";
            }
            if (paymoney_end != 0)
            {
                sqlszf += " and o.PayMoney>=" + paymoney_start + " and o.PayMoney<=" + paymoney_end;
            }
            DataSet ds = GetDataSet(sql + sqlszf);
            // The total counts xy_gameorder rows joined to their xy_order row, with the same
            // o.-prefixed filters, by loading every matching row and taking Rows.Count.
            DataSet sum = GetDataSet(" select * from xy_gameorder g inner join dbo.xy_order o on  g.OrderId=o.ID where 1=1 " + sqlszf + "");
            count = sum.Tables[0].Rows.Count;
            return ds;
        }



        /// <summary>
        /// 取得平台币充值订单
        /// </summary>
        /// <returns></returns>
        public DataSet GetStationOrders(string vip_ids, string city_ids, string OrderId, string PayUser, string DateType, DateTime? start, DateTime? end, string PayFs, string IPType, string ip,
              decimal paymoney_start, decimal paymoney_end, string PayResults, int pageindex, int pagesize, out int count, out decimal summoney)
        {
            // One filter string serves both the paged query and the totals query, since neither
            // uses a table alias for the filtered columns.
            string sql2 = " ";
            if (OrderId != "" && OrderId != null)
            {
                sql2 += " and OrderId='" + SqlEscape(OrderId) + "'";
            }
            if (PayUser != "" && PayUser != null)
            {
                xy_users nu = new Account().GetUserByAccount(PayUser);
                if (nu != null)
                {
                    sql2 += " and userid = '" + nu.ID + "'";
                }
                else
                {
                    sql2 += " and userid=-9999";
                }
            }

            //proxy

            if (vip_ids != string.Empty)
            {
                sql2 += " and UserId in (" + SqlInList(vip_ids) + ")";
            }

            if (city_ids != string.Empty)
            {
                sql2 += " and UserId in (" + SqlInList(city_ids) + ")";
            }

            // DateType "1" filters the creation date column and "2" filters PayDate, both by whole
            // calendar days.
            if (DateType == "1" && DateType != null)
            {
                if (start != null)
                {
                    sql2 += " and DATEDIFF(DAY,'" + start.Value + "',date)>=0";
                }
                if (end != null)
                {
                    sql2 += " and DATEDIFF(DAY,'" + end.Value + "',date)<=0";
                }
            }
            else if (DateType == "2" && DateType != null)
            {
                if (start != null)
                {
                    sql2 += " and DATEDIFF(DAY,'" + start.Value + "',PayDate)>=0";
                }
                if (end != null)
                {
                    sql2 += " and DATEDIFF(DAY,'" + end.Value + "',PayDate)<=0";
                }
            }

            // As with the status filter above, 全部 or null turns off the PayResults filter.
            if (PayResults != "全部" && PayResults != null)
            {
                sql2 += " and PayResults ='" + SqlEscape(PayResults) + "' ";
            }
            if (PayFs != "全部" && PayFs != null && PayFs != "")
            {
                sql2 += " and PayType in(" + SqlInList(PayFs) + ")";
            }
            if (paymoney_end != 0)
            {
                sql2 += " and PayMoney>=" + paymoney_start + " and PayMoney<=" + paymoney_end;
            }
            // IPType "1" matches the creation IP and "2" the payment IP. The ip value is used as
            // given, so an empty ip matches empty text.
            if (IPType == "1" && IPType != null)
            {
                sql2 += " and CreateIp='" + SqlEscape(ip) + "'";
            }
            else if (IPType == "2" && IPType != null)
            {
                sql2 += " and PayIp='" + SqlEscape(ip) + "'";
            }
            // Filters are applied inside ROW_NUMBER, and the offset works as in GetDatas: pagesize
            // 20 and pageindex 2 keep rows numbered above 20, and TOP takes the next 20.
            string sql = "select top " + pagesize + "so.ID,so.OrderId,so.PayMoney,so.VMoney,so.Date,so.PayDate,so.UserId,so.OrderState,so.PayResults,so.PayType,so.CreateIp,so.PayIp,u.Account  " +
"from  (select ROW_NUMBER() over (order by id desc)row,* from xy_stationOrder where 1=1 " + sql2 + ") so inner join dbo.xy_users u on so.UserId=u.ID  where 1=1 and so.row>(" + pagesize + "*(" + pageindex + "-1)) ";
            DataSet ds = GetDataSet(sql);
            DataSet dsall = GetDataSet(" select COUNT(*),SUM(PayMoney)PayMoney from dbo.xy_stationOrder so inner join dbo.xy_users u on so.UserId=u.ID where 1=1    " + sql2 + "");
            // Unlike the sum, the count is parsed without a guard.
            count = int.Parse(dsall.Tables[0].Rows[0][0].ToString());
            try
            {
                // SUM is NULL when nothing matches. DBNull.ToString() is empty, the conversion
                // throws, and summoney falls back to 0.
                summoney = Convert.ToDecimal(dsall.Tables[0].Rows[0][1].ToString());
            }
            catch (Exception)
            {
                summoney = 0;
            }

            return ds;
        }

        public DataSet GetPay(string userid, DateTime? addstart, DateTime? addend, string compgame, string compserver, int pageSize, int pageIndex)
        {
            // sql2 is used twice: inside the NOT IN subquery that picks the skipped IDs, and on
            // the outer query, so both see the same filtered set.
            string sql2 = "";
            if (compgame != "" && compgame != "-1")
            {
                sql2 += " and gameid='" + SqlEscape(compgame) + "'";
            }
            if (compserver != "" && compserver != "-1")
            {
                sql2 += " and serverid='" + SqlEscape(compserver) + "'";
            }
            if (userid != "")
            {
                sql2 += " and UserID=" + SqlNumber(userid);
            }

            if (addstart != null)
            {
                sql2 += " and  DATEDIFF(DAY,'" + addstart.Value + "',PayTime)>=0 ";
            }
            if (addend != null)
            {
                sql2 += " and  DATEDIFF(DAY,'" + addend.Value + "',PayTime)<=0 ";
            }
     

            // Paging by exclusion: the subquery takes the first pageSize*(pageIndex-1) filtered
            // IDs in descending order, and the outer TOP returns the next pageSize. For example,
            // 20 and 3 skip 40 IDs. The CASE turns the Staus values into three labels: two
            // completed states share one label, the make-up success label is kept, and everything
            // else gets the not-recharged label.
            string sql = "select top " + pageSize + " ID,OrderId,UserId,PayMoney,PayTime,case Staus when '已发放' then '已完结' when '补单成功' then '补单成功' when '已完结' then '已完结'  else '未充值' end as Staus,gameid,serverid  from xy_order where ID not in " +
  " ( select top (" + pageSize + "*(" + pageIndex + "-1)) ID from xy_order where 1=1 " + sql2 + " order by id desc) " + sql2 + " order by ID desc";

            DataSet ds = GetDataSet(sql);
            return ds;
        }


        /// <summary>
        /// The date filters are built once for the NOT IN subquery, and the outer conditions below
        /// are appended again, so the skipped rows and the returned page use the same filter.
        /// </summary>
        public DataSet GetStationPay(string userid, DateTime? addstart, DateTime? addend, int pageSize, int pageIndex)
        {

            string str = "";
            string end = "";
            if (addstart != null)
            {
                str = " and  DATEDIFF(DAY,'" + addstart.Value + "',Date)>=0 ";
            }
            if (addend != null)
            {
                end = " and  DATEDIFF(DAY,'" + addend.Value + "',Date)<=0 ";
            }
            // Both the subquery and the final query order by Date descending, so the pages follow
            // Date and not ID.
            string sql = "select top " + pageSize + "  ID,OrderId,PayMoney,VMoney,Date,UserId, PayResults  from xy_stationOrder where ID not in" +
" ( select top (" + pageSize + "*(" + pageIndex + "-1)) ID from xy_stationOrder where 1=1" + (userid != "" ? " and UserId=" + SqlNumber(userid) : "") + str + end + " order by Date desc)";

            if (userid != "")
            {
                sql += " and UserID=" + SqlNumber(userid);
            }

            if (addstart != null)
            {
                sql += " and  DATEDIFF(DAY,'" + addstart.Value + "',Date)>=0 ";
            }
            if (addend != null)
            {
                sql += " and  DATEDIFF(DAY,'" + addend.Value + "',Date)<=0 ";
            }
            sql += " order by Date desc";
            DataSet ds = GetDataSet(sql);
            return ds;
        }

        public DataSet GetGamePay(string userid, DateTime? addstart, DateTime? addend, string compgame, string compserver, int pageSize, int pageIndex)
        {
            string sqlw = "";

            if (userid != "")
            {
                sqlw += " and o.UserID=" + SqlNumber(userid);
            }
            if (addstart != null)
            {
                sqlw += " and o.PayTime >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                sqlw += " and o.PayTime <= '" + addend.Value + "' ";
            }
            if (compgame != "" && compgame != "-1" && compgame != null)
            {
                sqlw += " and o.gameid=" + SqlNumber(compgame);
            }
            if (compserver != "" && compserver != "-1" && compserver != null)
            {
                sqlw += " and o.serverid=" + SqlNumber(compserver);
            }
            // Game orders are numbered by PayTime descending after the filters, then joined to
            // games, cynelios and the parent xy_order row. d.OrderId is the parent order's OrderId
            // column, while o.id is the game order's own ID.
            string sql = "select  top " + pageSize + " d.OrderId,o.id,o.PayMoney,o.PayTime,o.userid,o.GameResults, " +
"o.gameid,o.serverid,(g.Name)gamename,(s.Name)servername from " +
 "(select ROW_NUMBER() over (order by PayTime desc)row,* from dbo.xy_gameorder o where 1=1 " + sqlw + " )o inner join dbo.xy_games g on o.gameid=g.ID " +
 "inner join dbo.cynelios s on o.serverid=s.ID inner join dbo.xy_order d on o.OrderId=d.ID where 1=1 and o.row>(" + pageSize + "*(" + pageIndex + "-1))";
            sql += " order by o.PayTime desc";
            DataSet ds = GetDataSet(sql);
            return ds;
        }

     

        public DataSet GetSumPay(string userid, DateTime? addstart, DateTime? addend, string compgame, string compserver)
        {
            // Returns one aggregate row. isnull keeps sumPayMoney at 0 when nothing matches, while
            // counts is 0 and the max columns are NULL.
            string sql = "  select COUNT (*) counts,isnull(SUM(PayMoney),0)sumPayMoney,max(PayTime)PayTime,max(id)id,max(gameid)gameid,max(serverid)serverid from dbo.xy_order  where 1=1  ";

            if (userid != "")
            {
                sql += " and UserID=" + SqlNumber(userid);
            }

            if (addstart != null)
            {
                sql += " and  DATEDIFF(DAY,'" + addstart.Value + "',PayTime)>=0 ";
            }
            if (addend != null)
            {
                sql += " and  DATEDIFF(DAY,'" + addend.Value + "',PayTime)<=0 ";
            }
            // Game and server ids are compared as quoted literals here, while GetSumGamePay passes
            // them through SqlNumber.
            if (compgame != "" && compgame != "-1")
            {
                sql += " and gameid = '" + SqlEscape(compgame) + "' ";
            }
            if (compserver != "" && compserver != "-1")
            {
                sql += " and serverid = '" + SqlEscape(compserver) + "' ";
            }

            sql += " order by PayTime desc";
            DataSet ds = GetDataSet(sql);
            return ds;
        }

        public DataSet GetSumStationPay(string userid, DateTime? addstart, DateTime? addend)
        {
            // SUM is not wrapped in isnull here, so sumPayMoney and VMoney are NULL when no
            // station order matches.
            string sql = "  select COUNT (*) counts,SUM(PayMoney)sumPayMoney,sum(VMoney)VMoney,max(Date) Date from dbo.xy_stationOrder where 1=1  ";

            if (userid != "")
            {
                sql += " and UserID=" + SqlNumber(userid);
            }

            if (addstart != null)
            {
                sql += " and  DATEDIFF(DAY,'" + addstart.Value + "',Date)>=0 ";
            }
            if (addend != null)
            {
                sql += " and  DATEDIFF(DAY,'" + addend.Value + "',Date)<=0 ";
            }
            sql += " order by Date desc";
            DataSet ds = GetDataSet(sql);
            return ds;
        }

        public DataSet GetSumGamePay(string userid, DateTime? addstart, DateTime? addend, string compgame, string compserver)
        {
            // Aggregates game orders with the same filters as GetGamePay, so its totals match the
            // rows that report pages through.
            string sql = "  select COUNT (*) counts,SUM(PayMoney)sumPayMoney,max(PayTime) PayTime from dbo.xy_gameorder where 1=1  ";

            if (userid != "")
            {
                sql += " and UserID=" + SqlNumber(userid);
            }
            if (addstart != null)
            {
                sql += " and PayTime >= '" + addstart.Value + "' ";
            }
            if (addend != null)
            {
                sql += " and PayTime <= '" + addend.Value + "' ";
            }
            if (compgame != "" && compgame != "-1" && compgame != null)
            {
                sql += " and gameid=" + SqlNumber(compgame);
            }
            if (compserver != "" && compserver != "-1" && compserver != null)
            {
                sql += " and serverid=" + SqlNumber(compserver);
            }
            sql += " order by PayTime desc";
            DataSet ds = GetDataSet(sql);
            return ds;
        }

        /// <summary>
        /// 新增渠道商订单
        /// </summary>
        /// <param name="xy_stationOrder"></param>
        /// <returns></returns>
        public long AppendStationOrder(xy_stationOrder xy_stationOrder)
        {
            // Inserts directly, without the OrderId duplicate check that AppendStaOrder runs
            // first.
            return Add(xy_stationOrder);
        }
    }
}
