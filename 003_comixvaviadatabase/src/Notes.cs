/*
 * Pages a user's records from xy_VitualProduct, xy_score_log and xy_notes, and inserts records
 * into xy_notes. Each listing method builds a where clause around the user id and hands it to
 * GetDatas, which pages by ID descending, keeps the page and its total count for 30 minutes under
 * keys from XY.MD5 of the SQL text, and maps rows to models with DataTableToList. Inserts go
 * through Add, which sends the statement from Produce.Append to the engine.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;

using com.ixvavia.database.Factory;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    public  class notes
    {
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        #region Common
        /// <summary>
        /// pageSize 20 and pageIndex 2 number rows by ID desc and return rows 21 to 40; a pageIndex
        /// of 0 or below is treated as 1. whereAndOrderby goes after the table name in both the
        /// page query and the count query.
        /// </summary>
        public virtual IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string cachekey = XY.MD5(sql);
            string rowcountcachekey = cachekey + "_count";
            object objClassById = XY.Cache.Get(cachekey);
            if (objClassById == null)
            {
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable ds = _engine.Query(sql);
                DataTable dsRowCount = _engine.Query(countsql);
                // An empty or unconvertible count result gives 0 rather than an exception.
                try
                {
                    count = Convert.ToInt32(dsRowCount.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
                var li = DataTableToList<T>(ds);
                XY.Cache.Add(cachekey, li, new TimeSpan(0, 30, 0));
                XY.Cache.Add(rowcountcachekey, count, new TimeSpan(0, 30, 0));
                return li;
            }
            else
            {
                // If the count entry is gone while the page is still stored, Convert.ToInt32(null)
                // makes count 0.
                object objClassById1 = XY.Cache.Get(rowcountcachekey);
                count = Convert.ToInt32(objClassById1);
                return (IList<T>)(objClassById);
            }
        }

        
        /// <summary>
        /// Returns whatever the engine's Append returns for the Produce.Append statement; AddNotes
        /// passes it through XY.ToInt.
        /// </summary>
        public  virtual long Add<T>(T item) where T : IModelContext
        {
            var s = Produce.Append<T>(item);
            return _engine.Append(s);
        }
        /// <summary>
        /// Same row-to-object mapping as in Games: every public property needs a like-named column,
        /// booleans are false for the text 0 or FALSE and true otherwise, DBNull gives null, and
        /// other values are assigned without conversion.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);

            Assembly ass = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object obj = ass.CreateInstance(type.FullName);
                T t = (T)obj;
                PropertyInfo[] pis = t.GetType().GetProperties();
                foreach (PropertyInfo pi in pis)
                {
                    string name = pi.Name;
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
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
                        if (dr.IsNull(name))
                        {
                            pi.SetValue(t, null, null);
                        }
                        else
                        {
                            pi.SetValue(t, dr[name], null);
                        }

                    }
                }
                list.Add(t);
            }
            return list;
        }

        #endregion
        #region 虚拟商品

        public IList<xy_VitualProduct> GetNotesk(int pageSize, int pageIndex, out int count,int id)
        {
            
            // sendUser is compared as quoted text, so the int id is turned into a string first.
            string userid=id.ToString();
            return GetDatas<xy_VitualProduct>("xy_VitualProduct", pageSize, pageIndex, " where isSend=1 and sendUser='" + userid + "' " , out count);
        }

        #endregion

        #region 积分日志
        public IList<xy_score_log> GetScoreNotes(int pageSize, int pageIndex, out int count, int id)
        {
            // Keeps this user's score rows and skips those whose Info contains 经验; the int id is
            // concatenated unquoted.
            return GetDatas<xy_score_log>("xy_score_log", pageSize, pageIndex, " where Info not like '%经验%' and  UserId=" + id + " ", out count);
        }
        #endregion

        #region 提现日志
        public IList<xy_notes> GetNotes(int pageSize, int pageIndex, out int count, int id)
        {
            // Lists one user's xy_notes rows, newest ID first.
            return GetDatas<xy_notes>("xy_notes", pageSize, pageIndex, " where uID=" + id + " ", out count);
        }
        #endregion

        /// <summary>
        /// 添加提现记录
        /// </summary>
        /// <returns></returns>
        public int AddNotes(string pName, int pNumber, string time, int uID, int scoredown, int score)
        {
            // time arrives as text and is passed through XY.ToDateTime before the record is built.
            var item = new com.ixvavia.model.xy_notes()
            {
                pName = pName, 
                pNumber = pNumber,
                time = XY.ToDateTime(time),
                uID = uID,
                scoredown = scoredown,
                score = score
            };
            // The value Add returns is passed through XY.ToInt and handed back to the caller.
            int id = XY.ToInt(Add(item));
            return id;
        }
    }
}
