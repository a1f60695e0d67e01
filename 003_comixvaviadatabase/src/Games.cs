/*
 * Reads and writes game records and their navigation data by building SQL strings and passing them
 * to the engine from EngineFactory.CreateEngine. Most reads go through GetObject, GetDatas1 or
 * GetDatas2. These key their results on XY.MD5 of the SQL text, keep them in XY.Cache for 30
 * minutes, and, for lists, turn DataTable rows into model objects with DataTableToList. The public
 * lookups add filters such as isdelete = 0 and pick one of the two paged readers, which differ
 * only in the column they sort by. Writes go through Update and Add, which get their SQL from
 * Produce, or send update and insert statements to the engine directly.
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
    public  class Games
    {                                                                                                                   
        #region 宝宝-Common
        /// <summary>
        /// Each Games instance asks the factory for its engine when constructed; daoyangs builds a
        /// second Games and so calls the factory again.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        #region 私有方法

        /// <summary>
        /// 用于执行Sql执行后返回第一行第一列数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public  virtual object GetObject(string sql)
        {
            // A value already stored under this key is returned without querying; on a miss the
            // first column of the first row is stored for 30 minutes and returned.
            string cachekey = XY.MD5(sql);
            object objClassById = XY.Cache.Get(cachekey);
            if (objClassById == null)
            {
                DataTable result = _engine.Query(sql);
                // An empty result returns null and stores nothing, so the next call with the same
                // SQL queries the engine again.
                if (result.Rows.Count == 0)
                {
                    return null;
                }
                
                XY.Cache.Add(cachekey, result.Rows[0][0], new TimeSpan(0, 30, 0));
                try
                {
                    return result.Rows[0][0];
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
                    return objClassById;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal: O'Neil
        /// becomes O''Neil. Null comes back as null, which string concatenation turns into an empty
        /// literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        
        #endregion

        #region Append,Update,Delete 底层方法
        /// <summary>
        /// The statement comes from Produce.Update; a result above zero from the engine counts as
        /// success and yields the item's ID from Produce.FindItemId, anything else yields -1.
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            var s = Produce.Update<T>(item);
            var iRow = _engine.Update(s);
            var id = Produce.FindItemId(item);
            if (iRow > 0)
            {
                return id;
            }
            else
                return (-1);
        }
        /// <summary>
        /// Returns whatever the engine's Append returns for the statement that Produce.Append
        /// builds.
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            var s = Produce.Append<T>(item);
            return _engine.Append(s);
        }
        #endregion
        /// <summary>
        /// Maps each row to a new T by matching every public property name to a column of the same
        /// name, so each property needs a column or the DataRow indexer throws ArgumentException. T
        /// is created through its assembly by full name, which needs a public parameterless
        /// constructor.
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
                    // Boolean properties are read from the cell's text: 0 or FALSE in any case
                    // gives false, anything else gives true; a DBNull cell has empty text and so
                    // becomes true.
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
                            // SetValue does no conversion, so the column's CLR type must match the
                            // property type; an Int32 column bound to an Int64 property throws.
                            pi.SetValue(t, dr[name], null);
                        }

                    }
                }
                list.Add(t);
            }
            return list;
        }
        /// <summary>
        /// Pages rows numbered by [Index] desc then ID desc, keeps those after the first
        /// pageSize*(pageIndex-1) and takes pageSize of them: pageSize 10 and pageIndex 3 keep rows
        /// 21 to 30. whereAndOrderby is pasted after the table name in both the page query and the
        /// count query, so it must be empty or a full clause starting with where.
        /// </summary>
        public IList<T> GetDatas1<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // A page index of zero or below is treated as the first page, giving a.row > 0.
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by [Index] desc,ID desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string cachekey = XY.MD5(sql);
            // The total count is stored beside the page under the page key plus _count, both for
            // 30 minutes.
            string rowcountcachekey = cachekey + "_count";
            object objClassById = XY.Cache.Get(cachekey);
            if (objClassById == null)
            {
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable ds = _engine.Query(sql);
                DataTable dsRowCount = _engine.Query(countsql);

                // A count result that is empty or not convertible gives 0 instead of failing the
                // call.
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
                // On a hit the count comes from its own key; if that entry is gone,
                // Convert.ToInt32(null) gives 0 while the page is still returned.
                object objClassById1 = XY.Cache.Get(rowcountcachekey);
                count = Convert.ToInt32(objClassById1);
                return (IList<T>)(objClassById);
            }
        }
        /// <summary>
        /// Same clamping, paging, counting and 30-minute storage as GetDatas1, but rows are
        /// numbered by [OthIndex] desc then ID desc, so the same page index can return different
        /// rows.
        /// </summary>
        public IList<T> GetDatas2<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            if (pageIndex <= 0)
            {
                pageIndex = 1;
            }
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by [OthIndex] desc,ID desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);
            string cachekey = XY.MD5(sql);
            string rowcountcachekey = cachekey + "_count";
            object objClassById = XY.Cache.Get(cachekey);
            if (objClassById == null)
            {
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable ds = _engine.Query(sql);
                DataTable dsRowCount = _engine.Query(countsql);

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
                object objClassById1 = XY.Cache.Get(rowcountcachekey);
                count = Convert.ToInt32(objClassById1);
                return (IList<T>)(objClassById);
            }
        }
        /// <summary>
        /// Runs the given SQL through DataTableToList and stores the list for 30 minutes; on a hit
        /// the cast below relies on the stored object being the List&lt;T&gt; that DataTableToList
        /// builds.
        /// </summary>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            string cachekey = XY.MD5(sql);
            object objClassById = XY.Cache.Get(cachekey);
            if (objClassById == null)
            {
                DataTable result = _engine.Query(sql);
                var li = DataTableToList<T>(result);


                XY.Cache.Add(cachekey, li, new TimeSpan(0, 30, 0));
                return li;
            }
            else
            {
                return (List<T>)(objClassById);
            }
        }
       

        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            // The soft-delete filter is joined with and when the text contains where anywhere, in
            // any case; otherwise it opens the clause, so an empty string becomes " where isdelete
            // = 0 ". The query then runs against xy_games through GetDatas1, ordered by [Index].
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby += " and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby += " where isdelete = 0 ";
            }
            return GetDatas1<T>("xy_games", pageSize, pageIndex, whereAndOrderby, out count);
        }

        /// <summary>
        /// 滚动数据
        /// </summary>
        /// <returns></returns>
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count,string games) where T : IModelContext
        {
            // Adds the same soft-delete filter as the overload above, but pages through GetDatas2
            // and so orders by [OthIndex].
            if (whereAndOrderby.ToLower().Contains("where"))
            {
                whereAndOrderby += "and isdelete = 0 ";
            }
            else
            {
                whereAndOrderby += "where isdelete = 0 ";
            }
            return GetDatas2<T>("xy_games", pageSize, pageIndex, whereAndOrderby, out count);
        }
        public DataSet GetDataName()
        {
            // Not stored; each call queries youxiurl and adds a constant column xian with value
            // '0' to every row.
            string sql = "select id,name, dizhi,'0' as xian from youxiurl";
            return _engine.QueryDataSet(sql);
        }
        #endregion


        #region ByName
        public  xy_games GetDataByName(int Id)
        {
            // Id is an int, so it is concatenated without quotes; the result is stored per Id
            // through GetDatas2, and null comes back when no row matches.
            var item = GetDatas2<xy_games>("select * from xy_games where id= " + Id);
            if (item.Count > 0)
            {
                return item[0];
            }
            else
                return null;
        }
        #endregion

        public IList<T> GetDatas<T>(string id) where T : IModelContext
        {
            // The id is compared as a quoted literal after SqlText doubles its quotes.
            return GetDatas2<T>("select * from xy_games where ID = '" + SqlText(id) + "'");
        }



        #region 搜索游戏

        public IList<xy_games> Seach(string GameName, string GameType, int size, int index, out int count)
        {
            // Starting from the soft-delete filter lets each optional condition begin with and;
            // Name matches as a substring, Type matches exactly, and an empty or null argument
            // adds nothing.
            string where = " where [isdelete]=0 ";
            if (!string.IsNullOrEmpty(GameName))
            {

                where = where + " and Name like '%" + SqlText(GameName) + "%' ";
            }
            if (!string.IsNullOrEmpty(GameType))
            {

                where = where + " and Type ='" + SqlText(GameType) + "' ";
            }
            // Paged through GetDatas1, so results come ordered by [Index] desc then ID desc.
            return GetDatas1<xy_games>("xy_games", size, index, where, out count);
        }
        #endregion

        #region 根据Uid和Gid获取上次加入的游戏记录
        public xy_mygame LastServer(string uid, string gid)
        {
            // Takes the single most recent row by LastJoin for this user and game; null when there
            // is none.
            var item = GetDatas2<xy_mygame>("select top 1 * from xy_mygame where [UserId]='" + SqlText(uid) + "' and [GameId]='" + SqlText(gid) + "' order by LastJoin desc ");
            if (item.Count > 0)
            {
                return item[0];
            }
            else
                return null;
        }

        #endregion

        public xy_games GetGameByName(string gamex)

        {
            // Finds the game through xy_ports: the first GameId whose GameNubmer equals gamex
            // selects the xy_games row.
            var item = GetDatas2<xy_games>("select top 1 * from xy_games where ID=(select top 1  [GameId] from xy_ports where [GameNubmer]='" + SqlText(gamex) + "')");
            if (item.Count > 0)
            {
                return item[0];
            }
            else
                return null;
        }




        public IList<xy_daohang> daohangtiao(string gameid)
        {

            XY.Cache.Clear();
            var item = GetDatas2<xy_daohang>("select * from xy_daohang where GameID='" + SqlText(gameid) + "'");
            // A game with no navigation rows gets seeded with twelve unnamed rows and two named
            // ones, all with onpay 0, so a new game comes back with fourteen rows.
            if (item == null || item.Count == 0)
            {

                for (int i = 0; i < 12; i++)
                {

                    string sql = "insert into xy_daohang (GameId,onpay)values('" + SqlText(gameid) + "',0)";
                    _engine.Append(sql);
                }
                string sq = "insert into xy_daohang (GameId,onpay,name)values('" + SqlText(gameid) + "',0,'导航图片1')";
                _engine.Append(sq);
                sq = "insert into xy_daohang (GameId,onpay,name)values('" + SqlText(gameid) + "',0,'导航图片2')";
                _engine.Append(sq);
                // The re-read uses the same SQL, and so the same key, as the lookup above, which
                // stored the empty list; XY.Cache.Clear is called just before it.
                XY.Cache.Clear();
                return GetDatas2<xy_daohang>("select * from xy_daohang where GameID='" + SqlText(gameid) + "'");

            }
            else
            {
                return item;
            }


        }


        /// <summary>
        /// Builds an xy_daohang from form strings and writes it through Update, returning "200"
        /// when Update returns a positive ID and "0" otherwise. id and gameid must be numeric text
        /// or Convert.ToInt32 throws FormatException.
        /// </summary>
        public string daoyangs(string id, string name, string WebSite, string OnPay, string gameid)
        {
            xy_daohang daohangmo = new xy_daohang();
            Games games = new Games();
            daohangmo.ID = Convert.ToInt32(id);
            // OnPay accepts 1 or True for true and 0 or False for false; any other text leaves the
            // property at whatever a new xy_daohang holds.
            if (OnPay == "1" || OnPay == "True")
            {
                daohangmo.OnPay = true;
            }
            if (OnPay == "0" || OnPay == "False")
            {
                daohangmo.OnPay = false;
            }
            // ServerID is written as 1 on every call, whatever the row held before.
            daohangmo.ServerID = 1;
            daohangmo.GameID = Convert.ToInt32(gameid);
            daohangmo.Name = name;
            daohangmo.WebSite = WebSite;

            long r = games.Update(daohangmo);
            if (r > 0)
            {
                return "200";
            }
            else
            {
                return "0";
            }


        }




        public string daoyang(string gameid, string yangshi, string neirong)
        {

            // Sets the play style of one game; returns "200" when the engine reports a positive
            // result, otherwise a message text.
            string sql = "update xy_games set G_PlayStyle='" + SqlText(yangshi) + "' where ID='" + SqlText(gameid) + "'";

            if (_engine.Update(sql) > 0)
            {

                return "200";
            }
            else
            {
                return "保存样式出错。";
            }
        }



        public string daogai(string id, string yangshi, string neirong)
        {

            // Writes both the style and the content of the xy_daonei row matched by gameid; "200"
            // on a positive engine result, "0" otherwise.
            string sql = "update xy_daonei set yangshi='" + SqlText(yangshi) + "', neirong='" + SqlText(neirong) + "' where gameid='" + SqlText(id) + "'";

            if (_engine.Update(sql) > 0)
            {
                return "200";
            }
            else
            {
                return "0";
            }
        }


        public string daocha(string cha, out string neirong)
        {

            // Read straight from the engine rather than through the stored-result path GetDatas2
            // uses, so a value just written by daogai is seen.
            string sql = "select yangshi,neirong from xy_daonei where gameid='" + SqlText(cha) + "'";
            DataTable s = _engine.QueryDataSet(sql).Tables[0];
            // A missing row, or an empty or DBNull yangshi (whose text is empty), falls back to
            // the style play_1 with empty content.
            if (s.Rows.Count > 0)
            {
                if (s.Rows[0][0].ToString() != "")
                {
                    neirong = s.Rows[0][1].ToString();
                    return s.Rows[0][0].ToString();
                }
                else
                {
                    neirong = "";
                    return "play_1";
                }
            }
            else
            {
                neirong = "";
                return "play_1";
            }
        }

    }
}
