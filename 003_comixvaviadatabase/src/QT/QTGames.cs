/*
 * Reads and writes the QT tables (sliders, games, rooms, star-level config and the money log)
 * through one IDataBase engine. Reads go through the two private GetDatas overloads. They key
 * XY.Cache by the MD5() of the SQL text, query only when Get returns null, and map rows onto model
 * objects by reflection in DataTableToList. Writes build SQL with Produce or as inline text, run
 * it on _engine and then call XY.Cache.Clear(). GetDatas hands back whatever XY.Cache.Get yields
 * for a key, so that clear is what lets a later read query again. Ids and other numbers are joined
 * into the SQL as plain integers.
 */
using com.ixvavia.database.Factory;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace com.ixvavia.database.QT
{
    public class QTGames
    {
        /// <summary>
        /// One engine per QTGames instance; every read and write in this class runs its SQL on it.
        /// </summary>
        IDataBase _engine = EngineFactory.CreateEngine();

        /// <summary>
        /// 从指定的 table 中 反射出 指定泛型的 db 对象列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <returns></returns>
        internal IList<T> DataTableToList<T>(DataTable table)
            where T : class
        {
            // Each row becomes a new T made by Assembly.CreateInstance, so T needs a public
            // parameterless constructor. Every public property is filled from the column of the
            // same name, and a property with no such column makes the DataRow indexer throw, so
            // the SELECT must return a column for each property. Boolean properties are false only
            // for "0" or "false" in any case and true for anything else. Other properties get null
            // for DBNull, or else the raw column value, which must already fit the property type
            // for SetValue to accept it.
            Type type = typeof(T);

            Assembly asm = Assembly.GetAssembly(type);
            IList<T> ps = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object ttem = asm.CreateInstance(type.FullName);
                T tableItem = (T)ttem;
                PropertyInfo[] pps = tableItem.GetType().GetProperties();
                foreach (PropertyInfo pp in pps)
                {
                    string propertyName = pp.Name;

                    if (pp.PropertyType.Name == "Boolean")
                    {
                        if (dr[propertyName].ToString().ToUpper() == "0" || dr[propertyName].ToString().ToUpper() == "FALSE")
                        {
                            pp.SetValue(tableItem, false, null);
                        }
                        else
                        {
                            pp.SetValue(tableItem, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(propertyName))
                        {
                            pp.SetValue(tableItem, null, null);
                        }
                        else
                        {
                            pp.SetValue(tableItem, dr[propertyName], null);
                        }
                    }
                }
                // Items are added in row order, so the SQL ORDER BY decides the order of the list.
                ps.Add(tableItem);
            }
            return ps;
        }


        /// <summary>
        /// 默认缓存的 数据取得的 sql 语句
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private IList<T> GetDatas<T>()
            where T : IModelContext
        {
            // The table name is typeof(T).Name, so the model class must be named after its table;
            // rows come newest id first, e.g. T = xy_QT_Game gives "select * from xy_QT_Game order
            // by id desc".
            Type type = typeof(T);
            string all_datas_key = "select * from " + type.Name + " order by id desc";
            // The key is the MD5() of the exact SQL text, so the same statement shares one entry
            // while any change in spacing or values makes a separate one.
            string key = all_datas_key.MD5();
            object changshi = XY.Cache.Get(key);
            if (changshi == null)
            {
                DataTable table = _engine.Query(all_datas_key);
                IList<T> serverList = DataTableToList<T>(table);
                // A fresh list is stored with a 30-minute TimeSpan; on a hit the stored object is
                // cast back to List<T>, which is the type DataTableToList builds.
                XY.Cache.Add(key, serverList, new TimeSpan(0, 30, 0));
                return serverList;
            }
            return (List<T>)changshi;
        }

        /// <summary>
        /// 个性的 数据源生成的 sql 语句
        /// 缓存时间加长到30分钟
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private IList<T> GetDatas<T>(string _all_datas_key)
            where T : IModelContext
        {
            // Same flow with SQL supplied by the caller; the key depends only on that text, not on
            // T.
            Type type = typeof(T);
            string all_datas_key = _all_datas_key;
            string key = all_datas_key.MD5();
            object changshi = XY.Cache.Get(key);
            if (changshi == null)
            {
                DataTable table = _engine.Query(all_datas_key);
                IList<T> serverList = DataTableToList<T>(table);
                XY.Cache.Add(key, serverList, new TimeSpan(0, 30, 0));
                return serverList;
            }
            return (List<T>)changshi;
        }

        /// <summary>
        /// [qt_sliders]
        /// 2013年8月12日
        /// 获取砖石商城的轮播图
        /// </summary>
        /// <returns></returns>
        public IList<xy_QT_slider> GetSliders()
        {
            // Sliders come oldest id first, unlike the newest-first order of the parameterless
            // GetDatas.
            return GetDatas<xy_QT_slider>("select * from xy_QT_slider order by id asc");
        }

        /// <summary>
        /// [qt_game_datas]
        /// 砖石商城 游戏数据集合
        /// 2013.8.16
        /// </summary>
        /// <returns></returns>
        public IList<xy_QT_Game> GetGames()
        {
            return GetDatas<xy_QT_Game>();
        }


        public virtual long Add<T>(T item) where T : IModelContext
        {
            // The long comes straight from _engine.Append for the Produce.Append text; unlike Edit
            // and the deletes, nothing is cleared from XY.Cache here.
            string ssql = Produce.Append<T>(item);
            return _engine.Append(ssql);
        }

        public xy_QT_Game GetGames(int xid)
        {
            // Single-game read still goes through the cache under the id-specific SQL; the first
            // match is returned, or null when there is none.
            IList<xy_QT_Game> games = GetDatas<xy_QT_Game>("select * from xy_QT_Game where id = "+xid);
            if (games.Count > 0)
            {
                return games[0];
            }
            return null;
        }

        public xy_QT_room GetRoom(int id)
        {
            IList<xy_QT_room> games = GetDatas<xy_QT_room>("select * from xy_QT_room where id = " + id);
            if (games.Count > 0)
            {
                return games[0];
            }
            return null;
        }

        public IList<xy_QT_room> GetRooms(int gid)
        {
            // Rooms of a game are matched on the QID column and read through the cache.
            return GetDatas<xy_QT_room>("select * from xy_QT_room where QID = " + gid);
        }

        public int Edit(xy_QT_Game game)
        {
            // The engine's count is returned unchanged, after XY.Cache has been cleared.
            string ssql = Produce.Update<xy_QT_Game>(game);
            int result = _engine.Update(ssql);
            XY.Cache.Clear();
            return result;
        }

        public int Edit(xy_QT_room room)
        {
            string ssql = Produce.Update<xy_QT_room>(room);
            int result = _engine.Update(ssql);
            XY.Cache.Clear();
            return result;
        }

        public IList<xy_QT_room> GetRooms()
        {
            // All rooms, highest QRIndex first.
            return GetDatas<xy_QT_room>("select * from xy_QT_room order by QRIndex desc ");
        }

        /// <summary>
        /// [qt_del_qt_room_db]
        /// 删除指定id 的数据库
        /// </summary>
        /// <param name="rid"></param>
        /// <returns></returns>
        public string DelRom(int rid)
        {
            // Returns the literal "200" when at least one row was deleted and a fixed failure
            // message otherwise; the cache is cleared in both cases.
            long delCount = _engine.Delete("delete xy_QT_room where id = "+rid);
            XY.Cache.Clear();
            return delCount > 0?"200":"删除失败";
        }

        /// <summary>
        /// [qt_del_game_db]
        /// 删除指定的 gamedb
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public string DelGame(int gid)
        {
            long delCount = _engine.Delete("delete xy_QT_Game where id = " + gid);
            XY.Cache.Clear();
            return delCount > 0 ? "200" : "删除失败";
        }

        /// <summary>
        /// [qt_del_slider]
        /// 删除指定 的 sidler
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public string GetSlidersDelete(int p)
        {
            long delCount = _engine.Delete("delete xy_QT_slider where id = " + p);
            XY.Cache.Clear();
            return delCount > 0 ? "200" : "删除失败";
        }

        public void LiveConfig(int live, string name, int min, int max)
        {
            // Keeps one xy_QT_Starts row per sLive. Two or more rows for the level throw. One row
            // is updated in place with the new name and range, and no row leads to a new row being
            // built and its Produce.Append text run. The lookup itself goes through GetDatas, and
            // each branch that writes clears the cache afterwards.
            IList<xy_QT_Starts> starts = GetDatas<xy_QT_Starts>("select * from xy_QT_Starts where sLive =  "+live);
            if (starts.Count > 1)
            {
                throw new Exception("数据库中数据错误,必须清理数据表'xy_QT_Starts',请在数据库中执行:[delete xy_QT_Starts]");
            }
            else if (starts.Count == 1)
            {
                xy_QT_Starts s = starts[0];
                s.sMax = max;
                s.sMin = min;
                s.sName = name;
                string ssql = Produce.Update<xy_QT_Starts>(s);
                _engine.Update(ssql);
                XY.Cache.Clear();
            }
            else
            {
                xy_QT_Starts s = new xy_QT_Starts() { sLive = live, sName = name, sMin = min, sMax = max };
                string ssql = Produce.Append<xy_QT_Starts>(s);
                _engine.Update(ssql);
                XY.Cache.Clear();
            }
        }

        public IList<xy_QT_Starts> GetConfig()
        {
            return GetDatas<xy_QT_Starts>("select * from xy_QT_Starts ");
        }

        public xy_QT_Starts GetConfig(int exp)
        {
            // The cache is cleared first, so the range lookup always queries current rows. A row
            // matches when sMin <= exp < sMax: with rows [0,100) and [100,200), exp = 150 picks
            // the second, and exp = 100 also picks the second because the upper bound is
            // exclusive.
            XY.Cache.Clear();
            IList<xy_QT_Starts> starts = GetDatas<xy_QT_Starts>(string.Format("select * from xy_QT_Starts where sMin<= {0} and {0}<sMax", exp));
            // More than one match returns a fixed object with sLive 31 and range 999999998 to
            // 999999999. No match returns sLive 0 with range 0 to 999999999. Neither object is
            // written to the database.
            if (starts.Count > 1)
            {
                return new xy_QT_Starts() { sMax = 999999999, sMin = 999999998, sName = "", sLive = 31 };
            }
            else if (starts.Count == 1)
            {
                return starts[0];
            }
            else
            {
                return new xy_QT_Starts() { sMax = 999999999, sMin = 0, sName = "", sLive = 0 };
            }
        }

        public void AddLog(int uid, string msg, decimal pingTaiBi, decimal youXiBi)
        {
            // The (int) casts truncate toward zero, so 12.9 becomes 12 and -1.5 becomes -1. date
            // is the local time of the call. The row goes in through Add, so the cache is not
            // cleared.
            xy_QT_MoneyLog log = new xy_QT_MoneyLog()
            {
                date = DateTime.Now,
                GMoney = (int)youXiBi,
                Msg = msg,
                uid = uid,
                PTMone = (int)pingTaiBi
            };
            Add(log);
        }

        public IList<xy_QT_MoneyLog> GetMoneyLog(int uid, int pageSize, int pageIndex, out int count)
        {
            string wheresql = "";
            // A uid of -1 means all users; any other value limits both the page and the count to
            // that uid.
            if (uid != -1)
            {
                wheresql = " where uid=" + uid + " ";
            }
            // Rows are numbered by ID descending, and page N keeps the top pageSize rows numbered
            // above pageSize*(N-1); pageSize 10 and pageIndex 3 give rows 21 to 30. A pageIndex of
            // 0 or less makes the bound negative and yields the first page.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))",
                pageSize.ToString(), "ID", "xy_QT_MoneyLog", wheresql, pageSize, pageIndex);
            IList<xy_QT_MoneyLog> logs = GetDatas<xy_QT_MoneyLog>(sql);

            // The total is queried on every call while the page itself goes through the cache; if
            // the result cannot be read or converted, count is 0.
            string sqlc = string.Format("select count(*) from {0} {1}", "xy_QT_MoneyLog", wheresql);
            DataTable tablec = _engine.Query(sqlc);
            try
            {
                count = Convert.ToInt32(tablec.Rows[0][0]);
            }
            catch
            {
                count = 0;
            }
            return logs;
        }

        public string GetMoneyMsg(int uid_x)
        {
            string fu = "";
            if (uid_x != -1)
            {
                fu = " where uid=" + uid_x;
            }
            // One aggregate row with the count as a, the ptmone sum as b and the gmoney sum as c;
            // with no matching rows the sums are NULL and show as empty text in the message.
            DataTable dte = _engine.Query("select count(*) a,SUM(ptmone) b,SUM(gmoney) c from xy_QT_MoneyLog " + fu);
            return string.Format("{0}条兑换记录.平台币合计:{1},游戏币合计:{2}", dte.Rows[0]["a"], dte.Rows[0]["b"], dte.Rows[0]["c"]);
        }

    }
}
