/*
 * Reads and writes xy_ShopArticle rows through one IDataBase created per instance. Delete builds
 * its own SQL, while Add and Update obtain SQL text from Factory.Produce and run it. GetDatas2 and
 * GetDatas1 run queries, map rows with DataTableToList, and keep the lists in XY.Cache under the
 * key XY.MD5 gives for the SQL. The article getters and the first GetLists add IsDelete=0, so
 * flagged rows are excluded there. The second GetLists builds title and day filters.
 */
using com.ixvavia.DB.Interface;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using com.ixvavia.model;
using System;

namespace com.ixvavia.database
{
    public class ShopArticle
    {
        /// <summary>
        /// Created when the instance is constructed and reused by every query and write of that
        /// instance.
        /// </summary>
        private IDataBase _engine = engine.EngineFactory.CreateEngine();

        //删除
        public virtual long Delete<T>(long id) where T : IModelContext
        {
            Type type = typeof(T);
            long num = 0L;
            // -999 deletes all rows of the table named after T; any other id targets a single row.
            num = id == -999L ? this._engine.Delete("delete " + type.Name) : this._engine.Delete("delete " + type.Name + " where ID = " + id);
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

        //更新
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // Returns the entity's ID as found by Factory.Produce.FindItemId when at least one row
            // changed, and -1 otherwise.
            string str = Factory.Produce.Update<T>(item);
            int num = this._engine.Update(str);
            long num2 = com.ixvavia.database.Factory.Produce.FindItemId<T>(item);
            if (num > 0)
            {
                return num2;
            }
            return -1L;
        }

        /// <summary>
        /// 获取自定义sql查询结果
        /// </summary>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            string transStr = XY.MD5(sql);
            // Identical SQL text returns the stored list without querying until the entry leaves
            // XY.Cache.
            object objStr = XY.Cache.Get(transStr);
            if (objStr == null)
            {
                DataTable dt = this._engine.Query(sql);
                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(transStr, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                return (List<T>)objStr;
            }
        }

        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
                pageIndex = 1;

            // Row numbering is by ID descending. Page n holds rows pageSize*(n-1)+1 to pageSize*n;
            // for example, size 10 and page 2 give rows 11 to 20.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string transStr = XY.MD5(sql);
            string countTrans = transStr + "_count";

            object objStr = XY.Cache.Get(transStr);
            if (objStr == null)
            {
                string countSql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

                DataTable dt = _engine.Query(sql);
                DataTable dtTotal = _engine.Query(countSql);
                try
                {
                    // If reading the first cell fails, the total becomes 0.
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
                // If the "_count" entry is gone, Convert.ToInt32(null) yields 0.
                count = Convert.ToInt32(countStr);
                return (IList<T>)objStr;
            }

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
                // Requires a public parameterless constructor on T. Every public property then
                // needs a same-named column in the table.
                object obj = assembly.CreateInstance(type.FullName);
                T entity = (T)obj;
                PropertyInfo[] properties = entity.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo in properties)
                {
                    string name = propertyInfo.Name;
                    if (propertyInfo.PropertyType.Name == "Boolean")
                    {
                        // A Boolean is false only for the text "0" or "False", so DBNull becomes
                        // true.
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

        private static string Esc(string value)
        {
            // Doubling quotes keeps the value inside one quoted literal, and null concatenates as
            // an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        public IList<xy_ShopArticle> GetShopArticle(int index)
        {
            // Returns the 15 newest non-deleted articles of one category. Because the result is
            // cached, new articles show only once a fresh entry is built.
            string strSql = "select top 15 * from xy_ShopArticle where IsDelete=0 and Category=" + index + " order by ID desc";
            return GetDatas2<xy_ShopArticle>(strSql);
        }

        public xy_ShopArticle GetArticle(int id)
        {
            // Returns null both for a missing ID and for an article flagged IsDelete.
            IList<xy_ShopArticle> ls = GetDatas2<xy_ShopArticle>("select * from xy_ShopArticle where IsDelete=0 and ID=" + id);
            if (ls.Count > 0)
                return ls[0];
            return null;
        }

        public IList<xy_ShopArticle> GetLists(int pageSize, int pageIndex, out int count)
        {
            return GetDatas1<xy_ShopArticle>("xy_ShopArticle", pageSize, pageIndex, " where IsDelete = 0  ", out count);
        }

        public IList<xy_ShopArticle> GetLists(int pageSize, int pageIndex, out int count,string title,string start)
        {
            // When title and start are both empty, wh stays empty and the listing has no WHERE
            // clause.
            string wh = "";
            if (!string.IsNullOrEmpty(title) && string.IsNullOrEmpty(start))
            {
                wh = "where IsDelete = 0 and Title like  '%" + Esc(title) + "%' ";
            }

            if (string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(start))
            {
                // start is text that SQL Server converts to a date. DATEDIFF by day equal to 0
                // keeps articles added on that calendar day at any time.
                wh = "where IsDelete = 0 and DATEDIFF(day,'" + Esc(start) + "',addTime)=0";
            }

            if (!string.IsNullOrEmpty(start) && !string.IsNullOrEmpty(title))
            {
                // With both filters set, rows must match the day and contain title anywhere in
                // Title.
                wh = "where IsDelete = 0 and DATEDIFF(day,'" + Esc(start) + "',addTime)=0 and Title like  '%" + Esc(title) + "%' ";
            }
            

            return GetDatas1<xy_ShopArticle>("xy_ShopArticle", pageSize, pageIndex, wh, out count);
        }

    }
}
