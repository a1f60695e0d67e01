/*
 * Maps entity objects to SQL text and back, and runs that text through the IDataBase engine held
 * in _engine. Reads go through GetDatas or GetDataSet, which key results by XY.MD5 of the SQL and
 * store them with XY.Cache.Add for 30 minutes. DataTableToList then fills one new T per row by
 * matching public property names to column names. Writes build insert, update and delete text by
 * reflecting over the entity's properties, using a property named ID (any case) as the key and the
 * type's Name as the table. The xy_Recharge queries at the end mostly wrap a subquery that keeps,
 * per dingdan, only the row with the highest id, and pass it to the paged GetDatas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.ixvavia.DB.Interface;
using System.Data;
using System.Collections;
using System.Reflection;
using com.ixvavia.model;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    /// <summary>
    /// Holds one engine instance per object, created by EngineFactory.CreateEngine when the field
    /// initialiser runs. Nothing in this class removes cache entries, so Add, Update and Delete do
    /// not refresh results already read.
    /// </summary>
    public class Recharge
    {
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The key depends only on the SQL text, so two calls with the same text share one
            // entry for up to 30 minutes.
            string cachekey = XY.MD5(sql);
            object item = XY.Cache.Get(cachekey);
            if (item == null)
            {
                // On a miss the query runs, and the mapped list (not the DataTable) is what gets
                // cached.
                DataTable dt = _engine.Query(sql);
                IList<T> datas = this.DataTableToList<T>(dt);
                //插入缓存
                XY.Cache.Add(cachekey, datas, new TimeSpan(0, 30, 0));
                return datas;
            }
            else
            {
                // On a hit the stored object is cast back to List<T>, which matches what
                // DataTableToList creates.
                return (List<T>)item;
            }
        }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Pages are 1-based; zero or a negative index is treated as the first page.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            // ROW_NUMBER always orders by ID desc, and the filter keeps rows after
            // pageSize*(pageIndex-1). Example: pageSize 10, pageIndex 3 gives row > 20, and top 10
            // returns rows 21 to 30. tableName may be a parenthesised subquery with an alias, as
            // the callers below pass.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string cachekey = XY.MD5(sql);
            // The total count is cached beside the page under the same key plus "_count", so both
            // expire together.
            string countkey = cachekey + "_count";
            object item = XY.Cache.Get(cachekey);
            if (item == null)
            {
                // whereAndOrderby is placed after the table name in both this count query and the
                // row-number subquery, so the same text filters both.
                string sql2 = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable dt = _engine.Query(sql);
                DataTable dt2 = _engine.Query(sql2);
                try
                {
                    // A count result with no rows or a value that will not convert leaves count at
                    // 0.
                    count = Convert.ToInt32(dt2.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> datas = this.DataTableToList<T>(dt);
                //插入缓存
                XY.Cache.Add(cachekey, datas, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countkey, count, new TimeSpan(0, 30, 0));
                return datas;
            }
            else
            {
                // If the count entry is missing, Convert.ToInt32 of null yields 0 while the cached
                // page is still returned.
                object countobj = XY.Cache.Get(countkey);
                count = Convert.ToInt32(countobj);
                return (IList<T>)item;
            }
        }
        /// <summary>
        /// datatable转List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Every public property of T must have a column of the same name in the table, because
            // row[propertyName] is read for each one.
            Type type = typeof(T);
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetAssembly(type);
            IList<T> result = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                // CreateInstance by full name needs a public parameterless constructor. It looks
                // only in the assembly that defines T.
                object obj = asm.CreateInstance(type.FullName);
                T model = (T)obj;
                var pros = model.GetType().GetProperties();
                foreach (var item in pros)
                {
                    string propertyName = item.Name;
                    // Booleans are parsed from text: "0" or "false" in any case gives false, and
                    // anything else gives true. A DBNull cell gives empty text and therefore ends
                    // as true.
                    if (item.PropertyType.Name == "Boolean")
                    {
                        if (row[propertyName].ToString().ToUpper() == "0" || row[propertyName].ToString().ToUpper() == "FALSE")
                        {
                            item.SetValue(model, false, null);
                        }
                        else
                        {
                            item.SetValue(model, true, null);

                        }
                    }
                    else
                    {
                        if (row.IsNull(propertyName))
                        {
                            //字段为空时赋null
                            item.SetValue(model, null, null);
                        }
                        else
                        {
                            // The cell value is set as is, so its runtime type must be assignable
                            // to the property type or SetValue throws.
                            item.SetValue(model, row[propertyName], null);
                        }
                    }
                }
                result.Add(model);
            }
            return result;
        }
        /// <summary>
        /// 返回DataSet
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual DataSet GetDataSet(string sql)
        {
            string cachekey = XY.MD5(sql);
            object item = XY.Cache.Get(cachekey);
            if (item == null)
            {
                DataSet ds = _engine.QueryDataSet(sql);
                XY.Cache.Add(cachekey, ds, new TimeSpan(0, 30, 0));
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
                    return (DataSet)item;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 是否要加""引号
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool AppendSpr(Type type)
        {
            // Matches on the CLR short name; Boolean and the listed numeric names are written
            // unquoted and every other type is quoted. Nullable wrappers report the name
            // "Nullable`1", so they fall to the quoted branch.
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
                // Covers String, DateTime, Guid and any other type whose name is not listed.
                default:
                    return true;
            }
        }
        /// <summary>
        /// 转义sql字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote, e.g. O'Neil becomes O''Neil, so the value stays inside
            // one SQL string literal. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 拼接插入sql
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        internal string Append<T>(T entity)
        {
            StringBuilder par1 = new StringBuilder();
            StringBuilder par2 = new StringBuilder();
            // The runtime type name is used as the table name, so the class name must match the
            // table.
            string table = entity.GetType().Name;
            string sql = "insert into " + table + " (";

            var propertyInfos = entity.GetType().GetProperties();
            foreach (var property in propertyInfos)
            {
                //属性名
                var propertyName = property.Name;
                // The ID column is left out so the database supplies it.
                if (propertyName.ToUpper() == "ID")
                    continue;
                //属性值
                var value = property.GetValue(entity, null);
                par1.Append("[" + propertyName + "],");
                // Booleans become 1 or 0. Because AppendSpr returns false for Boolean, they are
                // written without quotes.
                if (property.PropertyType.Name == "Boolean")
                {
                    if (value.ToString().ToUpper() == "TRUE")
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                }
                if (AppendSpr(property.PropertyType))
                {
                    // Quoted values get the same quote doubling as EscapeSql, and null is written
                    // as the keyword NULL.
                    par2.Append(value == null ? "NULL," : "'" + value.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    par2.Append(value + ",");
                }
            }
            string par11 = par1.ToString();
            // Drops the trailing comma. This needs at least one non-ID property, or Substring gets
            // a negative length.
            par11 = par11.Substring(0, par11.Length - 1);
            sql += par11;

            sql += ")VALUES(";

            string par22 = par2.ToString();
            par22 = par22.Substring(0, par22.Length - 1);
            sql = sql + par22 + ")";
            // Example: Name "a", Count 3 and Active true give insert into T
            // ([Name],[Count],[Active])VALUES('a',3,1) ; SELECT SCOPE_IDENTITY().
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }
        /// <summary>
        /// 获取实体的id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static long FindItemId<T>(T item)
        {
            // -2 is returned when the type has no property named ID in any case.
            long itemId = -2;
            var propertyInfos = item.GetType().GetProperties();
            foreach (var property in propertyInfos)
            {
                //属性名
                var propertyName = property.Name;
                // The first property whose name is ID in any case is taken, then the loop stops.
                if (propertyName.ToUpper() != "ID")
                    continue;
                //属性值
                var value = property.GetValue(item, null);
                itemId = Convert.ToInt64(value);
                break;
            }
            return itemId;
        }
        /// <summary>
        /// 生成更新sql
        /// </summary>
        /// <param name="entity"></param>
        internal string UpdateBase<T>(T entity)
        {
            // Uses the compile-time T, unlike Append and FindTableName, which read the runtime
            // type.
            Type type = typeof(T);
            string setting = "update " + type.Name + " set ";
            string conf1 = " ";
            string conf2 = "";
            PropertyInfo[] pros = type.GetProperties();
            foreach (PropertyInfo item in pros)
            {
                //判断pk
                if (item.Name.ToUpper() == "ID")
                {
                    // The where clause is kept apart and appended last, so the ID property may
                    // appear anywhere in property order.
                    conf2 = " where ID = " + item.GetValue(entity, null);
                    continue;
                }
                object value = new object();
                value = item.GetValue(entity, null);
                // Null properties are skipped, so a null value leaves that column unchanged rather
                // than setting it to NULL.
                if (value == null)
                    continue;
                if (item.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(value))
                        value = 1;
                    else
                        value = 0;
                }
                // Example: ID 7, Name "a" and Count 3 give update T set [Name] = 'a',[Count] = 3
                // where ID = 7.
                if (AppendSpr(item.PropertyType))
                {
                    conf1 += "[" + item.Name + "] = '" + value.ToString().Replace("'", "''") + "'";
                }
                else
                {
                    conf1 += "[" + item.Name + "] = " + value;
                }
                conf1 += ",";
            }
            // Removes the final comma. If nothing was added, it removes the leading space instead.
            conf1 = conf1.Remove(conf1.Length - 1, 1);
            string retsql = setting + conf1 + conf2;
            return retsql;
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // The SQL ends with SELECT SCOPE_IDENTITY(), and whatever _engine.Append returns for
            // it is passed back.
            string sql = Append(item);
            long id = _engine.Append(sql);
            return id;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase(item);
            int x = _engine.Update(sql);
            long id = FindItemId(item);
            // Returns the entity's ID when at least one row changed, and -1 otherwise.
            if (x > 0)
            {
                return id;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// 获取table名字
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static string FindTableName<T>(T item)
        {
            string tablename = item.GetType().Name;
            return tablename;
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long id = FindItemId(item);
            string tablename = FindTableName(item);
            // Builds delete T where ID = n from the runtime type name and FindItemId. An entity
            // with no ID property sends -2.
            long x = _engine.Delete("delete " + tablename + " where ID = " + id);
            if (x > 0)
            {
                return id;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Returns null when Id does not exist or is not the highest id for its dingdan, since only
        /// those rows survive the subquery.
        /// </summary>
        public xy_Recharge GetRecharge(int Id)
        {
            IList<xy_Recharge> list = GetDatas<xy_Recharge>("select * from (select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge where ID= " + Id + "");
            if (list.Count > 0)
            {
                return list[0];
            }
            else return null;
        }
        /// <summary>
        /// Text filters that are null or empty, and gameid or serverid of "-1", add no condition.
        /// </summary>
        public IList<xy_Recharge> Seach(string id,string account, DateTime? addstart, DateTime? addend, string gameid, string serverid,int pagesize, int index, out int count)
        {
            // Starting with 1=1 lets each filter be appended with a leading and.
            string wheres = " 1=1 ";
            if (!string.IsNullOrEmpty(id))
            {
                wheres += " and Spread_ID = '" + EscapeSql(id) + "' ";
            }
            if (!string.IsNullOrEmpty(account))
            {
                // account matches as a substring; Spread_ID above must match exactly.
                wheres += " and R_Account like '%" + EscapeSql(account) + "%' ";
            }
            if (addstart.HasValue)
            {
                // The DateTime is written with its default ToString, so the literal's format
                // follows the current culture.
                wheres += " and datetime >= '" + addstart.Value + "' ";
            }
            if (addend.HasValue)
            {
                wheres += " and datetime <= '" + addend.Value + "' ";

            }
            // int.Parse throws FormatException for non-numeric gameid or serverid text.
            if (!string.IsNullOrEmpty(gameid)&&gameid!="-1")
            {
                wheres += " and GameID="+int.Parse(gameid);
            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {
                wheres += " and ServerID=" + int.Parse(serverid);
            }
            // The subquery's alias xy_Recharge lets the outer paging query name columns as if it
            // were the table.
            return GetDatas<xy_Recharge>("(select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge",pagesize, index, " where  " + wheres + "", out count);
        }
        public IList<xy_Recharge> SeachQian(string sui,int pagesize, int index, out int count)
        {
            string wheres = " 1=1 ";
            // The subquery has no alias, so the where text starts with s, which serves as the
            // alias for the paging query.
            return GetDatas<xy_Recharge>("(select xy_Recharge.* from  (select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge left join xy_user_fields on xy_user_fields.UserId=xy_Recharge.Userid where xy_user_fields.sui='" + EscapeSql(sui) + "' )", pagesize, index, " s where  " + wheres + "", out count);
        }

        /// <summary>
        /// Returns two strings: the summed R_Money, and the sum of each xy_Recharge_Bl row's
        /// R_Money total times its fcbl percent.
        /// </summary>
        public string[] GetSeachTC(string account,string userid, DateTime? addstart, DateTime? addend, string gameid, string serverid, int pagesize, int index, out int count)
        {
            string[] arr = new string[2];
            decimal sumks = 0;
            decimal sumzj = 0;
            string wheres = " 1=1 ";
            // userid "0" or empty adds no filter; a null userid passes this test and adds a filter
            // on empty text.
            if (userid != "0" && userid != "")
            {
                wheres += " and userid= '" + EscapeSql(userid) + "'";
            }
           
            if (addstart.HasValue)
            {
                wheres += " and datetime >= '" + addstart.Value + "' ";
            }
            if (addend.HasValue)
            {
                wheres += " and datetime <= '" + addend.Value + "' ";

            }
            if (!string.IsNullOrEmpty(account))
            {
                wheres += " and R_Account = '" + EscapeSql(account) + "' ";
            }
            // count is set here and then overwritten by each inner query, so after the loop it
            // holds the last inner query's count, or this one when fl is empty.
            IList<xy_Recharge_Bl> fl=  GetDatas<xy_Recharge_Bl>("xy_Recharge_Bl", pagesize, index, " where  " + wheres + "", out count);
            for (int i = 0; i < fl.Count; i++)
            {
                string wheres2 = "1=1 ";
                // Each xy_Recharge_Bl row's UserID is matched against Spread_ID. gameid and
                // serverid apply only here, and userid only to the outer query.
                wheres2 += " and Spread_ID= '" + fl[i].UserID + "'";
                if (addstart.HasValue)
                {
                    wheres2 += " and datetime >= '" + addstart.Value + "' ";
                }
                if (addend.HasValue)
                {
                    wheres2 += " and datetime <= '" + addend.Value + "' ";

                }
                if (!string.IsNullOrEmpty(account))
                {
                    wheres2 += " and R_Account = '" + EscapeSql(account) + "' ";
                }
                if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
                {
                    wheres2 += " and GameID=" + int.Parse(gameid);
                }
                if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
                {
                    wheres2 += " and ServerID=" + int.Parse(serverid);
                }
                // The inner query uses the same pagesize and index, so only that page of each
                // row's recharges is summed.
                IList<xy_Recharge> list= GetDatas<xy_Recharge>("(select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge", pagesize, index, " where  " + wheres2 + "", out count);
                sumks += list.Sum(k => k.R_Money);
                // Example: an R_Money total of 200 with fcbl 15 adds 200 × 0.15 = 30 to sumzj.
                sumzj += list.Sum(k => k.R_Money) * (Convert.ToDecimal(fl[i].fcbl) / 100);
            }
            arr[0] = sumks.ToString();
            arr[1] = sumzj.ToString();
            return arr;
        }
        /// <summary>
        /// Sums R_Money and D_Money over every matching row and returns both with two decimals.
        /// </summary>
        public string[] GetSeachTC_QT(string id,string account, DateTime? addstart, DateTime? addend, string gameid, string serverid, int pagesize, int index, out int count)
        {
            string[] arr = new string[2];
            decimal sumks = 0;
            decimal sumzj = 0;
            string wheres = " 1=1 ";          
            if (!string.IsNullOrEmpty(account))
            {
                wheres += " and R_Account like '%" + EscapeSql(account) + "%' ";
            }
            // id.ToString() is called on id, so id must not be null; empty text adds no filter.
            if (!string.IsNullOrEmpty(id.ToString()))
            {
                wheres += " and Spread_ID = '" + EscapeSql(id) + "' ";
            }
            if (addstart.HasValue)
            {
                wheres += " and datetime >= '" + addstart.Value + "' ";
            }
            if (addend.HasValue)
            {
                wheres += " and datetime <= '" + addend.Value + "' ";
            }
            if (!string.IsNullOrEmpty(gameid) && gameid != "-1")
            {
                wheres += " and GameID=" + int.Parse(gameid);
            }
            if (!string.IsNullOrEmpty(serverid) && serverid != "-1")
            {
                wheres += " and ServerID=" + int.Parse(serverid);
            }
            // Page size int.MaxValue with index 1 makes the offset 0, so one page holds all
            // matching rows.
            IList<xy_Recharge> list = GetDatas<xy_Recharge>("(select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge", int.MaxValue, 1, " where " + wheres + "", out count);
            if (list.Count > 0)
            {
                sumks = list.Sum(k => k.R_Money);
                sumzj = list.Sum(k => k.D_Money);
            }
            else
            {
                sumks = 0;
                sumzj = 0;
            }
            string sql = "select * from xy_order";
            DataTable dt = _engine.Query(sql);
            // F2 gives two decimals, e.g. 12.5 becomes "12.50".
            arr[0] = sumks.ToString("F2");
            arr[1] = sumzj.ToString("F2");
            return arr;
        }

        /// <summary>
        /// Extends the xy_Recharge_Bl rows with three columns computed per row by a separate query.
        /// </summary>
        public DataSet getdataSource()
        {
            DataSet ds = GetDataSet("select * from  dbo.xy_Recharge_Bl ");
            // Columns added by name alone are string columns, so the numbers below are stored as
            // text.
            ds.Tables[0].Columns.Add("Count");
            ds.Tables[0].Columns.Add("SumMoney");
            ds.Tables[0].Columns.Add("SumTC");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // Counts xy_Spread_Admin rows and sums R_Money over the whole xy_Recharge table
                // for this userid; isnull turns a missing sum into 0.
                DataSet dss = GetDataSet("select(select COUNT (*)from dbo.xy_Spread_Admin where SpreadID='" + ds.Tables[0].Rows[i]["userid"] + "')Count,isnull((select SUM(R_Money) from dbo.xy_Recharge where Spread_ID='" + ds.Tables[0].Rows[i]["userid"] + "'),0)sumMoney");
                ds.Tables[0].Rows[i]["Count"] = dss.Tables[0].Rows[0]["Count"].ToString();
                ds.Tables[0].Rows[i]["SumMoney"] = dss.Tables[0].Rows[0]["sumMoney"].ToString();
                // SumTC is sumMoney times fcbl percent, e.g. 500 with fcbl 10 gives 50.
                ds.Tables[0].Rows[i]["SumTC"] = Convert.ToDecimal(dss.Tables[0].Rows[0]["sumMoney"].ToString()) * (Convert.ToDecimal(ds.Tables[0].Rows[i]["fcbl"]) / 100);
            }
            return ds;

        }
        /// <summary>
        /// Sums R_Money and D_Money over the latest row per dingdan for users whose sui equals
        /// chuan.
        /// </summary>
        public string[] getQianSource(string chuan)
        {
            string[] arr = new string[2];
            decimal sumks = 0;
            decimal sumzj = 0;
            DataSet ds = GetDataSet("select sum(R_Money),sum(D_Money) from (select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge where Userid in( select UserId from xy_user_fields where sui='" + EscapeSql(chuan) + "')");
            // The aggregate always yields one row, and its sums are null when no rows match. If
            // either is null, both results are reported as 0.
            if (ds.Tables[0].Rows.Count > 0 && !ds.Tables[0].Rows[0].IsNull(0) && !ds.Tables[0].Rows[0].IsNull(1))
            {
                sumks = Convert.ToDecimal(ds.Tables[0].Rows[0][0].ToString());
                sumzj = Convert.ToDecimal(ds.Tables[0].Rows[0][1].ToString());
            }
            else
            {
                sumks = 0;
                sumzj = 0;
            }
            arr[0] = sumks.ToString("F2");
            arr[1] = sumzj.ToString("F2");
            return arr;

        }
        public IList<xy_Recharge> GetSeachQian(string sui, int pagesize, int index, out int count)
        {
            
            // The alias b is inside tableName and whereAndOrderby is empty, so the paging query
            // adds no extra filter.
            return GetDatas<xy_Recharge>("(select * from (select * from xy_Recharge t1 where id=(select max(id) from xy_Recharge t2 where t2.dingdan=t1.dingdan))xy_Recharge where Userid in( select UserId from xy_user_fields where sui='" + EscapeSql(sui) + "') ) b", pagesize, index, "", out count);
        }
        /// <summary>
        /// 引擎对象IDataBase
        /// </summary>
        readonly IDataBase _engine = EngineFactory.CreateEngine();
    }
}
