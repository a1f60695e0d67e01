/*
 * Stores and reads bbs_ht rows and carries its own reflection-based SQL builders instead of
 * Produce. Append and UpdateBase turn a model's public properties into INSERT and UPDATE text,
 * with AppendSpr deciding which values are quoted. Add, Update and Delete run that text on the
 * instance's engine. Reads go through GetDatas and GetDataSet, both cached in XY.Cache under the
 * MD5 of the SQL, except GetBBS_HTList, which queries directly. GetBBS_HTCount removes its cache
 * entry before reading, so each call counts again.
 */
using com.ixvavia.model;
using System;
using System.Data;
using com.ixvavia.DB.Interface;
using com.ixvavia.database.Factory;
using com.ixvavia.engine;
using System.Reflection;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
namespace com.ixvavia.database.bbs
{
    /// <summary>
    /// bbs_ht
    /// </summary>	
    public class ht
    { /// <summary>
        /// 没有分页的获取实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // On a miss the mapped list is stored under the MD5 of the SQL with a thirty-minute
            // span; a hit casts the stored object back to List<T>.
            string MD5key = XY.MD5(sql);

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

        //把一个表对象转换为一个数据实例
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // One T per row is built through its parameterless constructor; every public property
            // needs a same-named column or the row indexer throws.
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

