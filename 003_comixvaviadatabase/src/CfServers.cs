/*
 * Reads and writes the records behind the game, server-region, cf_servers and cf_gamelink screens
 * using SQL text built in code. Writes go through Factory.Produce, which turns a model's public
 * properties into insert or update statements. Reads go through the engine, and DataTableToList
 * maps the rows back to models by matching column names to property names. Most read paths key
 * results by XY.MD5 of the SQL and store them with XY.Cache.Add for thirty minutes. GetList and
 * GetGameLink call XY.Cache.Delete on that key first, and GetDatass stores nothing.
 */
using System;
using System.Collections.Generic;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using System.Data;
using System.Reflection;
using com.ixvavia.model;
using System.Collections.Specialized;

namespace com.ixvavia.database
{
    public class CfServers
    {
        #region 更新&&添加
        /// <summary>
        /// 更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual Int64 Update<T>(T item) where T : IModelContext
        {
            // Returns the model's ID when the engine reports at least one changed row, and -1
            // otherwise. FindItemId gives -2 when the model has no property named ID, so a caller
            // that tests for a value above zero treats both cases as failure.
            IDataBase engine = EngineFactory.CreateEngine();
            string sql = Factory.Produce.Update<T>(item);
            int i = engine.Update(sql);
            Int64 itemId = Factory.Produce.FindItemId<T>(item);
            if (i > 0)
            {
                return itemId;
            }
            return -1;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual Int64 Add<T>(T item) where T : IModelContext
        {
            // The generated statement leaves out the ID column and ends with SELECT
            // SCOPE_IDENTITY(). gamelink treats a result above zero as a successful insert.
            IDataBase engine = EngineFactory.CreateEngine();
            string sql = Factory.Produce.Append<T>(item);
            return engine.Append(sql);
        }
        #endregion
        /// <summary>
        /// Builds one new T per row through its parameterless constructor and copies each public
        /// property from the column of the same name. Every property therefore needs a matching
        /// column, or the row indexer throws. Boolean properties become false only for the text 0
        /// or FALSE in any case, and true for any other text. Other properties get null for a
        /// database null and the raw cell value otherwise, so the column's type must already suit
        /// the property.
        /// </summary>
        internal IList<T> DataTableToList<T>(System.Data.DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly AssemblyList = System.Reflection.Assembly.GetAssembly(type);
            IList<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T model = Activator.CreateInstance<T>();
                T o = model;
                PropertyInfo[] piInfos = o.GetType().GetProperties();
                foreach (PropertyInfo pi in piInfos)
                {
                    string name = pi.Name;
                    if (pi.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            pi.SetValue(o, false, null);
                        }
                        else
                        {
                            pi.SetValue(o, true, null);
                        }

                    }
                    else
                    {
                        if (row.IsNull(name))
                        {
                            pi.SetValue(o, null, null);
                        }
                        else
                        {
                            pi.SetValue(o, row[name], null);
                        }
                    }
                }
                list.Add(o);
            }


            return list;
        }


        #region 获取参数结果集
        /// <summary>
        /// 获取参数结果集
        /// </summary>
        /// <param name="tableName">表格名称</param>
        /// <param name="pageSize">要获取得记录条数</param>
        /// <param name="pageIndex">页数</param>
        /// <param name="whereAndOrderby">除去select的所有查询条件</param>
        /// <param name="count">返回总记录数</param>
        /// <returns>结果集</returns>
        public IList<T> GetDatas<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();
            // Page numbers start at one. Zero or a negative number becomes 1, which makes the row
            // filter a.row > 0 and returns the first page.
            if (pageIndex <= 0)
                pageIndex = 1;
            // Numbers the filtered rows by ID descending and keeps the pageSize rows after the
            // earlier pages. For example, pageSize 10 and pageIndex 3 give a.row > 10 * (3-1) = 20
            // with top 10, which is rows 21 to 30. whereAndOrderby follows the table name here and
            // in the count query, so its text has to be valid at the end of both statements.
            string sql = string.Format("select top {0} a.* from(select ROW_NUMBER() OVER (order by {1} desc) as row,* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "ID", tableName, whereAndOrderby, pageSize, pageIndex);

            string key = XY.MD5(sql);
            // The total is stored under the page key plus _count, added right after the page with
            // the same thirty-minute span, so the cached branch can read both.
            string countkey = key+"_count";
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);
                DataTable ds = engine.Query(sql);
                DataTable countds = engine.Query(countsql);
                try
                {
                    // A missing or non-numeric count result sets count to 0 instead of failing the
                    // call.
                    count = Convert.ToInt32(countds.Rows[0][0]);
                }
                catch
                {
                    count = 0;
                }
              
