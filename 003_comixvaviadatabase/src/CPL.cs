/*
 * Turns entity objects into SQL text, and query results back into lists of entities, by
 * reflection. It matches public property names to column names, and uses the type name as the
 * table name. Read methods build a key from XY.MD5 of the final SQL and check XY.Cache first. A
 * null from XY.Cache.Get counts as a miss: _engine runs the query, DataTableToList maps the rows,
 * and the list is stored with a 30-minute TimeSpan. Write methods build insert, update or delete
 * text with Append, UpdateBase or FindItemId and pass it to the same _engine. Paged reads also
 * cache the total row count under the page key plus "_count".
 */
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;

namespace com.ixvavia.database
{
    public class CPL
    {
        /// <summary>
        /// Runs an arbitrary SELECT and maps each row to T. A repeated call with identical SQL text
        /// within the cache period returns the stored list without touching the database.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The key depends only on the SQL string and not on T. Two calls with the same text
            // share one cache entry.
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
                // On a hit the stored object is cast back to List<T>. This works because the list
                // stored on the miss path is the List<T> created inside DataTableToList.
                return (List<T>)data;
            }
        }

        /// <summary>
        /// Returns one page of rows from tableName, newest StartDate first with ID as the
        /// tie-breaker, and reports the total matching rows through count. whereAndOrderby is
        /// inserted as raw SQL after the table name, inside both the paging subquery and the count
        /// query.
        /// </summary>
        public virtual IList<T> GetDatasStart<T>(string tableName, int pageSize,int pageIndex ,string whereAndOrderby,out int count) where T : IModelContext
        {
            // Page numbers are 1-based. Zero or negative values are raised to 1 so that the offset
            // pageSize * (pageIndex - 1) never goes negative.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            // ROW_NUMBER numbers the filtered rows 1, 2, 3 and so on in the given order. The outer
            // query keeps rows past the offset and TOP trims the page. For example, pageSize 10
            // and pageIndex 3 keep row > 20 and take 10, which gives rows 21 to 30.
            var sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc,ID desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "StartDate", tableName, whereAndOrderby, pageSize, pageIndex);
            var key = XY.MD5(sql);
            // The count is cached beside the page under a derived key, so a cache hit can still
            // fill the out parameter.
            var countKey = key + "_count";
            var data = XY.Cache.Get(key);
            if (data == null)
            {
                // The count query reuses the same filter text without ROW_NUMBER, so it counts
                // every matching row and not just the page.
                var sql2 = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                var dt = _engine.Query(sql);
                var dtCount = _engine.Query(sql2);
                // If the count query returns no rows, or a value that cannot be converted, count
                // falls back to 0 and the page is still returned.
                try
                {
                    count = Convert.ToInt32(dtCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                var d = DataTableToList<T>(dt);
                XY.Cache.Add(key, d, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));
                return d;
            }
            else
            {
                var c = XY.Cache.Get(countKey);
                // If the count entry is gone while the page entry remains, Convert.ToInt32(null)
                // yields 0.
                count = Convert.ToInt32(c);
                return ((IList<T>)data);
            }
        }
        /// <summary>
        /// Same paging and count caching as GetDatasStart, but ordered only by ID descending, so
        /// the highest IDs appear on page 1.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string tableName,int pageSize,int pageIndex,string whereAndOrderby,out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            var sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            var key = XY.MD5(sql);
            var countKey = key + "_count";
            var data = XY.Cache.Get(key);
            if (data == null)
            {
                var sql2 = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                var dt = _engine.Query(sql);
                var dtCount=_engine.Query(sql2);
                try
                {
                    count = Convert.ToInt32(dtCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                var d = DataTableToList<T>(dt);
                XY.Cache.Add(key, d, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));
                return d;
            }
            else
            {
                var c = XY.Cache.Get(countKey);
                count = Convert.ToInt32(c);
                return ((IList<T>)data);
            }
        }

        /// <summary>
        /// Builds one T per row by creating the instance by its full type name, which requires a
        /// public parameterless constructor. It then sets every public property from the column
        /// with the same name. A property with no matching column makes row[name] throw, so T must
        /// not expose properties the query does not return.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T:class
        {
            Type type = typeof(T);
            Assembly m_assembly_cs = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                object assem = m_assembly_cs.CreateInstance(type.FullName);
                T t = (T)assem;
                // The property list is read from the runtime type of the created object, once per
                // row.
                PropertyInfo[] pi = t.GetType().GetProperties();
                foreach (PropertyInfo info in pi)
                {
                    string name = info.Name;
                    // Boolean properties are parsed from the column's text. "0" or "false" in any
                    // letter case gives false, and every other value gives true, including a
                    // database null, whose text is empty.
                    if (info.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0"||row[name].ToString().ToUpper() == "FALSE")
                        {
                            info.SetValue(t, false, null);
                        }
                        else
                        {
                            info.SetValue(t, true, null);
                        }
                    }
                    else
                    {
                        // Database nulls become a null property value. Any other value is assigned
                        // as returned by the provider, with no conversion, so each property type
                        // has to match the column's .NET type.
                        if (row.IsNull(name))
                        {
                            info.SetValue(t, null, null);
                        }
                        else
                        {
                            info.SetValue(t, row[name], null);
                        }
                    }
                }
                list.Add(t);
            }
            return list;
        }

        /// <summary>
        /// Returns the whole DataSet for a query, cached by the SQL text like GetDatas. On a hit,
        /// the "as" cast yields null if the cached object under that key is not a DataSet.
        /// </summary>
        public virtual DataSet GetDataSet(string sql)
        {
            var key = XY.MD5(sql);
            var data = XY.Cache.Get(key);
            if (data == null)
            {
                var d = _engine.QueryDataSet(sql);
                XY.Cache.Add(key, d, new TimeSpan(0, 30, 0));
                try
                {
                    return d;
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
                    return data as DataSet;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Decides whether a property value is written as a quoted string literal (true) or
        /// inserted bare (false). It returns false for Boolean and the numeric type names listed,
        /// and true for everything else. Type.Name gives CLR names, so a nullable int reports
        /// "Nullable`1" and takes the quoted path, as do DateTime and string.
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
            }
            return true;
        }

        /// <summary>
        /// Builds an INSERT for the entity's runtime type. Column list and value list come from the
        /// same property walk, so they stay in matching order. The statement ends with SELECT
        /// SCOPE_IDENTITY() so the batch also returns the new identity value. For example, Foo {
        /// ID=0, Name="O'Neil", Count=3, Active=true } gives "insert into Foo
        /// ([Name],[Count],[Active])VALUES('O''Neil',3,1) ; SELECT SCOPE_IDENTITY()".
        /// </summary>
        internal string Append<T>(T entity)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            string tablename = entity.GetType().Name;
            string str2 = "insert into " + tablename + " (";
            PropertyInfo[] properties = entity.GetType().GetProperties();
            foreach (PropertyInfo info in properties)
            {
                string name = info.Name;
                // A property named ID in any letter case is left out, so the database assigns it.
                if (name.ToUpper() == "ID") continue;
                object obj2 = info.GetValue(entity, null);
                builder.Append("[" + name + "],");
                // Booleans are rewritten as 1 or 0 before the quoting decision. AppendSpr then
                // places them on the unquoted path.
                if (info.PropertyType.Name == "Boolean")
                {
                    if (obj2.ToString().ToUpper() == "TRUE")
                    {
                        obj2 = 1;
                    }
                    else
                    {
                        obj2 = 0;
                    }
                }
                if (AppendSpr(info.PropertyType))
                {
                    // Quoted values have single quotes doubled. A null on this path becomes the
                    // bare keyword NULL.
                    builder2.Append(obj2 == null ? "NULL," : "'" + obj2.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    builder2.Append(obj2 + ",");
                }
            }
            string str4 = builder.ToString();
            // The trailing comma is cut off. This assumes at least one property other than ID, or
            // the Substring length becomes negative.
            str4 = str4.Substring(0, str4.Length - 1);
            str2 = str2 + str4;
            str2 = str2 + ")VALUES(";
            str4 = builder2.ToString();
            str4 = str4.Substring(0, str4.Length - 1);
            str2 = str2 + str4 + ")";
            return str2+" ; SELECT SCOPE_IDENTITY()";
        }

        /// <summary>
        /// Returns the first property named ID in any letter case, converted to long. It returns -2
        /// when the type has no such property.
        /// </summary>
        internal static long FindItemId<T>(T item)
        {
            long iD = -2L;
            PropertyInfo[] properties = item.GetType().GetProperties();
            foreach (PropertyInfo info in properties)
            {
                string name = info.Name;
                if (name.ToUpper() != "ID") continue;
                object obj2 = info.GetValue(item, null);
                iD = Convert.ToInt64(obj2);
                break;
            }
            return iD;
        }

        /// <summary>
        /// Builds an UPDATE from the compile-time type T, not the runtime type as Append does.
        /// Properties whose value is null are skipped, so the statement leaves those columns
        /// unchanged. Booleans become 1 or 0, and values are quoted by the same AppendSpr rule. For
        /// example, Foo { ID=7, Name="a", Count=null } gives "update Foo set  [Name] = 'a' where ID
        /// = 7".
        /// </summary>
        internal string UpdateBase<T>(T entity)
        {
            Type type = typeof(T);
            string str2 = "update " + type.Name + " set ";
            string con = " ";
            string str3 = "";
            PropertyInfo[] properties = type.GetProperties();
            foreach (PropertyInfo info in properties)
            {
                if (info.Name.ToUpper() == "ID")
                {
                    // The ID becomes the WHERE clause, which is always placed at the end whatever
                    // the property order. Without an ID property there is no WHERE clause.
                    str3 = " where ID = " + info.GetValue(entity, null);
                    continue;
                }
                object val = new object();
                val = info.GetValue(entity, null);
                if (val != null)
                {
                    if (info.PropertyType.Name == "Boolean")
                    {
                        if (Convert.ToBoolean(val))
                        {
                            val = 1;
                        }
                        else
                        {
                            val = 0;
                        }
                    }
                    if (AppendSpr(info.PropertyType))
                    {
                        con = con + "[" + info.Name + "] = '" + val.ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        con = con + "[" + info.Name + "] = " + val;
                    }
                    con = con + ",";
                }
            }
            // Drops the last character, normally the trailing comma after the final assignment.
            con = con.Remove(con.Length - 1, 1);
            str2 = str2 + con + str3;
            return str2;
        }

        /// <summary>
        /// Each instance gets its own engine from EngineFactory when it is constructed. Every query
        /// and command in this class goes through it.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// Returns whatever _engine.Append reports for the insert batch built by Append.
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string content = Append<T>(item);
            return _engine.Append(content);
        }

        /// <summary>
        /// Returns the item's ID when the engine reports at least one row updated, and -1
        /// otherwise.
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string updateContent = UpdateBase<T>(item);
            int updateNumber = _engine.Update(updateContent);
            long iD = FindItemId<T>(item);
            if (updateNumber > 0)
            {
                return iD;
            }
            return -1L;
        }
        internal static string FindTableName<T>(T item)
        {
            string str = item.GetType().Name;
            return str;
        }

        /// <summary>
        /// Deletes the row whose ID matches the item, using the runtime type name as the table. It
        /// returns that ID on success and -1 if no row was removed.
        /// </summary>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            long iD = -2L;            
            iD = CPL.FindItemId<T>(item);
            string str = CPL.FindTableName<T>(item);
            long num2 = _engine.Delete("delete " + str + " where ID = " + iD);
            if (num2 > 0L)
            {
                return iD;
            }
            return -1L;
        }
    }
}
