/*
 * Stores and reads users' delivery addresses in xy_sendaddress through an IDataBase engine.
 * Lookups run through GetDatas2 and paging through GetDatas1. Both cache mapped lists in XY.Cache
 * under XY.MD5 of the SQL text and map rows with the local DataTableToList. Inserts and updates
 * are built by Produce. Delete runs whatever statement text it receives, and UpdateOther, DelAdd
 * and DelAddByUId use it for their UPDATE and DELETE commands.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Data.SqlClient;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using System.Linq;
using com.ixvavia.engine;
using System.Collections;
using com.ixvavia.database.Factory;

namespace com.ixvavia.database
{
    public class sendaddress
    {
        readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// 更新
        /// </summary>
        public long Update<T>(T item)
        {

            string sql = Produce.Update(item);
            int r = _engine.Update(sql);

            // The result is the item's ID when at least one row changed, otherwise -1.
            long id = Produce.FindItemId<T>(item);

            if (r > 0)
                return id;
            else
                return -1;
        }


        /// <summary>
        /// 删除sql语句为，delete * from table where condition
        /// </summary>		
        public int Delete(string sql)
        {
            // The engine's result passes through XY.ToInt, and the statement need not be a DELETE.
            int i = XY.ToInt(_engine.Delete(sql));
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
        /// 添加用户
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            string sql = Produce.Append(item);
            long i = _engine.Append(sql);
            return i;
        }
        /// <summary>
        /// 获取所有数据集方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // A hit is returned as the cached List<T>; a miss queries, maps with the local
            // DataTableToList and caches with a 30-minute TimeSpan.
            var key = XY.MD5(sql);
            var cache = XY.Cache.Get(key);
            if (cache == null)
            {
                DataTable table = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(table);
                //缓存数据
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                return ((List<T>)cache);
            }
        }
        /// <summary>
        /// 数据分页方法带数据缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">每页数据数量</param>
        /// <param name="pageIndex">当前页码</param>
        /// <param name="whereAndOrderby">查询条件</param>       
        /// <param name="count">总数据量</param>
        /// <returns></returns>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
                pageIndex = 1;

            var oder = "ID";
            // Rows are numbered by ID descending and pageSize 5 with pageIndex 2 filters a.row >
            // 5, returning rows 6 to 10. The clause follows the table name directly.
            string sql = string.Format(@"select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                                      pageSize, oder, tableName, whereAndOrderby, pageSize, pageIndex);
            var key = XY.MD5(sql);
            var key1 = key + "_count";
            var cache = XY.Cache.Get(key);
           
            if (cache == null)
            {
                string countsql = string.Format(@"select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable table = _engine.Query(sql);
                DataTable tableCount = _engine.Query(countsql);
                try
                {
                    count = Convert.ToInt32(tableCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                IList<T> list = DataTableToList<T>(table);
                //缓存数据
                XY.Cache.Add(key, list, new TimeSpan(0, 30, 0));
                //缓存分页数据
                XY.Cache.Add(key1, count, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {
                // On a hit the count comes from the '_count' entry, or is 0 when that entry is
                // gone.
                var cache1 = XY.Cache.Get(key1);
                count = Convert.ToInt32(cache1);
                return ((IList<T>)cache);
            }
        }


        #region SQL数据集转List方法
        /// <summary>
        /// DataTable转List类以及属性值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            Type type = typeof(T);
            Assembly assembly = Assembly.GetAssembly(type);
            //创建一个泛型集合   
            IList<T> ts = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                //创建具体对象   
                object obj = assembly.CreateInstance(type.FullName);
                //创建泛型对象   
                T t = (T)obj;
                //获取类中的所有公共属性   
                PropertyInfo[] pis = t.GetType().GetProperties();
                // Every public property of T needs a same-named column in the query result, or the
                // DataRow indexer throws ArgumentException.
                foreach (PropertyInfo pi in pis)
                {
                    string tempName = pi.Name;
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        if (dr[tempName].ToString().ToUpper() == "0" || dr[tempName].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(t, false, null);
                        }
                        else
                        {
                            pi.SetValue(t, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(tempName))
                        {
                            pi.SetValue(t, null, null);
                        }
                        else
                        {
                            //设置给定对象的属性   
                            pi.SetValue(t, dr[tempName], null);
                        }
                    }
                }
                ts.Add(t);
            }
            return ts;
        }
        #endregion
        public xy_sendaddress UGetAdd(string id)
        {
            var wdid = XY.ToInt(id);
            // When several addresses are flagged default, the one with the highest ID is picked.
            var list = GetDatas2<xy_sendaddress>("select top 1* from xy_sendaddress where isdefault=1 and uID=" + wdid + " order by ID desc");
            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }
        public xy_sendaddress GetAdd(string id, int uid)
        {
            var wdid = XY.ToInt(id);

            // Requiring uID as well as ID means an address ID that belongs to another user returns
            // null.
            var list = GetDatas2<xy_sendaddress>("select * from xy_sendaddress where ID=" + wdid + " and uID=" + uid);

            if (list.Count > 0)
            {
                return list[0];
            }
            else
                return null;
        }
        public int UpdateOther(int id)
        {
            // Clears the default flag on every address of user id through Delete, which runs any
            // statement, and returns the converted engine result.
            var s = Delete("Update xy_sendaddress set isdefault=0 where uID=" + id);
            return s;
        }
        public int DelAdd(string id)
        {
            var wdid = XY.ToInt(id);
            // Removes by ID alone, whereas DelAddByUId also requires the owner's uID.
            var s = Delete("delete from xy_sendaddress where ID=" + wdid);
            return s;
        }
        public int DelAddByUId(string id,int uid)
        {
            var wdid = XY.ToInt(id);
            var s = Delete("delete from xy_sendaddress where ID=" + wdid + " and uID="+uid);
            return s;
        }

        public IList<xy_sendaddress> GetAdd(int pageSize, int pageIndex, out int count, int id)
        {
            // Pages one user's addresses, highest ID first.
            return GetDatas1<xy_sendaddress>("xy_sendaddress", pageSize, pageIndex, " where uID="+id+" ", out count);
        }

        public bool add(string name, string address, string phone,string zcode, int uID, bool isdefault)
        {
            // Inserts through a separate sendaddress instance with its own engine. The new ID is
            // not passed on, and the method returns true whenever Add completes without throwing.
            sendaddress sa = new sendaddress();
            xy_sendaddress xy = new xy_sendaddress()
            {
                uID = uID,
                name = name,
                address = address,
                phone = phone,
                zcode=zcode,
                isdefault = isdefault
            };
            long newId = sa.Add<xy_sendaddress>(xy);
            return true;
        }


      
    }
}
