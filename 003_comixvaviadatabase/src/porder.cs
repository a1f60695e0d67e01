/*
 * Manages orders in xy_porder: creating them from form values, paging and searching them, and
 * changing their state in bulk by comma-separated ID lists. Reads run through GetDatas123 (paged)
 * and GetDatas2 (unpaged), which cache mapped lists in XY.Cache under the MD5 of the SQL. The
 * paged GetDatas overload adds the isdelete filter before paging. Writes use Produce-built SQL or
 * raw UPDATE text on the instance's engine. ID lists pass through ToIdList, so only values
 * returned by XY.ToInt reach the IN clauses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;
using com.ixvavia.database.Factory;
using System.Reflection;
namespace com.ixvavia.database
{
    /// <summary>
    /// 订单管理
    /// </summary>
    public class porder
    {
        /// <summary>
        /// 修改数据库
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int Update(string sql)
        {
            // Returns the engine's affected-row count for the raw SQL.
            int i = _engine.Update(sql);
            try
            {
                return i;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// 修改某个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public long Update<T>(T item)
        {
            // Unlike Add, this has no IModelContext constraint. The ID comes from the item and is
            // returned only if a row was updated; otherwise -1 is returned.
            string sql = Produce.Update<T>(item);
            int i = _engine.Update(sql);
            long id = Produce.FindItemId<T>(item);
            if (i > 0)
            {
                return id;
            }
            return -1;
        }

        /// <summary>
        /// 添加实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // Returns what the engine's Append reports; AddOrders converts that value to int.
            string sql = Produce.Append<T>(item);
            return this._engine.Append(sql);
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
        public IList<T> GetDatas123<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Pages are 1-based; values below 1 become page 1.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            // Example: pageSize 15, pageIndex 4 keeps rows numbered above 45 by ID descending and
            // takes 15, i.e. rows 46 to 60.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string MD5key = XY.MD5(sql);
            // The count is stored beside the list under the key plus "_count", so a cache hit can
            // still fill the out parameter.
            string countKey = MD5key + "_count";
            object obj = XY.Cache.Get(MD5key);
            if (obj == null)
            {
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable dt = _engine.Query(sql);
                DataTable dtCount = _engine.Query(countsql);
                try
                {
                    // An empty or unconvertible count result becomes 0.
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
                // If only the count entry is absent, Convert.ToInt32(null) gives 0 while the
                // cached list is returned.
                object objcount = XY.Cache.Get(countKey);
                count = Convert.ToInt32(objcount);
                return (IList<T>)obj;
            }
        }
        //把一个表对象转换为一个数据实例
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            // Builds one T per row through its parameterless constructor and copies each public
            // property from the same-named column, which must exist.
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
                        // "0" or "false" in any letter case gives false; any other text gives
                        // true.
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
                        // DBNull sets null; other values are assigned unconverted, so column and
                        // property types must match.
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
        /// 没有分页的获取实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // MD5 of the SQL is the key; a miss stores the mapped list with a thirty-minute span,
            // and a hit casts it back to List<T>.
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

        /// <summary>
        /// Maps form values onto a new order: a, b, c and d fill iscancel, issend, isdelete and
        /// isautom in that order, and time is parsed with XY.ToDateTime.
        /// </summary>
        public int AddOrders(string time, string pName,
            int pID, int pNumber, int pWorth, int usernum, string uname,
                                string address, bool a, bool b, bool c, bool d, string state)
        {
            xy_porder xy_porder = new xy_porder
           
            {
                time = XY.ToDateTime(time),
                pName = pName,
                pID = pID,
                pNumber = pNumber,
                pWorth = pWorth,
                usernum = usernum,
                uname = uname,
                address = address,
                iscancel = a,
                issend = b,
                isdelete = c,
                isautom = d,
                state = state

            };
            // The Add result passes through XY.ToInt to fit the int return type.
            int IDAndCount = XY.ToInt(Add(xy_porder));
            return IDAndCount;
        }
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // Case-insensitive substring test. The GetList clauses already contain " where", so
            // they gain " and isdelete = 0 " and filter on isdelete twice with the same condition.
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby += " and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby += " where isdelete = 0 ";
            }
            // The clause is always paged over xy_porder.
            return GetDatas123<T>("xy_porder", pageSize, pageIndex, whereAndOrderby, out count);
        }
        /// <summary>
        /// 根据ID获取多实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public IList<T> GetDatas<T>(string id) where T : IModelContext
        {
            // Removes the last comma in id, which must contain one. "3,7," becomes "3,7", but
            // "3,7" would become "37". A string with no comma makes Remove throw, because
            // LastIndexOf returns -1.
            id = id.Remove(id.LastIndexOf(","), 1);
            // The result is cached under this SQL text like any GetDatas2 call.
            return GetDatas2<T>("select * from xy_porder  where ID in( " + ToIdList(id) + ")");
        }
        /// <summary>
        /// 发货
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int SendOrder(string id)
        {
            // Same last-comma removal as GetDatas<T>(string), with the same requirement that id
            // contains a comma.
            id = id.Remove(id.LastIndexOf(","), 1);
            // Orders already in the state UpdateOrder1 writes are left alone, and UpdateOrder1 in
            // turn skips orders in the state written here, so neither method overwrites the
            // other's state.
            return Update("update xy_porder set state='已发货' where state!='作废'and ID in(" + ToIdList(id) + ")");
        }
        /// <summary>
        /// 订单
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_porder GetAllOrder(int id)
        {
            // Runs the same SQL as GetOrder, so both share one cache entry; no match returns null.
            IList<xy_porder> list = GetDatas2<xy_porder>("select * from xy_porder where ID=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        /// <summary>
        /// 批量作废
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int UpdateOrder1(string id)
        {
            // Unlike SendOrder, the id string goes to ToIdList without its last comma removed.
            return Update("update xy_porder set state='作废' where ID in(" + ToIdList(id) + ") and state!='已发货' ");
        }
        /// <summary>
        /// 获取单个实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_porder GetOrder(int id)
        {
            // No matching order returns null.
            IList<xy_porder> list = GetDatas2<xy_porder>("select * from xy_porder where ID=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        /// <summary>
        /// 会员
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public IList<xy_porder> GetList(int pageSize, int pageIndex, out int count, string name)
        {
            // Quotes in name are doubled and a null name is treated as empty before the exact
            // uname match.
            return GetDatas<xy_porder>("xy_porder", pageSize, pageIndex, " where isdelete = 0  and uname='" + (name ?? "").Replace("'", "''") + "'", out count);
        }
        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_porder> GetList(int pageSize, int pageIndex, out int count)
        {
            return GetDatas<xy_porder>("xy_porder", pageSize, pageIndex, " where isdelete = 0 ", out count);
        }
        /// <summary>
        /// 查找
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <param name="str"></param>
        /// <param name="select"></param>
        /// <returns></returns>
        public IList<xy_porder> GetListSelect(int pageSize, int pageIndex, out int count, string str, string select)
        {
            string where = "";
            // Quotes are doubled once here for the three text branches.
            string safeStr = (str ?? "").Replace("'", "''");
            // select chooses the field: "1" matches product name by LIKE, "2" matches product ID,
            // "3" matches user name exactly and "4" matches state by LIKE. Any other value leaves
            // the clause empty, and GetDatas then supplies " where isdelete = 0 ".
            if (select == "1")
            {
                where = " where isdelete = 0 and pName like '%" + safeStr + "%'";
            }
            if (select == "2")
            {
                // Example: str "15" gives " where isdelete = 0 and pID= 15"; the number written is
                // the one XY.ToInt returns, not the raw text.
                int pid = XY.ToInt(str);
                where = " where isdelete = 0 and pID= " + pid + "";
            }
            if (select == "3")
            {
                where = " where isdelete = 0 and uname= '" + safeStr + "'";
            }
            if (select == "4")
            {
                where = " where isdelete = 0 and state like '%" + safeStr + "%'";
            }
            return GetDatas<xy_porder>("xy_porder", pageSize, pageIndex, where, out count);
        }

        /// <summary>
        /// 时间查询
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <param name="starttime1"></param>
        /// <param name="endtime1"></param>
        /// <returns></returns>
        public IList<xy_porder> GetListSelectT(int pageSize, int pageIndex, out int count, string starttime1, string endtime1)
        {
            string strWhere = "where isdelete = 0";
            DateTime _startTime;
            DateTime _entTime;
            // An empty start or end value leaves that side of the range open.
            if (!string.IsNullOrEmpty(starttime1))
            {
                _startTime = XY.ToDateTime(starttime1);
                // DATEDIFF by DAY ignores the time, so orders from the start day onward pass; the
                // parsed DateTime is written in its default string form.
                strWhere += " and DATEDIFF(DAY,'" + _startTime + "',time)>=0";
            }
            if (!string.IsNullOrEmpty(endtime1))
            {
                _entTime = XY.ToDateTime(endtime1);
                // This keeps orders on or before the end day, including those placed late on that
                // day.
                strWhere += " and DATEDIFF(DAY,'" + _entTime + "',time)<=0";
            }
            return GetDatas<xy_porder>("xy_porder", pageSize, pageIndex, strWhere, out count);
        }

        //把逗号分隔的编号转为数字列表
        private static string ToIdList(string ids)
        {
            // A null or empty list is returned unchanged.
            if (string.IsNullOrEmpty(ids))
            {
                return ids;
            }
            // Example: "4, 9" splits into "4" and " 9", each is trimmed and passed through
            // XY.ToInt, and the results are joined back as "4,9".
            return string.Join(",", ids.Split(',').Select(s => XY.ToInt(s.Trim())));
        }

        /// <summary>
        /// Each instance gets its own engine from EngineFactory.
        /// </summary>
        private IDataBase _engine = EngineFactory.CreateEngine();
        

    }
}