                    if (item.PropertyType.Name == "Boolean")
                    {
                        // Text "0" or "false" in any letter case gives false; everything else
                        // gives true.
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
                        // DBNull sets null; other values go in as they are, so their types must
                        // already fit the property.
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
        /// 返回DataSet
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual DataSet GetDataSet(string sql)
        {
            // Uses the same MD5 key scheme as GetDatas, so one SQL string read through both
            // methods maps to a single entry.
            string MD5key = XY.MD5(sql);

            // If the entry holds something other than a DataSet, such as a list stored by GetDatas
            // for the same SQL, the cast in the hit path fails and null is returned.
            object obj = XY.Cache.Get(MD5key);
            if (obj == null)
            {
                DataSet ds = _engine.QueryDataSet(sql);

                XY.Cache.Add(MD5key, ds, new TimeSpan(0, 30, 0));
                try
                {
                    return ds;
                }
                catch
                {
                    return null;
                }

            }
            else { try { return (DataSet)obj; } catch { return null; } }
        }
        //特殊字符追加时不需要处理中文部分转码
        private bool AppendSpr(Type type)
        {
            // Returns false for values written bare (Boolean and the listed numeric type names)
            // and true for values that must be quoted. Type.Name gives CLR names such as "Int32",
            // "Boolean" or "Decimal", so strings, DateTime, float (named "Single") and nullable
            // types (named "Nullable`1") fall to the quoted default.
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
        //拼接insert语句
        internal string Append<T>(T entity)
        {
            StringBuilder columns = new StringBuilder();

            StringBuilder values = new StringBuilder();

            // The table name is the runtime class name of the entity.
            string TableName = entity.GetType().Name;

            string sql = "insert into " + TableName + " (";
            foreach (PropertyInfo item in entity.GetType().GetProperties())
            {
                string name = item.Name;
                // The key column is skipped, compared case-insensitively, so the database supplies
                // its value.
                if (name.ToUpper() == "ID")
                {
                    continue;
                }
                object o = item.GetValue(entity, null);
                // Column names are bracketed and listed in the order reflection returns the
                // properties, which is also the order in which the values are added.
                columns.Append("[" + name + "],");
                // Booleans become 1 or 0 before the quoting decision, and AppendSpr then writes
                // them bare.
                if (item.PropertyType.Name == "Boolean")
                {
                    // A null property value throws here on ToString for Booleans.
                    if (o.ToString().ToUpper() == "TRUE")
                        o = 1;
                    else
                        o = 0;
                }
                if (AppendSpr(item.PropertyType))
                {
                    // Quoted values have single quotes doubled; a null quoted value is written as
                    // SQL null.
                    values.Append(o == null ? "null," : "'" + o.ToString().Replace("'", "''") + "',");
                }
                else
                {
                    values.Append(o + ",");
                }
            }
            string str = columns.ToString();
            // Drops the trailing comma. At least one non-ID property is needed, because an empty
            // builder gives Substring a length of -1 and it throws.
            str = str.Substring(0, str.Length - 1);
            sql += str;
            sql += ")VALUES(";
            str = values.ToString();
            str = str.Substring(0, str.Length - 1);
            // Example: if reflection lists Name "a'b" then Flag true on type X, this yields
            // "insert into X ([Name],[Flag])VALUES('a''b',1)" before the identity select is added.
            sql = sql + str + ")";
            // The new key is read back with SCOPE_IDENTITY() in the same batch, so it belongs to
            // this insert.
            return sql + " ; SELECT SCOPE_IDENTITY()";
        }
        //获取实体的ID
        internal static long FindItemId<T>(T item)
        {
            // -2 is returned when the type has no property named ID in any letter case; an ID
            // property holding null converts to 0.
            long id = -2;
            foreach (PropertyInfo info in item.GetType().GetProperties())
            {
                string name = info.Name;
                if (name.ToUpper() != "ID")
                    continue;
                object o = info.GetValue(item, null);
                id = Convert.ToInt64(o);
                break;
            }
            return id;
        }
        //更新sql
        internal string UpdateBase<T>(T entity)
        {
            // Unlike Append, this uses the compile-time type T, so the table name comes from T
            // even when entity is a subclass.
            Type type = typeof(T);

            string sql = "update " + type.Name + " set ";

            string columns = " ";

            string where = "";
            foreach (PropertyInfo item in type.GetProperties())
            {
                // The ID property only supplies the WHERE clause, so T needs one to limit the
                // update to a single row.
                if (item.Name.ToUpper() == "ID")
                {
                    where = " where ID = " + item.GetValue(entity, null);
                    continue;
                }
                else
                {
                    object o = new object();
                    o = item.GetValue(entity, null);
                    // Null properties are left out of SET, so columns whose property is null keep
                    // their stored values and are never set to NULL here.
                    if (o == null)
                    {
                        continue;
                    }
                    else
                    {
                        if (item.PropertyType.Name == "Boolean")
                        {

                            // Convert.ToBoolean turns the value into 1 or 0 so it can be written
                            // bare.
                            if (Convert.ToBoolean(o))
                            {
                                o = 1;
                            }
                            else
                            {
                                o = 0;
                            }
                        }

                        if (AppendSpr(item.PropertyType))
                        {

                            string old = columns;
                            // Quoted values have single quotes doubled; numeric and Boolean values
                            // are appended without quotes.
                            columns = old + "[" + item.Name + "] = '" + o.ToString().Replace("'", "''") + "'";
                        }
                        else
                        {
                            columns = columns + "[" + item.Name + "] = " + o;
                        }
                        columns += ",";
                    }
                }
            }

            // Removes the trailing comma. Example: ID 7, Name "x" and Tag null give "update T set
            // [Name] = 'x' where ID = 7", with Tag left unchanged.
            columns = columns.Remove(columns.Length - 1, 1);
            sql = sql + columns + where;
            return sql;
        }
        /// <summary>
        /// 添加实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Append<T>(item);
            // Returns what the engine's Append reports for the INSERT followed by the identity
            // select.
            return this._engine.Append(sql);
        }
        /// <summary>
        /// 修改某个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = UpdateBase<T>(item);
            // An affected count above zero returns the item's own ID; otherwise the method returns
            // -1.
            int i = _engine.Update(sql);
            long id = FindItemId<T>(item);
            if (i > 0)
            {
                return id;
            }
            return -1;
        }
        //获取实体的表名
        internal static string FindTableName<T>(T item)
        {
            string tableName = item.GetType().Name;
            return tableName;
        }
        /// <summary>
        /// 删除某个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Delete<T>(T item) where T : IModelContext
        {
            // Both the ID and the table come from the item; an item without an ID property gives
            // -2, and the statement then targets ID = -2.
            long id = FindItemId(item);

            string tableName = FindTableName(item);

            long a = _engine.Delete("delete " + tableName + " where ID = " + id);
            if (a > 0L)
            {
                return id;
            }
            return -1;
        }


        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public bbs_ht GetBBS_HT(int Id)
        {
            // Cached under this SQL; no matching row returns null.
            IList<bbs_ht> list = GetDatas<bbs_ht>("select * from bbs_ht where id= " + Id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        /// <summary>
        /// 获取回帖列表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataSet GetBBS_HTList(string id)
        {
            // Each reply is joined to its user and that user's group. The ftid filter sits in the
            // inner join's ON clause, which limits rows as a WHERE would. The id string passes
            // through XY.ToInt first, and the result is not cached.
            string sql = "select (h.Content) Content,(h.datetime)datetime,(u.Name)Name,(h.ftid)ftid,(h.userid) userid,h.id,(p.Name)pname from dbo.bbs_ht h inner join dbo.xy_users u on h.userid=u.ID inner join dbo.xy_group p on p.ID=u.[Group] and h.ftid=" + XY.ToInt(id);
            return _engine.QueryDataSet(sql);
        }
        /// <summary>
        /// 获取今日回帖数
        /// </summary>
        /// <returns></returns>
        public DataSet GetBBS_HTCount()
        {
            // Replies are counted whose datetime falls on the current day.
            string sql = "select count(*) count from bbs_ht where datediff(day,[datetime],getdate())=0";
            // Deleting the entry first makes GetDataSet query again, which then caches the fresh
            // count under the same key; without it the count could be up to thirty minutes old.
            XY.Cache.Delete(XY.MD5(sql));
            DataSet ds = this.GetDataSet(sql);
            return ds;
        }
        /// <summary>
        /// Each instance gets its own engine from EngineFactory.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
    }
}
