/*
 * Reads and writes user-group rows through _engine and keeps read results in XY.Cache, under a key
 * that XY.MD5 derives from the SQL text. Each read checks XY.Cache first. It queries only when
 * XY.Cache.Get returns null, then stores the new result with a 30-minute TimeSpan. DataTableToList
 * turns query rows into model objects by matching column names to public property names. Deleting
 * a group deletes the row first. Only when that succeeds are the group's users moved to the group
 * named 'guest'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.engine;
using System.Collections;
using com.ixvavia.DB.Interface;
using System.Data;
using System.Reflection;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    public class Group
    {
        /// <summary>
        /// Created once per Group instance by the field initializer; every statement in this class
        /// goes through it.
        /// </summary>
        readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// 得到一个数据对象
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public  virtual object GetObject(string sql)
        {
            // The key depends only on the SQL text, so GetObject, GetObject1 and GetDatas2 read
            // and write the same entry for identical SQL.
            string key = XY.MD5(sql);
            var reval = XY.Cache.Get(key);
            // A null from XY.Cache.Get counts as a miss, so the query runs again.
            if (reval == null)
            {
                DataTable dt = _engine.Query(sql);
                // An empty result is not cached, so a query that finds no row runs again on every
                // call and returns null each time.
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                // Only the first column of the first row is kept. A database NULL arrives as
                // DBNull.Value rather than null, so it is cached and returned as DBNull.Value.
                XY.Cache.Add(key, dt.Rows[0][0], new TimeSpan(0, 30, 0));

                try
                {
                    return dt.Rows[0][0];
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
                    return reval;
                }
                catch
                {
                    return null;
                }
            }
        }  

        /// <summary>
        /// Returns the item's own ID when the statement changed at least one row, otherwise -1. The
        /// ID is read from the item by Factory.Produce.FindItemId, not from the database.
        /// </summary>
        public  virtual long Update<T>(T item)
             where T : IModelContext
        {
            string sql = Factory.Produce.Update(item);
            int i = _engine.Update(sql);

            long itemId = Factory.Produce.FindItemId(item);

            if (i > 0)
            {
                return itemId;
            }

            return -1;
        }

        /// <summary>
        /// Returns whatever _engine.Append gives for the statement built by Factory.Produce.Append.
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Factory.Produce.Append(item);

            return _engine.Append(sql);

        }

        /// <summary>
        /// Builds one T per row with Assembly.CreateInstance, so T needs a public parameterless
        /// constructor. Every public property of T must have a column of the same name, or dr[name]
        /// throws.
        /// </summary>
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
                    // Type.Name is compared, so only bool properties take this path; bool? reports
                    // Nullable`1 and goes to the else branch. Only "0" or "false" in any case
                    // gives false. Anything else gives true, including a NULL column, whose text
                    // is empty.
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

                            // The column value is assigned without conversion, so its runtime type
                            // must match the property type.
                            info.SetValue(model, dr[name], null);
                        }
                    }
                }
                models.Add(model);
            }
            return models;
        }  

        /// <summary>
        /// 得到一个数据对象
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual object GetObject1(string sql)
        {
            // Same steps as GetObject. Because both key on the SQL text alone, a value cached by
            // one is returned by the other.
            string key = XY.MD5(sql);
            var reval = XY.Cache.Get(key);
            if (reval == null)
            {
                DataTable dt = _engine.Query(sql);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                XY.Cache.Add(key, dt.Rows[0][0], new TimeSpan(0, 30, 0));

                try
                {
                    return dt.Rows[0][0];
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
                    return reval;
                }
                catch
                {
                    return null;
                }
            }
        }


        /*以下为page相关*/

        public IList<T> GetDatas1<T>(string tableName,
    int pageSize,
    int pageIndex,
    string whereAndOrderby,
    out int count) where T : IModelContext
        {
            // Example: pageSize 10 and pageIndex 3 number rows by ID descending and keep row > 10
            // * (3 - 1) = 20, so TOP 10 returns rows 21 to 30. A pageIndex of 0 or below becomes 1
            // and starts at row 1.
            if (pageIndex <= 0) pageIndex = 1;
            //存储准结果
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a" +
                " where a.row >( {4} * ({5}-1))",
                pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);


            string key = XY.MD5(sql);//生成结果key

            // The total is cached beside the page under the page key plus "_count", so a later hit
            // can fill count without a query.
            string countKey = key + "_count";
            var reval = XY.Cache.Get(key);
            if (reval == null)
            {
                //生成总记录数的sql,并存储起来
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                // whereAndOrderby is placed verbatim after the table name in both statements, so
                // it has to be valid SQL in each position.
                DataTable dtre = _engine.Query(sql);
                DataTable dtct = _engine.Query(countsql);

                // A count result with no row, or with a value Convert.ToInt32 rejects, leaves
                // count at 0.
                try
                {
                    count = Convert.ToInt32(dtct.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }

                IList<T> models = DataTableToList<T>(dtre);
                //加进缓存
                XY.Cache.Add(key, models, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));

                return models;
            }
            else
            {
                //从缓存中获取总数
                var tmp = XY.Cache.Get(countKey);
                // If the _count entry is missing, Convert.ToInt32(null) yields 0. Count can then
                // read 0 while the page list still comes from the cache.
                count = Convert.ToInt32(tmp);

                return (IList<T>)reval;
            }
        }

        /// <summary>
        /// Caches the mapped list rather than the DataTable. On a hit the stored object is cast
        /// back to List&lt;T&gt;, which matches what DataTableToList builds.
        /// </summary>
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

        public virtual long Delete1<T>(long id)
         where T : IModelContext
        {
            Type type = typeof(T);

            long i = 0;
            // An id of -999 deletes every row of the table named after T; any other id deletes
            // only the row with that ID. On success the id passed in is returned, so -999 itself;
            // on failure the method returns -1.
            if (id == -999)
            {
                i = _engine.Delete("delete " + type.Name);
            }
            else
            {
                i = _engine.Delete("delete " + type.Name + " where ID = " + id);
            }
            if (i > 0)
            {
                return id;
            }
            return -1;
        }

        /// <summary>
        /// 复杂sql语句，更新，插入或删除，全部表
        /// </summary>
        /// <param name="selSql"></param>
        /// <returns></returns>
        public virtual int EngineSql(string selSql)
        {
            // Any statement is sent through _engine.Delete, and its long result is cast to int.
            return (int)_engine.Delete(selSql);
        }


        public long Delete<T>(long id)
            where T : IModelContext
        {
            // Only a positive result reaches the user move. The -999 case returns -999 from
            // Delete1, fails the > 0 test, and makes this method return -1.
            long i = Delete1<T>(id);

            // Users whose [Group] equals the deleted id are set to the id of the group named
            // 'guest'. If no such group exists, the scalar subquery yields NULL and their [Group]
            // becomes NULL.
            if (i > 0)
            {
                //修改受影响的数据
                EngineSql(" update xy_users set [Group]=(select id from xy_group where Name='guest') where [Group]=" + id);

                return i;

            }
            return -1;
        }


        #region 获取Group

        /// <summary>
        /// 获取Group
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_group GetGroupById(int id)
        {
            // XY.Cache.Clear() is called before every lookup here, which GetGroupByName does not
            // do. The id is an int, so it enters the SQL as digits.
            XY.Cache.Clear();
            var list = this.GetDatas2<xy_group>("select * from xy_group where id=" + id);
            if (list.Count > 0)
            {
                xy_group group = list[0] as xy_group;
                return group;
            }
            return null;
        }

        public xy_group GetGroupByName(string name)
        {
            // Single quotes are doubled so the name stays inside the SQL literal; a null name is
            // searched as an empty string.
            var list = GetDatas2<xy_group>("select * from xy_group where name='" + (name ?? "").Replace("'", "''") + "'");
            if (list.Count > 0)
            {
                return list[0] as xy_group;
            }
            return null;
        }
        #endregion


        #region for page

        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // The tableName argument is not used: paging always runs against xy_group, with ID
            // descending as the fixed order.
            return this.GetDatas1<T>("xy_group", pageSize, pageIndex, whereAndOrderby, out count);
        }

        #endregion


        /// <summary>
        /// 得到游客用户组代码
        /// </summary>
        /// <returns></returns>
        public int GuestGroup()
        {
            // When no 'guest' row exists, GetObject1 returns null, and XY.ToInt receives that
            // null.
            return XY.ToInt(GetObject1("select ID from xy_group where [name]='guest'"));
        }

    }



}
