/*
 * Reads, adds and deletes rows of model tables, naming each table after the model type. GetDatas2
 * runs given SQL and GetDatas3 reads a whole table. Both check XY.Cache under XY.MD5 of the SQL
 * text, query the shared IDataBase when that returns null, map the result with DataTableToList and
 * store the list with a 30-minute TimeSpan. Delete works from an id, and Add takes its SQL from
 * Factory.Produce.Append. The xy_category methods at the end wrap these readers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.database;
using com.ixvavia.database.Factory;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    public class huodongguanli
    {
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        #region 公共方法区域

        public virtual long Delete<T>(long id) where T : IModelContext
        {
            Type type = typeof(T);
            long result = 0;
            // -999 means delete every row of the table named by typeof(T).Name; any other value
            // deletes the row with that ID. The id, -999 included, is returned when rows were
            // affected, and -1 otherwise.
            if (id == -999)
            {
                result = _engine.Delete("delete " + type.Name);
            }
            else
            {
                result = _engine.Delete("delete " + type.Name + " where ID = " + id);
            }
            if (result > 0)
            {
                return id;
            }
            return -1;
        }
        public IList<T> GetDatas3<T>() where T : IModelContext
        {
            Type type = typeof(T);
            // Whole-table read, highest id first; while the cached list is found, rows added since
            // are not re-read.
            string sql = "select * from " + type.Name + " order by id desc";

            string md5Key = XY.MD5(sql);

            object cacheData = XY.Cache.Get(md5Key);
            if (cacheData == null)
            {
                DataTable dataTable = _engine.Query(sql);

                IList<T> list = DataTableToList<T>(dataTable);

                XY.Cache.Add(md5Key, list, new TimeSpan(0, 30, 0));

                return list;
            }
            else
            {
                return (List<T>)cacheData;
            }
        }
        /// <summary>
        /// DataTable装换为List
        /// </summary>
        /// <param name="table">DataTable</param>
        /// <returns>IList</returns>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Each public property of T needs a same-named column; values are set unconverted, and
            // DBNull becomes null except for Booleans.
            Type t = typeof(T);

            Assembly asm = Assembly.GetAssembly(t);

            IList<T> list = new List<T>(); ;
            foreach (DataRow dr in table.Rows)
            {
                object item = asm.CreateInstance(t.FullName);
                T obj = (T)item;
                PropertyInfo[] pis = obj.GetType().GetProperties();
                foreach (PropertyInfo pi in pis)
                {
                    string name = pi.Name;
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        // Only "0" or "FALSE" in any case give false; an empty DBNull cell gives
                        // true.
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(obj, false, null);
                        }
                        else
                        {
                            pi.SetValue(obj, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(name))
                        {
                            pi.SetValue(obj, null, null);
                        }
                        else
                        {
                            pi.SetValue(obj, dr[name], null);
                        }
                    }
                }
                list.Add(obj);
            }
            return list;
        }
        #region IQuery 成员
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // Keyed by the SQL text alone, so calls with identical SQL share one entry.
            string md5Key = XY.MD5(sql);

            object cacheData = XY.Cache.Get(md5Key);
            if (cacheData == null)
            {
                DataTable dataTable = _engine.Query(sql);

                IList<T> list = DataTableToList<T>(dataTable);

                XY.Cache.Add(md5Key, list, new TimeSpan(0, 30, 0));

                return list;
            }
            else
            {
                return (List<T>)cacheData;
            }
        }
        #endregion

        #endregion

        #region IUpdateable 成员

        public virtual long Add<T>(T item) where T : IModelContext
        {
            // The INSERT text comes from Factory.Produce.Append, and the value returned is
            // whatever _engine.Append reports.
            string sql = Factory.Produce.Append(item);

            return _engine.Append(sql);
        }

        #endregion


        #region ICategory 成员
        public IList<xy_category> GetGroup()
        {
            // Every xy_category row, highest id first, through the cached whole-table read.
            return GetDatas3<xy_category>();
        }
        /// <summary>
        /// 判断分组是否存在
        /// </summary>
        public bool HasGroup(string name)
        {
            // True when at least one category has that name; quotes are doubled and null is
            // treated as empty. The answer is cached per name like other reads.
            return GetDatas2<xy_category>("select * from xy_category where [categoryName]='" + (name ?? "").Replace("'", "''") + "'").Count > 0;
        }

        /// <summary>
        /// 获取分类
        /// </summary>
        public xy_category GetCategoryByClass(string pageCrt)
        {
            // Returns the first category with that class, or null when none matches.
            IList<xy_category> list = GetDatas2<xy_category>("select * from xy_category where [categoryClass]='" + (pageCrt ?? "").Replace("'", "''") + "'");
            if (list.Count > 0)
            {
                return list[0];
            }

            return null;
        }
        #endregion
    }
}
