/*
 * Reads and writes database rows as model objects through the IDataBase engine made by
 * EngineFactory, and adds lookups for the xy_rol table. GetDatas keys XY.Cache by XY.MD5 of the
 * finished SQL text and runs the query only on a miss. On a miss it turns each DataTable row into
 * a T by reflection in DataTableToList. Writes build SQL text by reflection over public
 * properties: Append for inserts, UpdateBase for updates, and FindItemId with FindTableName for
 * deletes. The entity's type name is the table and its ID property is the key. The xy_rol methods
 * combine these and clear a cache key first where they need current data.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Linq;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using com.ixvavia.engine;
using System.Collections;
using com.ixvavia.database.Factory;

namespace com.ixvavia.database
{
    public class Rol
    {
        /// <summary>
        /// One engine per Rol instance, shared by every query and write below.
        /// </summary>
        readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// 获取所有数据集方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The key depends only on the exact SQL text, so queries that differ only in spacing
            // or case get separate entries, and the same text keeps returning the cached list for
            // as long as XY.Cache holds the entry.
            var key = XY.MD5(sql);
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(table);
                //缓存数据
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                // A hit is cast to List<T>, so the entry must have been stored by a call with the
                // same T, or the cast throws InvalidCastException.
                return ((List<T>)cache);
            }
        }
        /// <summary>
        /// 数据分页方法带数据缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">每页数据数量</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="whereAndOrderby">查询条件</param>       
        /// <param name="count">总数据量</param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Page numbers below 1 are treated as the first page.
            if (pageIndex <= 0)
                pageIndex = 1;

            var oder = "ID";
            // Rows are numbered by ID descending and cut by row number: with pageSize 10 and
            // pageIndex 3 the filter is a.row > 10 * (3-1) = 20, and top 10 returns rows 21 to 30.
            // whereAndOrderby is pasted directly after the table name, so it is either empty or
            // starts with its own WHERE, as in ' where isdelete = 0 '.
            string sql = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                                      pageSize, oder, tableName, whereAndOrderby, pageSize, pageIndex);

            // The key is built from the finished SQL, so each page size, page number and filter
            // gets its own cache entry.
            var key = XY.MD5(sql);
            // The total count is cached under the page's key plus '_count', so it belongs to this
            // exact page query rather than being shared between pages.
            var key1 = key + "_count";
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                string countsql = string.Format(@"select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable table = _engine.Query(sql);
                // The count query uses the same filter without paging, so count is the number of
                // matching rows across all pages.
                DataTable tableCount = _engine.Query(countsql);
                try
                {
                    count = Convert.ToInt32(tableCount.Rows[0][0]);
                }
                catch
                {
                    // If the count result has no rows or cannot be converted, count falls back to
                    // 0, while the page itself is still returned and cached.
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
                // Convert.ToInt32 returns 0 for a null object, so if the count entry is gone while
                // the page entry remains, count is 0.
                var cache1 = XY.Cache.Get(key1);
                count = Convert.ToInt32(cache1);
                return ((IList<T>)cache);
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
            // Instances are created from the assembly that defines T, by its full name, which
            // needs a public parameterless constructor.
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
                foreach (PropertyInfo pi in pis)
                {
                    string tempName = pi.Name;
                    // Column names are matched through DataColumnCollection.Contains, which
                    // ignores case when there is no exact match, so a column uid fills a property
                    // named Uid.
                    if (!table.Columns.Contains(tempName)) continue;
                    // Booleans are compared as text: a bit 0, an int 0 or the string 'false' in
                    // any case all give false, and any other text, such as '1' or 'yes', gives
                    // true.
                    if (pi.PropertyType.Name == "Boolean")
                    {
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
                        // Properties without a matching column were skipped above.
                        if (dr.IsNull(tempName))
                        {
                            // A DBNull value becomes null; for a value-type property, reflection
                            // stores the type's default instead, for example 0 for an int.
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
        /// <summary>
        /// 获取所有数据集方法-DATASET
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual DataSet GetDataSet(string sql)
        {
            // The DataSet is cached under the same kind of key as GetDatas, so a GetDatas call and
            // a GetDataSet call with identical SQL text share one entry, and whichever stores
            // first decides what the other finds.
            var key = XY.MD5(sql);
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                DataSet table = _engine.QueryDataSet(sql);

                //缓存数据
                XY.Cache.Add(key, table, new TimeSpan(0, 30, 0));
                try
                {
                    return table;
                }
                catch
                { return null; }
            }
            else
            {
                try
                {
                    return (DataSet)cache;
                }
                catch
                { return null; }
            }

        }
        #region 更新方法
        /// <summary>
        /// Decides whether a value is written as a quoted SQL string (true) or as a bare literal
        /// (false) by matching Type.Name, which gives names such as Int32, Decimal or Double. Any
        /// other type, including string, DateTime and Nullable&lt;T&gt; (named Nullable`1), is
        /// quoted. Boolean returns false, so the 1 or 0 the callers produce goes in unquoted.
        /// </summary>
        private bool AppendSpr(System.Type type)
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
            }
            return true;
        }

        /// <summary>
        /// Builds an INSERT for the runtime type of entity, using its type name as the table and
        /// every public property except ID as a column, in GetProperties order.
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder temp = new StringBuilder(); ;
            string tableName = entity.GetType().Name;
            string sql = "insert into " + tableName + " (";
            PropertyInfo[] ps = entity.GetType().GetProperties();
            foreach (PropertyInfo p in ps)
            {
                string pname = p.Name;

                // The ID property is never written, in any letter case, whatever its value on the
                // entity.
                if (pname.ToUpper() == "ID") continue;

                object pvalue = p.GetValue(entity, null);
                // A null property is written as an empty string value.
                if (pvalue == null) pvalue = "";
                sb.Append("[" + pname + "],");


                if (p.PropertyType.Name == "Boolean")
                {
                    // Booleans become 1 or 0 here, before formatting.
                    if (pvalue.ToString().ToUpper() == "TRUE") pvalue = 1; else pvalue = 0;
                }

                if (AppendSpr(p.PropertyType))
                {
                    // Single quotes are doubled, so O'Neil is written as 'O''Neil'.
                    temp.Append("'" + pvalue.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    temp.Append(pvalue + ",");
                }

            }



            string feild = sb.ToString();
            // Drops the trailing comma; if the entity has no property besides ID the builder is
            // empty and Substring throws ArgumentOutOfRangeException.
            feild = feild.Substring(0, feild.Length - 1);
            sql = sql + feild;
            sql += ")VALUES(";

            feild = temp.ToString();
            feild = feild.Substring(0, feild.Length - 1);

            // For example, an xy_sendaddress with uID 5 and name Ann gives text such as insert
            // into xy_sendaddress ([uID],[name],...)VALUES(5,'Ann',...).
            sql = sql + feild + ")";

            // The trailing SELECT returns the identity value created by this insert, which is
            // taken as the new row's ID.
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }

        /// <summary>
        /// Returns the first public property named ID in any case, converted with Convert.ToInt64.
        /// The result is -2 when no such property exists and 0 when its value is null.
        /// </summary>
        internal static long FindItemId<T>(T item)
        {
            long itemId = -2;
            PropertyInfo[] ps = item.GetType().GetProperties();
            foreach (PropertyInfo p in ps)
            {
                string pname = p.Name;

                if (pname.ToUpper() != "ID") continue;

                object pvalue = p.GetValue(item, null);

                itemId = Convert.ToInt64(pvalue);

                break;
            }

            return itemId;
        }

        /// <summary>
        /// Builds an UPDATE named after the compile-time type T, whereas Append uses the runtime
        /// type, so a call made through a base type names the base type's table.
        /// </summary>
        internal string UpdateBase<T>(T entity)
        {
            Type type = typeof(T);
            string sql = "update " + type.Name + " set ";

            string feild = " ";
            string id = "";

            PropertyInfo[] ps = type.GetProperties();
            foreach (PropertyInfo p in ps)
            {
                if (p.Name.ToUpper() == "ID")
                {
                    // The ID property supplies the WHERE clause wherever it falls in property
                    // order, and its value is written unquoted.
                    id = " where ID = " + p.GetValue(entity, null);
                }
                else
                {

                    object obj = new object();
                    obj = p.GetValue(entity, null);
                    // Null properties are skipped, so this text never sets a column to NULL.
                    if (obj == null)
                        continue;
                    if (p.PropertyType.Name == "Boolean")
                    {
                        if (Convert.ToBoolean(obj)) obj = 1;
                        else
                            obj = 0;
                    }
                    if (AppendSpr(p.PropertyType))
                    {
                        feild = feild + "[" + p.Name + "] = '" + obj.ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        feild = feild + "[" + p.Name + "] = " + obj;
                    }
                    feild += ",";

                }
            }

            // feild starts as a single space, so this removes the last comma, or only that space
            // when no column was added. For example, ID 7 with Name x gives update T set  [Name] =
            // 'x' where ID = 7.
            feild = feild.Remove(feild.Length - 1, 1);
            sql = sql + feild + id;
            return sql;
        }

        /// <summary>
        /// 添加用户
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = this.Append(item);
            long i = _engine.Append(sql);
            return i;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = this.UpdateBase(item);
            int r = _engine.Update(sql);

            // The ID is read from the item itself, so the result is that ID when at least one row
            // changed, and -1 when none did, including when no row has that ID.
            long id = FindItemId<T>(item);

            if (r > 0)
                return id;
            else
                return -1;
        }

        /// <summary>
        /// Uses the runtime type name, the same rule Append uses for inserts.
        /// </summary>
        internal static string FindTableName<T>(T item)
        {
            var name = item.GetType().Name;

            return name;
        }

        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long id = FindItemId<T>(item);
            var tableName = FindTableName(item);

            // SQL Server accepts DELETE without FROM. The ID is written unquoted, and the result
            // is that ID when a row was removed, otherwise -1.
            long r = _engine.Delete("delete " + tableName + " where ID = " + id);

            if (r > 0)
                return id;
            else
                return -1;
        }
        #endregion

        /// <summary>
        /// Obsolete with error set to true, so any code that calls GetItem fails to compile;
        /// GetItemk runs the same query for a long uid.
        /// </summary>
        [Obsolete("", true)]
        /// <summary>
        /// 按用户名及类型获取用户配置
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public xy_rol GetItem(int uid, string key)
        {
            var list = GetDatas<xy_rol>("select * from xy_rol where uid = " + uid + " and sy_Key='" + (key ?? string.Empty).Replace("'", "''") + "'");
            return list.FirstOrDefault();
        }
        /// <summary>
        /// 更改个人资料
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public long AddEdit(xy_rol source)
        {
            // Overload resolution prefers the non-generic Add(xy_rol) below over Add<T>, so this
            // call performs the insert-or-update.
            return Add(source);
        }

        public long Add(xy_rol source)
        {
            // Queries the engine directly instead of through GetDatas, so a cached list cannot
            // hide an existing row. The match is on uid alone, so the user's first row is the one
            // updated.
            var list = DataTableToList<xy_rol>(_engine.Query("select * from xy_rol where uid = " + source.uid));
            if (list.Count > 0)
            {
                // The stored row keeps its ID while the listed fields are copied from source, so
                // Update targets that row; properties not listed keep their stored values.
                var model = list[0];
                model.sy_Value = source.sy_Value;
                model.sy_Key = source.sy_Key;
                model.sy_Run = source.sy_Run;
                model.logintime = source.logintime;
                model.SignInDate = source.SignInDate;
                model.sy_Key1 = source.sy_Key1;
                model.sy_Key2 = source.sy_Key2;
                model.sy_Value1 = source.sy_Value1;
                model.sy_Value2 = source.sy_Value2;
                return Update<xy_rol>(model);
            }
            else
                return Add<xy_rol>(source);
        }

        /// <summary>
        /// 获取用户角色
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public xy_rol GetRol(int Id)
        {
            var sql = "select * from xy_rol where Uid= " + Id;
            // Removing the entry for this exact SQL text makes GetDatas query the table and cache
            // a fresh result. GetUserRolById writes its SQL differently and so uses a separate
            // key.
            XY.Cache.Delete(XY.MD5(sql));
            var list = GetDatas<xy_rol>(sql);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        /// <summary>
        /// FUNC-通过绑定的USERID获取相应的绑定信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_rol GetUserRolById(int id)
        {
            var sql = "select * from xy_rol where uid=" + id;
            // Same cache clearing as GetRol, under this method's own SQL text.
            XY.Cache.Delete(XY.MD5(sql));
            var list = GetDatas<xy_rol>(sql);
            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }
        /// <summary>
        /// 按用户获取指定字段
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userqa"></param>
        /// <returns></returns>
        public IList<xy_rol> GetUserIdByqa(int id, string userqa)
        {
            // Only column lists accepted by IsRolColumnList reach the SQL; anything else raises
            // ArgumentException with the text userqa as its message.
            if (!IsRolColumnList(userqa))
                throw new ArgumentException("userqa");
            // Properties not in the selected columns are left at their defaults by DataTableToList.
            var list = GetDatas<xy_rol>("select " + userqa + " from xy_rol where uid="+id+"");
            if (list != null)
            {
                return list;
            }
            else
                return null;
        }

        /// <summary>
        /// Accepts a comma-separated list in which each entry, after trimming and removing one pair
        /// of square brackets, is * or a public property name of xy_rol in any case. For example
        /// 'uid, [sy_Key]' passes, while 'uid as u', '[]' or a trailing comma leaving an empty
        /// entry fails.
        /// </summary>
        private static bool IsRolColumnList(string columns)
        {
            if (string.IsNullOrWhiteSpace(columns)) return false;
            var names = typeof(xy_rol).GetProperties().Select(p => p.Name).ToList();
            foreach (var part in columns.Split(','))
            {
                var c = part.Trim();
                if (c.Length > 2 && c.StartsWith("[") && c.EndsWith("]"))
                    c = c.Substring(1, c.Length - 2);
                if (c != "*" && !names.Contains(c, StringComparer.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Key查询
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public xy_rol GetItemk(long uid, string key)
        {
            // A null key is treated as an empty string and quotes are doubled. The answer can come
            // from XY.Cache for this SQL text, and FirstOrDefault gives null when no row matches.
            return GetDatas<xy_rol>("select * from xy_rol where uid = " + uid + " and sy_Key='" + (key ?? string.Empty).Replace("'", "''") + "'").FirstOrDefault();
        }

        /// <summary>
        /// 查询角色由Value
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public xy_rol GetItemv(long uid, string value)
        {
            // Same as GetItemk but matches sy_Value instead of sy_Key.
            return GetDatas<xy_rol>("select * from xy_rol where uid = " + uid + " and sy_Value='" + (value ?? string.Empty).Replace("'", "''") + "'").FirstOrDefault();
        }
    }
}
