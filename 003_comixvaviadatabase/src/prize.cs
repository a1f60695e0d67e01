/*
 * Reads and writes prize definitions in xy_prize and prize records in xy_prize_notes. Most reads
 * go through GetObject, GetDatas1, GetDatas2, GetDatas3 or GetDatas4. These build the SQL text,
 * use XY.MD5 of that text as a key, return whatever XY.Cache.Get yields for it, and on a null
 * query _engine and pass the result to XY.Cache.Add with a 30-minute TimeSpan. Rows become model
 * objects in DataTableToList, which matches DataRow columns to public properties by name through
 * reflection. Paging wraps the table in a ROW_NUMBER subquery, and writes send SQL built by
 * Produce or by string concatenation to _engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using System.Reflection;
using com.ixvavia.engine;
using com.ixvavia.database.Factory;
namespace com.ixvavia.database
{
    /// <summary>
    /// Instances are independent: each constructs its own engine, and AddPrizeNotes even creates a
    /// second prize instance to perform the insert.
    /// </summary>
    public class prize
    {
        /// <summary>
        /// Shared by every query and update method except pGetDatas, which asks EngineFactory for a
        /// separate engine.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// Expects a comma-separated list of integers. Each entry is trimmed, parsed as a long and
        /// rejoined, so " 4, 09" becomes "4,9". An empty entry, as in "3,,7", throws
        /// FormatException, and a null argument throws when Split is called.
        /// </summary>
        private static string ToIdList(string ids)
        {
            return string.Join(",", ids.Split(',').Select(s => long.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Returns the first cell of the first row, or null when the query yields no rows. The
        /// empty result is not passed to XY.Cache.Add, so the next call with the same SQL queries
        /// again. A SQL NULL cell, such as max over an empty table, comes back as DBNull.Value and
        /// is stored like any other value.
        /// </summary>
        public virtual object GetObject(string sql)
        {
            string sqlkey = XY.MD5(sql);
            object obj = XY.Cache.Get(sqlkey);
            if (obj == null)
            {
                DataTable dt = _engine.Query(sql);
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    XY.Cache.Add(sqlkey, dt.Rows[0][0],new TimeSpan(0,30,0));
                    try
                    {
                        return dt.Rows[0][0];
                    }
                    catch { return null; }                 
                }
            }
            else
            {
                try
                {
                    return obj;
                }
                catch { return null; }
                
            }

        }

        /// <summary>
        /// The table name is T's short type name, so the model class name must match the table. The
        /// desc and asc variants produce different SQL text and therefore different keys.
        /// </summary>
        public IList<T> GetDatas3<T>() where T : IModelContext
        {
            Type type = typeof(T);
            string sql = "select * from " + type.Name + " order by id desc";
            string sqlkey = XY.MD5(sql);
            object obj = XY.Cache.Get(sqlkey);
            if (obj == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(sqlkey,list, new TimeSpan(0, 30, 0));
                
                return list;
            }
            else
            {

                // The cast to List<T> matches what DataTableToList builds and what the miss branch
                // above stores.
                return (List<T>)obj;

            }

        }
        public IList<T> GetDatas4<T>() where T : IModelContext
        {
            Type type = typeof(T);
            string sql = "select * from " + type.Name + " order by id asc";
            string sqlkey = XY.MD5(sql);
            object obj = XY.Cache.Get(sqlkey);
            if (obj == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(sqlkey, list, new TimeSpan(0, 30, 0));

                return list;
            }
            else
            {

                return (List<T>)obj;

            }

        }

        /// <summary>
        /// Requires T to have a public parameterless constructor, because Assembly.CreateInstance
        /// is used on T's full name. Every public property must have a same-named column in the
        /// row, since indexing a DataRow by a missing column name throws ArgumentException.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);

            Assembly asm = Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            //循环行：
            foreach (DataRow dr in table.Rows)
            {
                object obj = asm.CreateInstance(type.FullName);
                T t = (T)obj;

                //获取类型T的属性：可以直接单个赋值，也可以使用SET的方式赋值：
                PropertyInfo[] pts = t.GetType().GetProperties();
                foreach (PropertyInfo pt in pts)
                {
                    string colname = pt.Name;
                    // Only properties of exact type bool take this path; a bool? property has type
                    // name "Nullable`1" and goes to the else branch.
                    if (pt.PropertyType.Name == "Boolean")
                    {

                        // The comparison is case-insensitive through ToUpper, so a bit value
                        // printed as "False" or a stored "0" gives false. Anything else gives
                        // true, including "1" and a NULL cell, whose ToString is an empty string.
                        if (dr[colname].ToString().ToUpper() == "0" || dr[colname].ToString().ToUpper() == "FALSE")
                        {
                            pt.SetValue(t, false, null);
                        }
                        else
                        {
                            pt.SetValue(t, true, null);
                        }

                    }
                    else
                    {
                        if (dr.IsNull(colname))
                        {
                            pt.SetValue(t, null, null);
                        }
                        else
                        {
                            // The cell value is assigned without conversion, so the column's .NET
                            // type must be assignable to the property type; SetValue throws
                            // ArgumentException otherwise.
                            pt.SetValue(t, dr[colname], null);
                        }
                    }
                }
                list.Add(t);
            }
            return list;
        }
        /// <summary>
        /// Returns one page of rows ordered by ID descending and sets count to the total number of
        /// matching rows. The same whereAndOrderby text is appended after the table name in both
        /// the page query and the count query, so it must be valid in both places.
        /// </summary>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }

            // The outer query takes the first pageSize rows numbered above pageSize*(pageIndex-1).
            // With pageSize 10 and pageIndex 3, that is rows 21 to 30.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
          
            string sqlkey = XY.MD5(sql);

            // The count is stored under the page key plus "_count", so it is tied to this exact
            // page query.
            string sqlkeycount = sqlkey+"_count";

            object obj = XY.Cache.Get(sqlkey);
            if (obj == null)
            {
            string sql_count = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
            DataTable dt = _engine.Query(sql);

            DataTable dt_count = _engine.Query(sql_count);
            try
            {
                // An empty count result or a non-numeric cell throws here and is turned into a
                // count of 0.
                count = Convert.ToInt32(dt_count.Rows[0][0]);
            }
            catch
            {
                count = 0;
            }
            IList<T> list = DataTableToList<T>(dt);
            XY.Cache.Add(sqlkey,list, new TimeSpan(0, 30, 0));
            XY.Cache.Add(sqlkeycount, count, new TimeSpan(0, 30, 0));
            return list;
            }
            else
            {
                object obj_count = XY.Cache.Get(sqlkeycount);
                // If nothing is stored under the count key, Convert.ToInt32(null) gives 0, so the
                // page can come back with a count of 0.
                count = Convert.ToInt32(obj_count);
                return (IList<T>)obj;
            }

        }
        /// <summary>
        /// Caches by the full SQL text, so two queries that differ only in spacing get separate
        /// entries.
        /// </summary>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            string sqlkey = XY.MD5(sql);
            object obj = XY.Cache.Get(sqlkey);
            if (obj == null)
            {
                DataTable dt = _engine.Query(sql);
                IList<T> list = DataTableToList<T>(dt);
                XY.Cache.Add(sqlkey, list, new TimeSpan(0, 30, 0));
                return list;
            }
            else
            {

                return (List<T>)obj;

            }

        }


        public virtual long Add<T>(T item) where T : IModelContext
        {
            //生成INSERT INTO 字段=值 的语句
            string sql=Produce.Append<T>(item);
            //执行语句写数据
            return _engine.Append(sql);

        }
        /// <summary>
        /// The table is fixed in the SQL as xy_prize_notes with isdelete=0, newest ID first,
        /// whatever T is. The result is not cached.
        /// </summary>
        public virtual IList<T> pGetDatas<T>() where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();
            Type type = typeof(T);
            DataTable dt = engine.Query("select * from xy_prize_notes where isdelete=0 order by ID desc");
            return DataTableToList<T>(dt);

        }

        public int pGetDatasPrize()
        {
            // DateTime.Now is placed into the SQL text through its current-culture string.
            // DATEDIFF(day,...)=0 keeps records dated on the server's reading of today. Because
            // the time string changes with the clock, the GetObject key changes too, so a stored
            // count is reused only by calls that build the same text.
            return XY.ToInt(GetObject("select count(distinct(userID)) from xy_prize_notes where  DATEDIFF(day,time,'" + DateTime.Now + "')=0"));
        }

        public IList<xy_prize_notes> GetPrizeNotes()//后台查询礼品兑换记录
        {
            return pGetDatas<xy_prize_notes>();
        }

        /// <summary>
        /// Returns every xy_prize row in ascending id order through the cached GetDatas4 path.
        /// </summary>
        public IList<xy_prize> GetList()
        {
            return GetDatas4<xy_prize>();
        }


        /// <summary>
        /// Unlike GetPrizeImgs, this goes through GetDatass: ascending ID order, and both queries
        /// run on every call with no caching.
        /// </summary>
        public IList<xy_prize> GetPrizeImgss(int pageSize, int pageIndex, out int count)//查询奖品信息
        {
            return GetDatass<xy_prize>("xy_prize", pageSize, pageIndex, "", out count);
        }

        /// <summary>
        /// Uses the same paging arithmetic as GetDatas1 but numbers rows by ID ascending. Both the
        /// page query and the count query run each time.
        /// </summary>
        public virtual IList<T> GetDatass<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }


            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} asc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);

            string sql_count = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
            DataTable dt = _engine.Query(sql);

            DataTable dt_count = _engine.Query(sql_count);
            try
            {
                count = Convert.ToInt32(dt_count.Rows[0][0]);
            }
            catch
            {
                count = 0;
            }
            return DataTableToList<T>(dt);
        }

        public IList<xy_prize> GetPrizeImgs(int pageSize, int pageIndex, out int count)//查询奖品信息
        {
            return GetDatas1<xy_prize>("xy_prize", pageSize, pageIndex, "", out count);
        }

        public int Update(string sql)//写数据库
        {
            int rowsAffected = _engine.Update(sql);
            try
            {
                return rowsAffected;
            }
            catch
            {
                return -1;
            }
        }
        public virtual long Update<T>(T item) where T : IModelContext
        {
            //生成UPdate 字段=值 的语句
            string sql = Produce.Update<T>(item);
            //执行语句写数据
            int rowsAffected = _engine.Update(sql);
            // The ID is read from the item itself, not from the database. It is returned only when
            // at least one row changed; when no row matched, rowsAffected is 0 and the method
            // returns -1.
            long ID = Produce.FindItemId<T>(item);
            if (rowsAffected>0)
            {
                return ID;

            }
            return -1;

        }

        public xy_prize_notes GetUser(int id)
        {
            // Filters on the literal [from] value '积分抽奖' and returns the newest matching record
            // for the user, or null.
            IList<xy_prize_notes> prize_notes = GetDatas2<xy_prize_notes>("select top 1 * from xy_prize_notes where [from]='积分抽奖' and userID=" + id + "order by ID desc");
            if (prize_notes.Count > 0)
            {
                return prize_notes[0];
            }
            return null;

        }
        public xy_prize_notes GetFree(int id)
        {
            // Applies the same filter as GetUser but loads every matching record and returns the
            // first, which is the highest ID. It is stored under a different key from GetUser's
            // query.
            IList<xy_prize_notes> prize_notes = GetDatas2<xy_prize_notes>("select * from xy_prize_notes where [from]='积分抽奖' and userID=" + id + " order by ID desc");
            if (prize_notes.Count > 0)
            {
                return prize_notes[0];
            }
            return null;

        }
        public IList<xy_prize_notes> GetPrizeNotes(int pageSize, int pageIndex, out int count,int id)//后台查询礼品兑换记录
        {
            // Returns one cached page, newest first, of records for one user with the [from] value
            // '积分抽奖'.
            return GetDatas1<xy_prize_notes>("xy_prize_notes", pageSize, pageIndex, " where [from]='积分抽奖' and userID="+id+" ", out count);
        }
        public IList<xy_prize_notes> GetPrizeNotes(int pageSize, int pageIndex, out int count)//后台查询礼品兑换记录
        {
            return GetDatas1<xy_prize_notes>("xy_prize_notes", pageSize, pageIndex, "where [from]='积分抽奖'", out count);
        }


        public xy_prize_notes GetPrizeNotes(int id)
        {
            IList<xy_prize_notes> prize_notes = GetDatas2<xy_prize_notes>("select * from xy_prize_notes where ID=" + id);
            if (prize_notes.Count > 0)
            {
                return prize_notes[0];
            }
            return null;

        }

        /// <summary>
        /// Each bound is optional and covers whole days, inclusive. DATEDIFF(DAY,start,time)&gt;=0
        /// keeps records on or after the start day, and &lt;=0 against the end keeps records on or
        /// before the end day. A record on the end day itself gives 0 and is kept. The parsed dates
        /// are written into the SQL through their current-culture string.
        /// </summary>
        public IList<xy_prize_notes> GetListSelectT(int pageSize, int pageIndex, out int count,string starttime1,string endtime1)
        {
            string str = "where isdelete = 0";
            if (!string.IsNullOrEmpty(starttime1))
            {

                DateTime starttime = XY.ToDateTime(starttime1);
                str += " and DATEDIFF(DAY,'" + starttime + "',time)>=0";
            }

            if (!string.IsNullOrEmpty(endtime1))
            {

                DateTime endtime = XY.ToDateTime(endtime1);
                str += " and DATEDIFF(DAY,'" + endtime + "',time)<=0";
            }
            
            return GetDatas1<xy_prize_notes>("xy_prize_notes", pageSize, pageIndex, str, out count);
        }

        /// <summary>
        /// select chooses the search mode: "1" matches pName containing str, "2" matches userNum
        /// exactly, and "3" matches state containing str. Single quotes in str are doubled. An
        /// empty str in any mode keeps only the isdelete filter. Any other select value leaves the
        /// clause empty, so deleted records are included.
        /// </summary>
        public IList<xy_prize_notes> GetListSelect(int pageSize, int pageIndex, out int count, string str, string select)
        {
            string words = "";
            if (select == "1")
            {
                if (string.IsNullOrEmpty(str))
                {
                    words = " where isdelete = 0 ";
                }
                else
                {
                    words = " where isdelete = 0 and pName like '%" + str.Replace("'", "''") + "%'";
                }
            }
            if (select == "2")
            {
                if (string.IsNullOrEmpty(str))
                {
                    words = " where isdelete = 0 ";
                }
                else
                {
                    words = " where isdelete = 0 and userNum= '" + str.Replace("'", "''") + "'";
                }
            }

            if (select == "3")
            {
                if (string.IsNullOrEmpty(str))
                {
                    words = " where isdelete = 0 ";
                }
                else
                {
                    words = " where isdelete = 0 and state like '%" + str.Replace("'", "''") + "%'";
                }
            }
            return GetDatas1<xy_prize_notes>("xy_prize_notes", pageSize, pageIndex, words, out count);
        }


        /// <summary>
        /// Adds isdelete = 0 with "and" when the clause already contains "where", in any letter
        /// case, and with "where" otherwise. The query always targets xy_prize_notes; tableName is
        /// not used.
        /// </summary>
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby += " and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby += " where isdelete = 0 ";
            }
            return GetDatas1<T>("xy_prize_notes", pageSize, pageIndex, whereAndOrderby, out count);

        }

        public IList<T> GetDatas<T>(string id) where T : IModelContext
        {
            // The last comma is removed wherever it sits, so the list must end with one. "3,7,12,"
            // becomes "3,7,12", but "3,7" would become "37". A string with no comma makes Remove
            // throw ArgumentOutOfRangeException.
            id= ToIdList(id.Remove(id.LastIndexOf(","), 1));
            return GetDatas2<T>("select * from xy_prize_notes  where ID in( " + id + ")");

        }
        public int UpdatePrizeOrder(string id)//批量作废订单
        {
            id = ToIdList(id.Remove(id.LastIndexOf(","), 1));
            // Only rows whose state is currently '审核中' change to '作废'. The return value is the
            // number of rows changed, which can be smaller than the number of IDs given.
            return Update("update xy_prize_notes set state='作废' where ID in(" + id + ") and state='审核中'");

        }
        public int SendPrize(string id)//出货
        {
            id = ToIdList(id.Remove(id.LastIndexOf(","), 1));
            // Follows the same ID-list rules as UpdatePrizeOrder. Only rows in state '审核中' move to
            // '已发货', and the changed-row count is returned.
            return Update("update xy_prize_notes set state='已发货' where ID in(" + id + ") and state='审核中'");

        }

        public IList<xy_prize_notes> GetList(int pageSize, int pageIndex, out int count)//后台查询礼品兑换记录
        {
            return GetDatas1<xy_prize_notes>("xy_prize_notes", pageSize, pageIndex, " where isdelete = 0  ", out count);
        }



        /// <summary>
        /// Builds a record from the arguments, with time converted through XY.ToDateTime, and
        /// inserts it through Add. The long returned by the engine's Append is narrowed with
        /// XY.ToInt.
        /// </summary>
        public int AddPrizeNotes(string time, int userID, string userNum, string pName, bool isdelete,
            int freeNum, int scoreNum, string state, bool isscore, string from)
        {
            prize pm = new prize();
            xy_prize_notes pn = new xy_prize_notes
           {
               time = XY.ToDateTime(time),
               userID = userID,
               userNum = userNum,
               pName = pName,
               isdelete = isdelete,
               freeNum = freeNum,
               scoreNum = scoreNum,
               state = state,
               isscore = isscore,
               from=from
           };

            int Id = XY.ToInt(pm.Add<xy_prize_notes>(pn));

            return Id;
        }

        public IList<xy_prize> GetAllPrize(int pageSize, int pageIndex, out int count)//查询奖品信息
        {
            // The fixed ID=1 condition means the page holds at most one prize.
            return GetDatas1<xy_prize>("xy_prize", pageSize, pageIndex, "where ID=1", out count);
        }

        public xy_prize GetPrize()//查询奖品信息
        {
            // The query has no ORDER BY, so the prize returned is whichever row the server yields
            // first.
            IList<xy_prize> prize = GetDatas2<xy_prize>("select * from xy_prize");
            if (prize.Count > 0)
            {
                return prize[0];
            }
            return null;
        }

        public xy_prize GetPrize(int id)//查询奖品信息
        {
            IList<xy_prize> prize = GetDatas2<xy_prize>("select * from xy_prize where ID=" + id);
            if (prize.Count > 0)
            {
                return prize[0];
            }
            return null;
        }

        public int GetTimes(int id, string uVip)
        {
            // uVip is used as a column name of xy_prize. The result is read through GetObject and
            // so is keyed by the full SQL text.
            return XY.ToInt(GetObject("select " + uVip + " from xy_prize where ID=" + id));
        }

        public int GetPrizeMaxID()//查询查询奖品信息库里的最大id
        {
            // Returns the highest EndNumber across all prizes, not an ID column. An empty table
            // yields a DBNull cell that is passed to XY.ToInt.
            return XY.ToInt(GetObject("select max(EndNumber) from xy_prize"));
        }

        public int GetPrizeMinID()//查询查询奖品信息库里的最小id
        {
            return XY.ToInt(GetObject("select min(BeginNumber) from xy_prize"));
        }

        public int GetPrizeMaxID(int id)//查询查询奖品信息库里的最大id
        {
            // Returns the EndNumber of one prize, matched with the id quoted as a string;
            // BeginNumber in the Min overload is read the same way.
            return XY.ToInt(GetObject("select EndNumber from xy_prize where ID='" + id + "'"));
        }

        public int GetPrizeMinID(int id)//查询查询奖品信息库里的最小id
        {
            return XY.ToInt(GetObject("select BeginNumber from xy_prize where ID='"+id+"'"));
        }
        
    }
}
