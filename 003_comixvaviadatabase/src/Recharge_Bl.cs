/*
 * Reads and writes rows of xy_Recharge_Bl and xy_users through an engine from EngineFactory, and
 * maps each result row onto a model object by matching public property names to column names.
 * Reads are cached in XY.Cache for 30 minutes under the MD5 of the exact SQL text, so identical
 * queries share one entry and an edited row can come back unchanged until the entry expires or a
 * caller drops its key. Writes build INSERT, UPDATE and DELETE text by reflecting over the entity:
 * the type name is the table, the ID property picks the row, and AppendSpr decides which values go
 * inside quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using System.Data;
using System.Reflection;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    public class Recharge_Bl
    {
        /// <summary>
        /// Each instance creates its own engine, and every query and write in this class goes
        /// through it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        #region 读取
        #region 获取多个对象
        /// <summary>
        /// 获取多条记录
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The key is the hash of the SQL text itself, so queries that differ only in spacing
            // or letter case get separate entries, and the same SQL read through GetDataSet lands
            // on this same key.
            var key = sql.MD5();
            // A hit is cast back to List<T>, which holds because the miss path stores the List<T>
            // built by DataTableToList; an entry of another type under this key makes the cast
            // throw.
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                var dt = _engine.Query(sql);
                var source = DataTableToList<T>(dt);
                XY.Cache.Add(key, source, new TimeSpan(0, 30, 0));//默认缓存30分钟
                return source;
            }
            else
                return (List<T>)cache;
        }

        #endregion

        #region 分页查询


        /// <summary>
        /// 获取带有数量统计的分页查询。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="whereAndOrderby">包括 where attrName = @attrValue, orderby ID desc </param>
        /// <param name="count"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Page indexes are 1-based; zero or a negative index becomes the first page, and
            // pageSize is used as given.
            if (pageIndex <= 0)
                pageIndex = 1;
            // Rows are numbered by ID descending inside the subquery, and the page is the first
            // pageSize rows after row pageSize*(pageIndex-1). Example: pageSize 10 and pageIndex 3
            // skip rows 1 to 20, and top 10 returns rows 21 to 30. whereAndOrderby is pasted in as
            // is, so it must carry its own where keyword.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                 pageSize,
                 "ID",
                 tableName,
                 whereAndOrderby,
                 pageSize,
                 pageIndex);

            var key = sql.MD5();
            // The total is cached next to the page under the page key plus _count, with the same
            // 30 minute lifetime.
            var nkey = key + "_count";
            var cache = XY.Cache.Get(key);
            if (cache == null)//缓存不存在的时候做查询。
            {
                //获取总计数
                var countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);


                // The count query reuses the filter text without paging, so count is the total
                // over all pages, not the size of this page.
                var dt = _engine.Query(sql);
                var dtCounts = _engine.Query(countsql);

                #region 获取总数量
                // Only reading the first cell is guarded: an empty result or a value
                // Convert.ToInt32 cannot read gives 0, while a query that fails still throws out
                // of the engine calls above.
                try
                {
                    count = Convert.ToInt32(dtCounts.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                #endregion
                var source = DataTableToList<T>(dt);
                XY.Cache.Add(key, source, new TimeSpan(0, 30, 0));
                XY.Cache.Add(nkey, count, new TimeSpan(0, 30, 0));
                return source;
            }
            else
            {
                // The page and its count are stored as two entries; if the count entry is gone
                // while the page is still cached, Convert.ToInt32 of null gives 0.
                var ncache = XY.Cache.Get(nkey);
                count = Convert.ToInt32(ncache);

                return (IList<T>)cache;
            }
        }

        /// <summary>
        /// 将table转成IList<T>类型。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Each row becomes a new T created through the assembly that defines T, which needs a
            // public parameterless constructor.
            var type = typeof(T);
            var assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                var ent = assembly.CreateInstance(type.FullName);
				var obj = (T)ent;

                // Every public property of T is filled from the column of the same name, so a
                // property with no matching column makes the row lookup throw.
                var properties = obj.GetType().GetProperties();
                foreach (var property in properties)
                {
                    var columnName = property.Name;
                    // 0 or FALSE in any letter case gives false; every other text gives true,
                    // including the empty text of a NULL column. Example: a bit value True gives
                    // true.
                    if (property.PropertyType.Name == "Boolean")
                    {
                        if (row[columnName].ToString().ToUpper() == "0" || row[columnName].ToString().ToUpper() == "FALSE")
                            property.SetValue(obj, false, null);
                        else
                            property.SetValue(obj, true, null);
                    }
                    else
                    {

                        // Other values are assigned without conversion, so the column's runtime
                        // type must match the property type; a NULL column sets null.
                        if (row.IsNull(columnName))
                            property.SetValue(obj, null, null);
                        else
                            property.SetValue(obj, row[columnName], null);
                    }


                }
                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// 获取多条记录
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual System.Data.DataSet GetDataSet(string sql)
        {
            // Shares the SQL-hash key space with GetDatas, so the same SQL read both ways returns
            // whichever object was cached first.
            var key = sql.MD5();
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                var dt = _engine.QueryDataSet(sql);
                XY.Cache.Add(key, dt, new TimeSpan(0, 30, 0));//默认缓存30分钟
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
                    // If the object cached under this key is not a DataSet, the failed cast is
                    // caught and null is returned.
                    return (System.Data.DataSet)cache;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// True means the value is written inside single quotes. Boolean and the listed numeric
        /// type names are written bare; any other simple name, such as String, DateTime or
        /// Nullable`1 for int?, is quoted.
        /// </summary>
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
                default:
                    return true;

            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(string value)
        {
            // Doubles every single quote so the value stays one SQL string literal; null is
            // returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// INSERT INTO Votecontents (cid, title, sel)  VALUES ('47', '你喜欢什么颜色？', '红;黄;蓝;黑;白');
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        internal string Append<T>(T entity)
        {
            // Column names and values are built in the same loop, so each value stays paired with
            // its column in whatever order GetProperties returns them.
            StringBuilder strField = new StringBuilder();
            StringBuilder strValues = new StringBuilder();
            // The table name is the entity's runtime type name, not the name of T.
            string table_name = entity.GetType().Name;
            string sql = "insert into " + table_name + " (";

            var properties = entity.GetType().GetProperties();
            foreach (var property in properties)
            {
                var columnName = property.Name;
                // A property named ID in any letter case is left out of both the column list and
                // the value list.
                if (columnName.ToUpper() == "ID")
                    continue;//默认是已经设置成自动增长了的，所以这里不用处理。
                var value = property.GetValue(entity, null);
                strField.Append("[" + columnName + "],");

                if (property.PropertyType.Name == "Boolean")
                {
                    // Booleans are written as 1 for TRUE in any case and 0 otherwise.
                    if (value.ToString().ToUpper() == "TRUE")
                        value = 1;
                    else
                        value = 0;
                }
                // Null goes in as bare NULL; quoted types have single quotes doubled. Example:
                // Account O'Neil and an Int32 State 0 give [Account],[State] with 'O''Neil',0.
                if (value == null)
                    strValues.Append("NULL,");
                else if (AppendSpr(property.PropertyType))
                    strValues.Append("'" + value.ToString().Replace("'", "''") + "',"); //加单引号
                else
                    strValues.Append(value + ",");

            }
            string fields = strField.ToString();
            // The entity needs at least one property besides ID; with none the builder is empty
            // and Substring with length -1 throws.
            fields = fields.Substring(0, fields.Length - 1);//去掉最后一个','分隔符
            sql += fields;
            sql += ")VALUES(";

            fields = strValues.ToString();
            fields = fields.Substring(0, fields.Length - 1);//去掉最后一个','分隔符
            sql += fields + ")";
            // The trailing select makes the batch return the identity value created by this
            // insert.
            sql += " ; SELECT SCOPE_IDENTITY()";//取得最后一个
            return sql;
        }
        /// <summary>
        /// 查找Entity中的id，匹配数据表中的id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static long FindItemId<T>(T item)
        {
            // -2 is returned when the type has no property named ID; a null ID converts to 0.
            long id = -2;


            var properties = item.GetType().GetProperties();
            foreach (var property in properties)
            {
                var columnName = property.Name;
                if (columnName.ToUpper() != "ID")
                    continue;
                var value = property.GetValue(item, null);

                id = Convert.ToInt64(value);
                break;

            }
            return id;
        }
        internal string UpdateBase<T>(T entity)
        {
            // Unlike Append, the table name and property list come from the static type T, so a
            // subclass passed as its base type updates the base type's table and columns.
            var type = typeof(T);

            var sql = "update " + type.Name + " set ";
            var sqlSet = " "; var where = "";

            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                var columnName = property.Name;
                // The ID property gives the only where condition, so T needs one for the update to
                // be limited to a single row.
                if (columnName.ToUpper() == "ID")
                {
                    where = " where ID = " + property.GetValue(entity,null);//修改。
                    continue;
                }
                var value = new object();
                value = property.GetValue(entity, null);
                // Null properties are left out of the set list, so this method never writes NULL
                // into a column; those columns keep their stored values.
                if (value == null)
                    continue;//忽略空的值。
                if (property.PropertyType.Name == "Boolean")
                {
                    if (Convert.ToBoolean(value))
                        value = 1;
                    else
                        value = 0;

                }

                // Example: a String Name of O'Neil becomes [Name] = 'O''Neil', an Int32 Age of 30
                // becomes [Age] = 30, and a true Boolean becomes 1.
                if (AppendSpr(property.PropertyType))
                    sqlSet += "[" + columnName + "] = '" + value.ToString().Replace("'", "''") + "'";//加单引号
                else
                    sqlSet += "[" + columnName + "] = " + value;
                sqlSet += ",";
            }
            // Drops the comma after the last assignment.
            sqlSet = sqlSet.Remove(sqlSet.Length - 1, 1);
            sql = sql + sqlSet + where;
            return sql;
        }

        /// <summary>
        /// 增加一条记录。
        /// </summary>
        /// <param name="item"></param>
        /// <returns>返回新纪录的ID值</returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // Returns whatever the engine's Append gives for the batch, which ends with SELECT
            // SCOPE_IDENTITY().
            var sql = Append<T>(item);
            return _engine.Append(sql);
        }

        /// <summary>
        /// 更新一条记录。
        /// </summary>
        /// <param name="item"></param>
        /// <returns>如果更新成功，则返回传进来的对象的id。如果更新失败则返回负数</returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            var sql = this.UpdateBase<T>(item);
            // The ID is read from the item after the update; a result of zero or less affected
            // rows maps to -1.
            var result = _engine.Update(sql);
            var id = FindItemId<T>(item);
            if (result > 0)
                return id;
            return -1;
        }

        /// <summary>
        /// 根据item获取对应的表名，如果ModelContext里的类型名和实际数据库表名不同，此处可以修改此处的获取方法。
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
        /// 根据Entity删除对应数据库中的记录。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns>删除失败则返回负数，成功则返回删除记录的ID。</returns>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            // Without an ID property FindItemId gives -2, and the statement targets ID -2.
            long id = FindItemId(item);
            string tablename = FindTableName(item);
            long result = _engine.Delete("delete " + tablename + " where ID = " + id);
            if (result > 0)
                return id;

            return -1;
        }
        #endregion


		/// <summary>
        /// 根据Id获取分成比例的实体类
        /// </summary>
        /// <param name="Id">记录id</param>
        /// <returns></returns>
        public xy_Recharge_Bl GetRecharge(int Id)
        {
            // Goes through the cache, so an edited row can be returned unchanged for up to 30
            // minutes.
            var source = GetDatas<xy_Recharge_Bl>("select * from xy_Recharge_Bl where ID= " + Id + "");
            if (source.Count > 0)
                return source[0];
            return null;

        }
        public xy_Recharge_Bl GetRechargeAccount(string Account)
        {
            // Only rows with state 0 match; the account text has its quotes doubled.
            var sql = "select * from xy_Recharge_Bl where state=0 and  Account= '"+ SqlEscape(Account) +"'";
            // Dropping this query's cache key first makes GetDatas read the database and cache the
            // fresh result.
            XY.Cache.Delete(sql.MD5());
            var source = GetDatas<xy_Recharge_Bl>(sql);
            if (source.Count > 0)
                return source[0];
            return null;

        }

        public xy_Recharge_Bl GetRechargeAccount(int  spreadID )
        {
            // Matches userid against the number as a quoted literal, with no state filter, and
            // also drops its cache key before reading.
            var sql = "select * from xy_Recharge_Bl where  userid= '" + spreadID + "'";
            XY.Cache.Delete(sql.MD5());
            var source = GetDatas<xy_Recharge_Bl>(sql);
            if (source.Count > 0)
                return source[0];
            return null;
    }

    public xy_users GetAccount(string username)
    {
        // Cached read by Account; returns the first matching row or null.
        var source = GetDatas<xy_users>("select * from xy_users where Account= '" + SqlEscape(username) + "'");
        if (source.Count > 0)
            return source[0];
        return null;

    }
   

        public IList<xy_Recharge_Bl> Seach(string username, int pagesize, int index, out int count)
        {

            // Starting from 1=1 lets each optional filter be appended with and, whether or not a
            // username was given.
            string s = " 1=1 ";
            if (!String.IsNullOrEmpty(username))
            {
                s = s + " and username='" + SqlEscape(username) + "'";
            }

            // Ordering by ID descending, paging and the total count come from the paged GetDatas,
            // whose cache covers both page and count.
            return GetDatas<xy_Recharge_Bl>("xy_Recharge_Bl", pagesize, index, " where  " + s, out count);
        }

        public System.Data.DataSet Seach(string username, DateTime? addstart, DateTime? addend, int shu, int ye, out int count)
        {

            string s = " 1=1 ";
            if (!String.IsNullOrEmpty(username))
            {
                // Only quotes are escaped, so % or _ inside username still act as LIKE wildcards.
                s += " and Account like '%" + SqlEscape(username) + "%'";
            }
            if (addstart != null)
            {
                // Both date bounds are inclusive, and each is applied only when a value is given.
                s += " and datetime >= '" + addstart + "' ";
            }
            if (addend != null)
            {
                s += " and datetime <= '" + addend + "' ";
            }


            // The count goes through GetDataSet, so it is cached for 30 minutes like any other
            // read.
            count =Convert.ToInt32(GetDataSet("select count(*) from dbo.xy_Recharge_Bl where " + s).Tables[0].Rows[0][0].ToString());

            // Paging skips the top shu*(ye-1) ids in descending order and takes the next shu.
            // Example: shu 20 and ye 3 skip the 40 highest ids and return those ranked 41 to 60.
            // State codes 0, 1 and 2 become text labels, and any other code gives NULL in the
            // state column.
            return GetDataSet("select top " + shu + " id,userid,username,Account,fcbl,Datetime,(case [State] when '0' then '正常' when '1' then '暂停'  when '2' then '删除'end)state from dbo.xy_Recharge_Bl where " + s + " and id not in (select top (" + shu + "*( " + ye + "-1)) id from  xy_Recharge_Bl  where "+s+" order by id desc) order by id desc");
        }
        #endregion
    }
}
