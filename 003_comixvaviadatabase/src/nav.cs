/*
 * Reads and writes navigation entries in xy_nav through _engine and keeps read results in XY.Cache
 * under XY.MD5 of the SQL, with a 30-minute TimeSpan. GetDatas3 lists the whole table named after
 * T in ascending id order, while GetDatas2 runs any given SELECT. Both map rows to models in
 * DataTableToList by matching column names to property names. GetNav, GetWebNav and GetList are
 * thin queries over these two. Add and Update hand SQL built by Factory.Produce to _engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.engine;
using com.ixvavia.DB.Interface;
using System.Data;
using com.ixvavia.model;
using System.Reflection;

namespace com.ixvavia.database
{
    public class nav
    {
        readonly IDataBase _engine = EngineFactory.CreateEngine();

        public IList<T> GetDatas3<T>() where T : IModelContext
        {
            Type type = typeof(T);
            // The table name is T's type name, so T must share its name with a table that has an
            // id column.
            string sql = "select * from " + type.Name + " order by id asc";
            string key = XY.MD5(sql);
            var reval = XY.Cache.Get(key);
            if (reval == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> models = DataTableToList<T>(dt);
                XY.Cache.Add(key, models, new TimeSpan(0, 30, 0));
                return models;
            }
            // On a hit the cached object is cast back to List<T>, the type DataTableToList builds.
            return (List<T>)reval;
        }

        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> models = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object o = assembly.CreateInstance(type.FullName);
                T model = (T)o;
                PropertyInfo[] properties = model.GetType().GetProperties();
                foreach (PropertyInfo info in properties)
                {
                    string name = info.Name;
                    // Only "0" or "false" in any case maps to false; a NULL column, whose text is
                    // empty, maps to true.
                    if (info.PropertyType.Name == "Boolean")
                    {
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            info.SetValue(model, false, null);
                        }
                        else
                        {
                            info.SetValue(model, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(name))
                        {
                            info.SetValue(model, null, null);
                        }
                        else
                        {

                            info.SetValue(model, dr[name], null);
                        }
                    }
                }
                models.Add(model);
            }
            return models;
        }

        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            string key = XY.MD5(sql);
            var reval = XY.Cache.Get(key);
            if (reval == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> models = DataTableToList<T>(dt);
                XY.Cache.Add(key, models, new TimeSpan(0, 30, 0));
                return models;
            }
            return (List<T>)reval;
        }

        public  virtual long Update<T>(T item)
             where T : IModelContext
        {
            string sql = Factory.Produce.Update(item);
            int i = _engine.Update(sql);

            long itemId = Factory.Produce.FindItemId(item);

            // Returns the item's own ID when a row changed, otherwise -1.
            if (i > 0)
            {
                return itemId;
            }

            return -1;
        }

        /// <summary>
        /// 根据name获取nav的model
        /// </summary>
        /// <param name="ename"></param>
        /// <returns></returns>
        public xy_nav GetNav(string ename)
        {
            // Single quotes are doubled so the name stays inside the literal; a null name is
            // searched as an empty string.
            var list = this.GetDatas2<xy_nav>("select * from xy_nav where EName='"+(ename ?? "").Replace("'", "''")+"'");
            if (list.Count > 0)
            {
                return list[0] as xy_nav;
            }
            return null;
        }

        /// <summary>
        /// 得到显示的nav
        /// </summary>
        /// <returns></returns>
        public IList<xy_nav> GetWebNav()
        {
            // The SQL text never varies, so every call checks the same cache key.
            return this.GetDatas2<xy_nav>("select * from xy_nav where IsShow=1");
        }
        /// <summary>
        /// 得到列表nav
        /// </summary>
        /// <returns></returns>
        public IList<xy_nav> GetList()
        {
            // Returns every xy_nav row ordered by id ascending, including rows with IsShow = 0.
            return this.GetDatas3<xy_nav>();
        }
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Factory.Produce.Append(item);

            return _engine.Append(sql);

        }
    }
}
