/*
 * Works with the xy_category table through a generic reflection mapper, and also offers generic
 * delete and add for any IModelContext type. Reads go through GetDatas2 or GetDatas3, which key
 * XY.Cache by XY.MD5 of the SQL text. On a null result they query _engine, map rows with
 * DataTableToList and store the list with a 30-minute TimeSpan. The category lookups build their
 * SQL from the arguments and return the first mapped row or null.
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
    public class Category
    {
        /// <summary>
        /// Each instance creates its own engine through EngineFactory when it is constructed.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>删除删除操作。</summary>
        /// <param name="id">MVC数据对象编号.</param>
        /// <returns>返回参数。</returns>
        public virtual long Delete<T>(long id) where T : IModelContext
        {
            Type type = typeof(T);
            long num = 0L;
            // The value -999 removes every row from the table named after T. Any other id deletes
            // only the row with that ID. The id passed in is returned when something was deleted,
            // and -1 otherwise.
            if (id == -999L)
            {
                num = this._engine.Delete("delete " + type.Name);
            }
            else
            {
                num = this._engine.Delete("delete " + type.Name + " where ID = " + id);
            }
            if (num > 0L)
            {
                return id;
            }
            return -1L;
        }

        /// <summary>
        /// Returns all rows of T's table ordered by the Indexes column, highest first, so T must
        /// have that column.
        /// </summary>
        public IList<T> GetDatas3<T>() where T : IModelContext
        {
            Type type = typeof(T);
            string sql = "select * from " + type.Name + " order by [Indexes] desc";
            // The variable holds the cache key derived from the SQL text, not a table name.
            string tableName = XY.MD5(sql);
            object cached = XY.Cache.Get(tableName);
            if (cached == null)
            {
                DataTable table = this._engine.Query(sql);
                IList<T> list = this.DataTableToList<T>(table);
                XY.Cache.Add(tableName, list, new TimeSpan(0, 30, 0));
                return list;
            }
            return (List<T>)cached;
        }

        /// <summary>
        /// Same reflection mapping as the other mappers. Each public property must have a column of
        /// the same name. Booleans are read from "0" or "false" text (anything else is true), nulls
        /// become null, and other values are assigned unconverted.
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
                    if (info.PropertyType.Name == "Boolean")
                    {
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

        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            string tableName = XY.MD5(sql);
            object cached = XY.Cache.Get(tableName);
            if (cached == null)
            {
                DataTable table = this._engine.Query(sql);
                IList<T> list = this.DataTableToList<T>(table);
                XY.Cache.Add(tableName, list, new TimeSpan(0, 30, 0));
                return list;
            }
            return (List<T>)cached;
        }

        public virtual long Add<T>(T item) where T : IModelContext
        {
            // The insert text is built by Factory.Produce.Append and executed on this class's own
            // engine.
            var content = database.Factory.Produce.Append<T>(item);
            return this._engine.Append(content);
        }

        public IList<xy_category> GetGroup()
        {
            return GetDatas3<xy_category>();
        }

        public bool HasGroup(string name)
        {
            // Single quotes in name are doubled before it goes into the literal. A null name
            // concatenates as empty, so it matches rows whose categoryName is the empty string.
            // Because GetDatas2 caches by SQL text, a category added after the first lookup may
            // not show here until that entry is gone.
            return GetDatas2<xy_category>("select * from xy_category where [categoryName]='" + (name == null ? null : name.Replace("'", "''")) + "'").Count > 0;
        }

        public xy_category GetCategoryByClass(string pageCrt)
        {
            // Returns the first category whose categoryClass equals pageCrt, or null when none
            // match. Quotes are doubled as in HasGroup.
            var list = GetDatas2<xy_category>("select * from xy_category where [categoryClass]='" + (pageCrt == null ? null : pageCrt.Replace("'", "''")) + "'");
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }

        public xy_category GetGroupByClassID(int ID)
        {
            // The integer is written inside quotes, so the comparison depends on the server
            // converting '5' to the ID column's type.
            var list = GetDatas2<xy_category>("select * from xy_category where [ID]='" +ID + "'");
            if (list.Count > 0)
            {
                return list[0];
            }
            else
            {
                return null;
            }
        }
    }
}