                 IList<T> cache=  DataTableToList<T>(ds);
                XY.Cache.Add(key, cache, new TimeSpan(0, 30, 0));
                XY.Cache.Add(countkey, count, new TimeSpan(0, 30, 0));
                return cache;
            }
            else
            {
                // Convert.ToInt32 turns a null count entry into 0, so a page found without its
                // count reports zero records.
                object oc = XY.Cache.Get(countkey);
                count = Convert.ToInt32(oc);
                return (IList<T>)obj;
            }
        }
        #endregion

        #region 获取参数结果集
        /// <summary>
        /// 获取参数结果集
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <returns>结果集</returns>
        public IList<T> GetDatas<T>(string sql) where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();
            // The key depends on the full SQL text, so any change in the statement, even in
            // spacing, is a separate entry.
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                DataTable dt = engine.Query(sql);
                IList<T> cache = DataTableToList<T>(dt);
                XY.Cache.Add(key, cache, new TimeSpan(0, 30, 0));
                return cache;
            }
            else
            {
                // The stored value is the List<T> that DataTableToList builds, which is the type
                // this cast expects.
                return (List<T>)obj;
            }
        }
        #endregion

         #region 获取参数结果集
        /// <summary>
        /// 获取参数结果集
        /// </summary>
        /// <returns>结果集</returns>
        public IList<T> GetDatas<T>() where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();
            Type type = typeof(T);
            // The table name comes from the model's class name, so T must be named exactly like
            // its table and have an id column. GetGames and GetServers rely on this for xy_games
            // and cynelios.
            string sql = "select * from "+type.Name+" order by id desc";
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                DataTable dt = engine.Query(sql);
                IList<T> cache = DataTableToList<T>(dt);
                XY.Cache.Add(key, cache, new TimeSpan(0, 30, 0));
                return cache;
            }
            else
            {
                return (List<T>)obj;
            }
        }
        #endregion


        #region 获取单个数据量
        /// <summary>
        /// 获取单个数据量
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public object GetObject(string sql)
        {
            IDataBase engine = EngineFactory.CreateEngine();
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            // An empty result returns null and stores nothing, so the query runs again on the next
            // call with the same SQL. Otherwise only the first cell of the first row is kept and
            // returned.
            if (obj == null)
            {
                DataTable table = engine.Query(sql);
                if (table.Rows.Count == 0)
                {
                    return null;
                }
                XY.Cache.Add(key, table.Rows[0][0], new TimeSpan(0, 30, 0));
                try
                {
                    return table.Rows[0][0];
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
                    return obj;
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion

        #region 获得表格
        /// <summary>
        /// 获取非脏读表
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        private DataTable GetDataTable(string sql)
        {
            IDataBase engine = EngineFactory.CreateEngine();
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                DataTable table = engine.Query(sql);
                XY.Cache.Add(key, table, new TimeSpan(0, 30, 0));
                try
                {
                    return table;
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
                    return (DataTable)obj;
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion
        #region 获得游戏列表
        public IList<xy_games> GetGames()
        {
            return GetDatas<xy_games>();
        }
        #endregion
        #region 获得区服列表
        public IList<cynelios> GetServers()
        {
            return GetDatas<cynelios>();
        }
        #endregion
        #region 获得游戏所属区服列表
        /// <summary>
        /// gameid is an int, so the appended filter is always a plain number. The result is stored
        /// under this query's key like any other GetDatas call.
        /// </summary>
        public IList<cynelios> deServers(int gameid)
        {
            return GetDatas<cynelios>("select * from cynelios where GameId=" + gameid);
        }
        #endregion

        #region 删除cf服务器
        /// <summary>
        /// Marks the row with isdelete=1 instead of removing it, and GetList lists only rows with
        /// isdelete=0. The statement runs through GetObject, so its first cell, or null when it
        /// returns no rows, is what reaches XY.ToInt.
        /// </summary>
        public int Del(int id)
        {
            return XY.ToInt(GetObject("update cf_servers set isdelete=1 where ID=" + id));
        }
        #endregion
        #region 开启
        /// <summary>
        /// Start and Stop set isStop to 0 or 1 through the same GetObject path as Del.
        /// </summary>
        public int Start(int id)
        {
            return XY.ToInt(GetObject("update cf_servers set isStop=0 where ID=" + id));
        }
        #endregion
        #region 暂停
        public int Stop(int id)
        {
            return XY.ToInt(GetObject("update cf_servers set isStop=1 where ID=" + id));
        }
        #endregion
        #region 获得cf服务器列表
        public DataTable GetList(int gameid, int serverid, int pageSize, int pageIndex, out int DataCount)
        {
            // A gameid or serverid of 0 or -1 adds no filter, so those values list all games or
            // servers. For example, gameid 5 with serverid 0 gives where = " and m.GameId =5".
            string where = "";
            if (gameid != 0 && gameid != -1)
            {
                where += " and m.GameId =" + gameid;
            }
            if (serverid != 0 && serverid != -1)
            {
                where += " and m.ServerId =" + serverid;
            }
            // Numbers the undeleted, filtered cf_servers rows, then joins each one to its game and
            // server rows. pageSize 20 with pageIndex 2 keeps m.row > 20, which is rows 21 to 40.
            // Because the joins are inner, a server whose game or region row is absent does not
            // appear.
            string sql = "select top " + pageSize + "*  from (select ROW_NUMBER() over (order by ID desc)row,* from  cf_servers m where m.isdelete=0 " + where + ")m inner join dbo.xy_games g on g.ID=m.GameID   inner join cynelios s on m.ServerID=s.ID where m.row>(" + pageSize + "*(" + pageIndex + "-1)) order by m.ID desc";
            // XY.Cache.Delete receives the same MD5 key that GetDataTable computes for this sql
            // below, before the page is read.
            XY.Cache.Delete(XY.MD5(sql));
            // Numbers every cf_servers row, then applies isdelete and the same gameid and serverid
            // filters after the join. It therefore counts the same set of rows the page query
            // draws its pages from.
            string sqlcount = "select count(*) from (select ROW_NUMBER() over (order by ID desc)row,* from cf_servers)m inner join dbo.xy_games g on g.ID=m.GameID inner join dbo.cynelios s on m.ServerID=s.ID where m.isdelete=0";
            if (gameid != 0 && gameid != -1)
            {
                sqlcount += " and m.GameId =" + gameid;
            }
            if (serverid != 0 && serverid != -1)
            {
                sqlcount += " and m.ServerId =" + serverid;
            }

            IDataBase engine = EngineFactory.CreateEngine();
            // The count is queried through the engine on every call, without going through
            // XY.Cache.
            DataTable dsCount = engine.Query(sqlcount);
            try
            {
                // Any failure reading or parsing the count yields 0 instead of an exception.
                DataCount = int.Parse(dsCount.Rows[0][0]+"");
            }
            catch(Exception)
            {
                DataCount = 0;
            }
            DataTable dt = GetDataTable(sql);
            return dt;
        }
        #endregion

        #region 获得cf服务器列表
        public IList<cf_servers> GetList(int pageSize, int pageIndex, out int count)
        {
             // tableName is a join fragment here and whereAndOrderby carries its ON clause.
             // GetDatass therefore reads from xy_games inner join cf_servers on
             // xy_games.ID=cf_servers.GameID with no further filter.
             return GetDatass<cf_servers>("xy_games inner join cf_servers", pageSize, pageIndex, "on xy_games.ID=cf_servers.GameID" , out count);
        }

         #region 获取参数结果集
        /// <summary>
        /// 获取参数结果集
        /// </summary>
        /// <param name="tableName">表格名称</param>
        /// <param name="pageSize">要获取得记录条数</param>
        /// <param name="pageIndex">页数</param>
        /// <param name="whereAndOrderby">除去select的所有查询条件</param>
        /// <param name="count">返回总记录数</param>
        /// <returns>结果集</returns>
        public IList<T> GetDatass<T>(string tableName, int pageSize, int pageIndex, string whereAndOrderby, out int count) where T : IModelContext
        {
            IDataBase engine = EngineFactory.CreateEngine();
            if (pageIndex <= 0)
                pageIndex = 1;
            // Works like GetDatas but numbers rows by cf_servers.ID and selects only cf_servers.*
            // plus the row number, so T is filled from the cf_servers columns of the join.
            // pageSize 10 with pageIndex 2 returns rows 11 to 20.
            string sql = string.Format("select top {0} * from(select ROW_NUMBER() OVER (order by {1} desc) as row,cf_servers.* from {2} {3})a where a.row >( {4} * ({5}-1))", pageSize, "cf_servers.ID", tableName, whereAndOrderby, pageSize, pageIndex);

            string countsql = string.Format("select count(*) from {0} {1}", tableName, whereAndOrderby);

            // Both queries run on every call and nothing is stored.
            DataTable ds = engine.Query(sql);
            DataTable countds = engine.Query(countsql);
            try
            {
                count = Convert.ToInt32(countds.Rows[0][0]);
            }
            catch
            {
                count = 0;
            }

            return DataTableToList<T>(ds);
        }
        #endregion

        #endregion
        #region 一键链接处理
        public cf_gamelink GetGameLink(int gameid,int uid)
        {
            string sql = "select * from cf_gamelink where [uid] = '" + uid + "' and [gameid]='" + gameid + "'";
            // Calls XY.Cache.Delete with the same key that GetDatas computes for this sql, then
            // returns the first matching row, or null if there is none.
            XY.Cache.Delete(XY.MD5(sql));
            IList<cf_gamelink> list = GetDatas<cf_gamelink>(sql);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        public string gamelink(NameValueCollection para)
        {
            // game_all supplies the game id. The lookup passes -1 as XY.ToInt's second argument,
            // while the insert below calls XY.ToInt without one.
            int uid = XY.ToInt(para["uid"]);
            string gameid = para["game_all"];
            cf_gamelink model = GetGameLink(XY.ToInt(gameid,-1), uid);
            // When no link is stored for this uid and game, a new one is inserted. Each page field
            // comes from para, with an empty string when the field is absent, and sPayType is set
            // to 0 only on this path.
            if (model == null)
            {
                //新增
                cf_gamelink gamelink = new cf_gamelink();
                gamelink.gameid = XY.ToInt(gameid);
                gamelink.uid = uid;
                gamelink.pAnnounPage = para["pAnnounPage"] ?? "";
                gamelink.pBbsPage = para["pBbsPage"] ?? "";
                gamelink.pCallBackPage = para["pCallBackPage"] ?? "";
                gamelink.pCallBackSynPage = para["pCallBackSynPage"] ?? "";
                gamelink.pErrorPage = para["pErrorPage"] ?? "";
                gamelink.pFavoritesPage = para["pFavoritesPage"] ?? "";
                gamelink.pFCMPage = para["pFCMPage"] ?? "";
                gamelink.pGiftPage = para["pGiftPage"] ?? "";
                gamelink.pLoginpage = para["pLoginpage"] ?? "";
                gamelink.pPayPage = para["pPayPage"] ?? "";
                gamelink.pServerPage = para["pServerPage"] ?? "";
                gamelink.pServicePage = para["pServicePage"] ?? "";
                gamelink.WebSite = para["WebSite"] ?? "";
                gamelink.sPayType = 0;
                gamelink.pClientDownload = para["pClientDownload"] ?? "";
                if (Add<cf_gamelink>(gamelink) > 0)
                {
                    return "200";
                }
            }
            else
            {
                //修改
                model.pAnnounPage = para["pAnnounPage"]; 
                // On update, fields absent from para become null. Produce.Update skips null
                // properties, so those columns keep their stored values, and gameid, uid and
                // sPayType stay as loaded.
                model.pBbsPage = para["pBbsPage"];
                model.pCallBackPage = para["pCallBackPage"];
                model.pCallBackSynPage = para["pCallBackSynPage"];
                model.pErrorPage = para["pErrorPage"];
                model.pFavoritesPage = para["pFavoritesPage"];
                model.pFCMPage = para["pFCMPage"];
                model.pGiftPage = para["pGiftPage"];
                model.pLoginpage = para["pLoginpage"];
                model.pPayPage = para["pPayPage"];
                model.pServerPage = para["pServerPage"];
                model.pServicePage = para["pServicePage"];
                model.WebSite = para["WebSite"];
                model.pClientDownload = para["pClientDownload"];
                if (Update<cf_gamelink>(model) > 0)
                {
                    return "200";
                }
            }
            // Returns the text 200 after a successful insert or update, and error when Add or
            // Update returns zero or less.
            return "error";
        }
        #endregion
    }
}
