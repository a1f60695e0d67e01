/*
 * Manages rows of xy_VitualProduct, whose codes are linked to a product by pId and flagged by
 * isSend, and lists card-category products from xy_product. Cached reads go through GetDatas2 (any
 * SQL) and GetDatas1 (paged). Both key XY.Cache by the MD5 of the SQL and map rows to models with
 * DataTableToList. GetVitualProduct instead queries the engine directly for the next unsent code.
 * Updates run Produce-built SQL on the instance's engine and return the item's ID or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.model;
using System.Data;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.database.Factory;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    /// <summary>
    /// 虚拟产品管理
    /// </summary>
    public class VitualProduct
    {
        /// <summary>
        /// 没有分页的获取实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // The key is the MD5 of the exact SQL; on a miss the list is stored with a
            // thirty-minute span, and a hit returns the stored list cast back to List<T>.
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
            // Builds one T per row through its parameterless constructor and copies each public
            // property from the same-named column; a missing column for any property makes the row
            // indexer throw.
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

                    // "0" or "false" in any letter case gives false; any other text gives true.
                    if (item.PropertyType.Name == "Boolean")
                    {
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
                        // DBNull sets the property to null; other values go in unconverted, so
                        // column and property types must already match.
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
        /// 带分页的获取实体
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="tableName"></param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="pageIndex">当前页</param>
        /// <param name="strWhere">条件</param>
        /// <param name="count">总记录数</param>
        /// <returns></returns>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Pages are 1-based; values below 1 become page 1.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            // Example: pageSize 20, pageIndex 2 keeps rows numbered above 20 by ID descending and
            // takes 20, giving rows 21 to 40.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string MD5key = XY.MD5(sql);
            // The count shares the list's key plus "_count", so a cache hit can still fill the out
            // parameter.
            string countKey = MD5key + "_count";
            object obj = XY.Cache.Get(MD5key);
            if (obj == null)
            {
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable dt = _engine.Query(sql);
                DataTable dtCount = _engine.Query(countsql);
                try
                {
                    // A missing or unconvertible count becomes 0.
                    count = Convert.ToInt32(dtCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> ilist = DataTableToList<T>(dt);
                XY.Cache.Add(MD5key, ilist, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countKey, count, new TimeSpan(0, 30, 0));
                return ilist;
            }
            else
            {
                object objcount = XY.Cache.Get(countKey);
                // If only the count entry is absent, Convert.ToInt32(null) gives 0 alongside the
                // cached list.
                count = Convert.ToInt32(objcount);
                return (IList<T>)obj;
            }
        }
        //修改
        public virtual long Update<T>(T item) where T : IModelContext
        {
            // An affected count above zero returns the ID read back from the item; otherwise the
            // method returns -1.
            string sql = Produce.Update<T>(item);
            int i = _engine.Update(sql);
            long id = Produce.FindItemId<T>(item);
            if (i > 0)
            {
                return id;
            }
            return -1;
        }
        //获取卡类产品

        public IList<xy_product> GetProductName()
        {
            // Lists non-deleted xy_product rows whose what column equals the fixed category
            // literal, cached like any GetDatas2 query.
            return GetDatas2<xy_product>("select * from xy_product where what='卡类' and isdelete=0");
        }

        //获取SKd
        public xy_VitualProduct GetVitualProduct(int id)
        {
            // The card code with the lowest ID that is not yet sent is returned. This reads the
            // database directly, without the thirty-minute cache, so a code marked as sent is not returned again.
            DataTable dt = _engine.Query("select top 1* from xy_VitualProduct where pId=" + id + " and isSend=0 order by ID asc");
            // The list holds at most one row because of top 1; when no unsent code is left, null
            // is returned.
            IList<xy_VitualProduct> list = DataTableToList<xy_VitualProduct>(dt);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// 会员中心
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="whereAndOrderby"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Case-insensitive substring test: if "where" appears anywhere in the clause, the
            // deletion filter is joined with "and"; otherwise a WHERE clause is started.
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby += " and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby += " where isdelete = 0 ";
            }
            // The filtered clause is always paged over xy_VitualProduct.
            return GetDatas1<T>("xy_VitualProduct", pageSize, pageIndex, whereAndOrderby, out count);
        }

        /// <summary>
        /// 获取套货
        /// </summary>
        /// <returns></returns>
        public IList<T> GetDatas<T>() where T : IModelContext
        {
            // Returns codes already sent (isSend=1) and not deleted; a repeated call returns the
            // cached list while the entry for this fixed SQL exists.
            return GetDatas2<T>("select * from xy_VitualProduct  where isSend=1 and isdelete=0");
        }

        public IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            // Runs caller-supplied SQL through the same MD5-keyed cache; T's properties must match
            // the selected columns.
            return GetDatas2<T>(sql);
        }
        /// <summary>
        /// 列表带分页1
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public IList<xy_VitualProduct> GetVlist(int pageSize, int pageIndex, out int count,string name)
        {
            // Quotes in name are doubled and a null name is treated as an empty one before the
            // exact Name match.
            return GetDatas1<xy_VitualProduct>("xy_VitualProduct", pageSize, pageIndex, "where Name='"+(name ?? "").Replace("'", "''")+"' and isdelete = 0", out count);
        }
        /// <summary>
        /// 列表带分页2
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_VitualProduct> GetVlist(int pageSize, int pageIndex, out int count)
        {
            // Same paging over all non-deleted rows, with no name filter.
            return GetDatas1<xy_VitualProduct>("xy_VitualProduct", pageSize, pageIndex,"where isdelete = 0", out count);
        }
        /// <summary>
        /// Each instance gets its own engine from EngineFactory.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
    }
}
