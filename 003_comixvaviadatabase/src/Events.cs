/*
 * Deletes, inserts and reads rows through one IDataBase created when the instance is constructed.
 * Delete builds its SQL from T's type name, while Add gets its INSERT text from
 * Factory.Produce.Append. GetDatas1 and GetDatas2 run queries, map the rows with DataTableToList,
 * and keep the lists in XY.Cache keyed by XY.MD5 of the SQL. The public GetDatas overloads fix the
 * query to xy_events, one by ID and one paged.
 */
using com.ixvavia.DB.Interface;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using com.ixvavia.model;
using System;

namespace com.ixvavia.database
{
    //活动操作
    public class Events
    {
        /// <summary>
        /// Created once per Events instance and shared by every method of that instance.
        /// </summary>
        private readonly IDataBase _engine = engine.EngineFactory.CreateEngine();

        //删除
        public virtual long Delete<T>(long id) where T : IModelContext
        {
            Type type = typeof(T);
            long num = 0L;
            // The id -999 deletes every row of the table named after T. Any other id deletes only
            // the row with that ID.
            num = id == -999L ? this._engine.Delete("delete " + type.Name) : this._engine.Delete("delete " + type.Name + " where ID = " + id);
            // On success the requested id is returned, which is -999 for the delete-all case;
            // otherwise -1 is returned.
            if (num > 0L)
            {
                return id;
            }
            return -1L;
        }

        //添加
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Factory.Produce.Append<T>(item);
            return this._engine.Append(sql);
        }

        /// <summary>
        /// 转化为列表
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            Type type = typeof(T);
            //当前的程序集
            Assembly assembly = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                // Assembly.CreateInstance looks T up by full name in T's own assembly and uses its
                // public parameterless constructor.
                object obj = assembly.CreateInstance(type.FullName);
                T entity = (T)obj;
                PropertyInfo[] properties = entity.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo in properties)
                {
                    string name = propertyInfo.Name;
                    if (propertyInfo.PropertyType.Name == "Boolean")
                    {
                        // Only the text "0" or "False" maps to false; DBNull, whose text is empty,
                        // maps to true.
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            propertyInfo.SetValue(entity, false, null);
                        }
                        else
                        {
                            propertyInfo.SetValue(entity, true, null);
                        }
                    }
                    else
                    {
                        if (row.IsNull(name))
                        {
                            propertyInfo.SetValue(entity, null, null);
                        }
                        else
                        {
                            propertyInfo.SetValue(entity, row[name], null);
                        }
                    }
                }
                 
                list.Add(entity);
            }
            return list;
        }

        /// <summary>
        /// 获取自定义sql查询结果
        /// </summary>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Values below 1 become page 1, so the offset pageSize*(pageIndex-1) starts at 0.
            if (pageIndex <= 0)
                pageIndex = 1;

            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string transStr = XY.MD5(sql);
            string countTrans = transStr + "_count";

            // A hit returns the stored list and its "_count" entry without running either query.
            object objStr = XY.Cache.Get(transStr);
            if (objStr == null)
            {
                string countSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable dt = _engine.Query(sql);
                DataTable dtTotal = _engine.Query(countSql);
                try
                {
                    count = Convert.ToInt32(dtTotal.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }

                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(transStr, list, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countTrans, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                object countStr = XY.Cache.Get(countTrans);
                count = Convert.ToInt32(countStr);
                return (IList<T>)objStr;
            }

        }

        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // The cache key is derived from the SQL text alone, so identical SQL reuses the stored
            // list.
            string transStr = XY.MD5(sql);
            object objStr = XY.Cache.Get(transStr);
            if (objStr == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(transStr, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                return (List<T>)objStr;
            }
        }

        public IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // The argument is an ID in text form and must parse as a long, or long.Parse throws
            // FormatException. Example: "42" queries xy_events where ID = 42.
            return this.GetDatas2<T>("select * from xy_events where ID = " + long.Parse(sql));
        }

        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Paging always runs against xy_events, ordered by ID descending.
            return this.GetDatas1<T>("xy_events", pageSize, pageIndex, whereAndOrderby, out count);
        }
    }
}
