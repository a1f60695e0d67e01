/*
 * Reads and writes game gift-pack data through one IDataBase engine that is created with the
 * object, building each statement as concatenated SQL text. Reads go through GetDataSet, GetDatas2
 * or GetObject, which look up XY.Cache under XY.MD5 of the SQL text, query the engine only when
 * that lookup returns null, and add the result with a 30-minute TimeSpan. Writes go through Add,
 * Update and Delete. String arguments pass through EscapeSql or QuoteIdList before being placed
 * inside quotes, while int arguments are concatenated directly. GetMyCard, GetMyNewsCard,
 * GetMyNewsCardCount and DelGroupCard delete cache entries or clear the cache around their reads
 * and writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    /// <summary>
    /// 连接GameCard
    /// </summary>
    public class GameCards
    {
      
        /// <summary>
        /// Created once per GameCards instance and shared by every query and write below;
        /// connectEngine instead creates a new engine inside each method call.
        /// </summary>
        private  readonly IDataBase _engine = EngineFactory.CreateEngine();
        #region GameCardServer
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its surrounding quoted literal,
            // e.g. O'Neil becomes O''Neil; a null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将逗号分隔的ID转为带引号的SQL列表
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string QuoteIdList(string ids)
        {
            // Splits on commas, trims each part, escapes it and wraps it in quotes for an IN list,
            // e.g. "3, 5" gives '3','5'. An empty string still yields one item, '', and a null ids
            // throws on Split.
            return string.Join(",", ids.Split(',').Select(s => "'" + EscapeSql(s.Trim()) + "'").ToArray());
        }

        /// <summary>
        /// 获取单值
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual object GetObject(string sql)
        {
            // The SQL text itself is hashed into the key, so two calls share an entry only when
            // their strings match exactly, including spacing and concatenated values.
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null)
            {
                DataTable dt = _engine.Query(sql);
                // Zero rows return null without adding anything to the cache, so the next
                // identical call queries the engine again; GetMyCard depends on this when it
                // checks for an earlier claim.
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                else
                {
                    // Only the first column of the first row is kept. It may be DBNull, which
                    // HasCard turns into -1 through its empty ToString.
                    XY.Cache.Add(key, dt.Rows[0][0], new TimeSpan(0, 30, 0));
                    try
                    {
                        return dt.Rows[0][0];
                    }
                    catch
                    {
                        return null;
                    }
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

        /// <summary>
        ///  添加数据返回id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // The SQL text from Factory.Produce.Append is run through the engine's Append, and its
            // long result is returned unchanged; GetMyCard does not use it.
            string sql = com.ixvavia.database.Factory.Produce.Append<T>(item);
            return _engine.Append(sql);
        }

        /// <summary>
        /// 根据语句 删除
        /// </summary>
        /// <returns>影响行数</returns>
        public virtual long Delete(string addsql)
        {
            // Runs the caller's SQL through the engine's Append and returns its result;
            // DelGroupCard passes a two-statement batch here.
            return _engine.Append(addsql);
        }





        /// <summary>
        /// Builds one T per row by reflection. T needs a public parameterless constructor for
        /// CreateInstance, and every public property must name a column of the table, otherwise
        /// row[name] throws.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table) where T : class
        {
            Type type = typeof(T);
            Assembly asbl = Assembly.GetAssembly(type);
            IList<T> resultList = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                object inst =  asbl.CreateInstance(type.FullName);
                T a = (T)inst;
                PropertyInfo[] pros = a.GetType().GetProperties();
                foreach (PropertyInfo p in pros)
                {
                    string name = p.Name;
                    // Boolean properties read 0 or FALSE (any case) as false and every other value
                    // as true, so a DBNull or empty column becomes true.
                    if (p.PropertyType.Name == "Boolean")
                    {
                        if (row[name].ToString().ToUpper() == "0" || row[name].ToString().ToUpper() == "FALSE")
                        {
                            p.SetValue(a, false, null);
                        }
                        else
                        {
                            p.SetValue(a, true, null);
                        }
                    }
                    else
                    {
                        // Non-Boolean values are assigned without conversion, so the column's CLR
                        // type must be assignable to the property type or SetValue throws.
                        if (row.IsNull(name))
                        {
                            p.SetValue(a, null, null);
                        }
                        else
                        {
                            p.SetValue(a, row[name], null);
                        }
                    }
                }
                resultList.Add(a);
            }
            return resultList;
        }

        /// <summary>
        /// 游戏数据列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null) //如果cache里没有
            {
                // An empty result becomes an empty list, and it is cached like any other list,
                // unlike the zero-row case in GetObject.
                DataTable dt = _engine.Query(sql);
                IList<T> listT = DataTableToList<T>(dt);
                XY.Cache.Add(key, listT, new TimeSpan(0, 30, 0));
                return listT;
            }
            // A cache hit is cast to List<T>, which matches the List<T> that DataTableToList
            // builds.
            return (List<T>)obj; 
        }

        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public virtual DataSet GetDataSet(string sql)
        {
            string key = XY.MD5(sql);
            object obj = XY.Cache.Get(key);
            if (obj == null) //如果cache里没有
            {
                DataSet dt = _engine.QueryDataSet(sql);
                // The whole DataSet is added even when its tables have no rows, so empty results
                // are reused just like full ones.
                XY.Cache.Add(key, dt, new TimeSpan(0, 30, 0));
                try
                {
                    return dt;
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
                    return (DataSet)obj;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = com.ixvavia.database.Factory.Produce.Update<T>(item);

            // The affected-row count decides the result: more than zero returns the ID read from
            // the item by FindItemId, anything else returns -1.
            int a = _engine.Update(sql);
            long id = com.ixvavia.database.Factory.Produce.FindItemId<T>(item);
            if (a > 0)
            {
                return id;
            }
            else
            {
                return -1;
            }
        }


        #endregion


        #region GameCard

        /// <summary>
        /// 获取我的礼包游戏
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="shougroup"></param>
        /// <returns></returns>
        public DataSet GetMyGiftAndGame( int UserId, int shougroup)
        {
            // Selects the games this user has in xy_mygame (group by lists each GameId once),
            // left-joined to their gift cards and server rows, excluding deleted games.
            return GetDataSet("select * from xy_games g left join xy_gamecard gc on g.ID=gc.GameId left join cynelios s on g.ID=s.GameId  where  g.ID in(select xy_mygame.GameId from xy_mygame where xy_mygame.UserId ="+UserId+"  group by xy_mygame.GameId) and g.IsDelete=0");
        }


        /// <summary>
        /// 根据游戏id获取服务器
        /// </summary>
        /// <param name="gid"></param>
        /// <param name="showgroup"></param>
        /// <returns></returns>
        public IList<cynelios> GetGiftServerByGid(string gid, int showgroup)
        {

            string sql="";
            // showgroup 0 returns every non-deleted server of the listed games; any other value
            // also requires ShowGroup=1.
            if (showgroup==0)
            {
                
                 // gid is a comma-separated list of game IDs, quoted item by item by QuoteIdList.
                 sql = "select * from cynelios where [GameId] in (" + QuoteIdList(gid) + ") and IsDelete=0"  ;
            }
            else
            {
                sql = "select * from cynelios where [GameId] in (" + QuoteIdList(gid) + ") and IsDelete=0 and ShowGroup=1";
            }
           
            return GetDatas2<cynelios>(sql );
        }

        /// <summary>
        /// 根据游戏id获取服务器礼包
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public IList<xy_gamecard> GetGiftCardByGid(string gid)
        {
            return GetDatas2<xy_gamecard>("select * from xy_gamecard where [GameId] in (" + QuoteIdList(gid) + ")");
        }



        /// <summary>
        /// 以礼包类型为组获取列表
        /// </summary>
        /// <param name="index"></param>
        /// <param name="pagesize"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_view_gamecard> GetGroupCard(int index, int pagesize, out int count)
        {
            count = 0;
            return GetDatas2<xy_view_gamecard>("select * from xy_gamecard");
        }

        /// <summary>
        /// 以组获取我的礼包卡
        /// </summary>
        /// <param name="gameid"></param>
        /// <param name="serverid"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public DataSet GetGroupMyCard(string gameid,string serverid, int pageSize, int pageIndex, out int count)
        {
            // Row numbers come from the whole xy_gamecard table ordered by id desc; with pageSize
            // 10 and pageIndex 3 this keeps row > 20, and top 10 then takes ten name groups from
            // those rows.
            string sqlx = " where 1=1 and a.row>(" + pageSize + "*(" + pageIndex + "-1))";
            // sqlc carries the same GameId and serverid filters without the row filter, for the
            // total count.
            string sqlc = " where 1=1";
            // -1, an empty string and null all mean no filter on that column.
            if (gameid != "-1" && gameid != ""&&gameid!=null)
            {
                sqlx = sqlx + " and GameId='" + EscapeSql(gameid) + "'";
                sqlc = sqlc + " and GameId='" + EscapeSql(gameid) + "'";
            }
            if (serverid != "-1" && serverid != "" && serverid != null)
            {
                sqlx = sqlx + " and serverid='" + EscapeSql(serverid) + "'";
                sqlc = sqlc + " and serverid='" + EscapeSql(serverid) + "'";
            }
            // Rows are grouped by CName with max() over the other columns, so each group reports
            // its highest id. SumSl and SY_SL start at 0 and are filled below, and CanRepeat is
            // mapped from 'true'/'false' to fixed display text.
            string sql = "select top "+pageSize+" a.CName,max(a.GameId) as GameId,max(a.ServerId)ServerId,max(a.VIP)VIP,(0) SumSl,(0)SY_SL, max((case a.CanRepeat when 'true' then '可以领取' when 'false' then '不能领取' end))CanRepeat,max(a.id) id  from (select ROW_NUMBER() over (order by id desc)row,* from  dbo.xy_gamecard )a " +
sqlx + "   group by CName";
            DataSet listA = GetDataSet(sql);
            // For each group, two count queries run on xy_cards by that group's id: one for all
            // codes and one for codes with IsReceive='false'. Both go through GetDataSet and are
            // cached under their own SQL text.
            for (int i = 0; i < listA.Tables[0].Rows.Count; i++)
            {
                DataSet entitySY = GetDataSet("select isnull(count(*),0)SY_SL from xy_cards where CardId='" + listA.Tables[0].Rows[i]["id"] + "' and IsReceive='false'" );
                DataSet entitySum = GetDataSet("select isnull(count(*),0)SumSL from xy_cards where CardId='" + listA.Tables[0].Rows[i]["id"] + "'");
                // The counts are written back into the rows of the table being returned, as
                // strings.
                listA.Tables[0].Rows[i]["SumSL"] = entitySum.Tables[0].Rows[0]["SumSL"].ToString();
                listA.Tables[0].Rows[i]["SY_SL"] = entitySY.Tables[0].Rows[0]["SY_SL"].ToString();

            }
            DataSet listB= GetDataSet("select isnull(count (distinct CName),0) count from xy_gamecard");
            // && binds tighter than ||, so this is true when either the game filter or the server
            // filter is active; then the unfiltered distinct-name count is replaced by the
            // filtered one.
            if (gameid != "-1" && gameid != "" && gameid != null || serverid != "-1" && serverid != "" && serverid != null)
            {
                listB = GetDataSet("select isnull(count (distinct CName),0) count from xy_gamecard "+sqlc);
            }
            // count is the number of distinct card names, which matches the grouped rows of listA
            // rather than the number of individual codes.
            count = int.Parse(listB.Tables[0].Rows[0]["count"].ToString());
            return listA;
        }

        /// <summary>
        /// 礼包详细列表
        /// </summary>
        /// <param name="cardname"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public DataSet GetGroupCardDeil(string cardname, int pageSize, int pageIndex, out int count)
        {
            // Pages xy_cards by row numbers over the whole table ordered by id desc, joined to the
            // card definition with the given CName; IsReceive is mapped to fixed display text.
            DataSet listA = GetDataSet("select  top " + pageSize + " a.CardId,a.CardInfo ,(case a.IsReceive when 'false' then '未领取' when 'true' then'已领取' end)IsReceive, g.CName,g.VIP from (select ROW_NUMBER() over (order by id desc)row,* from  dbo.xy_cards)a inner join dbo.xy_gamecard g on a.CardId=g.ID and  CName='"  + EscapeSql(cardname) + "' and a.row>(" + pageSize + "*(" + pageIndex + "-1))");
            // The total counts every code for that card name, regardless of the page.
            DataSet listB = GetDataSet("select isnull(count(*),0) count from xy_cards a inner join xy_gamecard g on a.CardId=g.ID and CName='" + EscapeSql(cardname) + "'");
            count = int.Parse(listB.Tables[0].Rows[0]["count"].ToString());
            return listA;
        }

        /// <summary>
        /// 删除分组礼包卡
        /// </summary>
        /// <param name="cardname"></param>
        /// <param name="gameid"></param>
        /// <param name="serverid"></param>
        /// <returns></returns>
        public string DelGroupCard(string cardname, string gameid, string serverid)
        {
            // Codes in xy_cards are deleted first, while the matching xy_gamecard IDs still exist
            // for the subquery, and then the card definitions themselves are deleted.
            Delete("delete from xy_cards where CardId in (select ID from xy_gamecard where CName='" + EscapeSql(cardname) + "' and GameId='" + EscapeSql(gameid) + "' and ServerId='" + EscapeSql(serverid) + "'); delete from xy_gamecard where CName='" + EscapeSql(cardname) + "' and GameId='" + EscapeSql(gameid) + "' and ServerId='" + EscapeSql(serverid) + "'");
            // The cache is cleared after both deletes, and the method returns "200" whatever
            // Delete reported.
            XY.Cache.Clear();
            return "200";
        }


        /// <summary>
        /// 获取礼包卡领取列表
        /// </summary>
        /// <param name="gameid"></param>
        /// <param name="serverid"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public DataSet GetMyCardDeil(string gameid, string serverid, int pageSize, int pageIndex, out int count)
        {
            // Joins claim records to xy_users and pages by row numbers ordered by Time desc across
            // all of xy_mycard.
            string sqlC = " select  top " + pageSize + " m.ID,m.CardName,m.GameId,m.ServerId,m.Card,u.Name,m.Time  from (select ROW_NUMBER() over (order by Time desc)row,* from dbo.xy_mycard)m inner join dbo.xy_users u on m.UserID=u.ID where  m.row>(" + pageSize + "*(" + pageIndex + "-1))";
            string sql = "";
            // Only -1 and null skip a filter here, so an empty string still filters on GameId=''.
            if (gameid != "-1" && gameid != null)
            {
                sql = sql + " and m.GameId='" + EscapeSql(gameid)+"'";
            }
            if (serverid != "-1"  && serverid != null)
            {
                sql = sql + " and m.ServerId='" + EscapeSql(serverid) + "'";
            }
            sqlC = sqlC+sql;
            DataSet listA = GetDataSet(sqlC);
            // The count reuses the same filter fragment with the alias m, so it covers the
            // filtered rows without the page limit.
            DataSet listB = GetDataSet("select isnull(count(*),0) count from xy_mycard m where 1=1"+sql);
            count = int.Parse(listB.Tables[0].Rows[0]["count"].ToString());
            return listA;
        }

        /// <summary>
        /// 获取礼包
        /// </summary>
        /// <returns></returns>
        public IList<xy_gamecard> GetGiftByGid(int sugid,int serverId)
        {
            return GetDatas2<xy_gamecard>("select * from xy_gamecard where [GameId] = "+sugid+" and [ServerId]="+serverId );
        }

        /// <summary>
        /// 是否存在礼包
        /// </summary>
        /// <param name="gid"></param>
        /// <param name="sid"></param>
        /// <param name="cardname"></param>
        /// <returns></returns>
        public int HasCard(int gid, int sid, string cardname)
        {
            // GameId and ServerId are compared as numbers, while the card name is quoted after
            // escaping.
            object obj = GetObject("select ID from xy_gamecard where [GameId]=" + gid + " and [ServerId]=" + sid + " and [CName] = '"+EscapeSql(cardname)+"'");
            // No matching row gives null, and a DBNull ID gives an empty string; both cases return
            // -1.
            if (obj == null)
            {
                return -1;
            }
            if (string.IsNullOrEmpty(obj.ToString()))
            {
                return -1;
            }
            return XY.ToInt(obj);
        }

        /// <summary>
        /// 获取礼包
        /// </summary>
        /// <param name="gfid"></param>
        /// <returns></returns>
        public xy_gamecard GetGiftById(int gfid)
        {
            // Returns the first row for this ID, or null when the cached list is empty.
            IList<xy_gamecard> list = GetDatas2<xy_gamecard>("select * from xy_gamecard where ID=" + gfid+"" );
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// 获取用户礼包
        /// </summary>
        /// <param name="gfid"></param>
        /// <returns></returns>
        public string GetMyCard(int uid, int gid, int sid, int gfid)
        {
            // An earlier claim by this user for the same game, server and card type returns the
            // stored code, so repeated calls hand out the same code.
            object mycard = GetObject("select [Card] from xy_mycard where [UserID]=" + uid + " and [GameId]=" + gid + " and [ServerId]=" + sid + " and [CardType]=" + gfid + "");
            if (mycard != null && !string.IsNullOrEmpty(mycard.ToString()))//我玩没有
            {
                return mycard.ToString();
            }
            IList<xy_gamecard> listg1 = GetDatas2<xy_gamecard>("select top 1 * from xy_gamecard where [id]=" + gfid + "" );
            if (listg1.Count > 0)
            {
                xy_gamecard card = listg1[0];
                // The user's level comes from score.GetUserLive; without a record the user counts
                // as level 0, so any card whose VIP is above 0 is refused.
                xy_live userlive = new score().GetUserLive(uid);
                if (userlive == null)//如果无Vip
                {
                    userlive = new xy_live() { Live = 0 };
                }
                if (userlive.Live < card.VIP) //级别不够
                {
                    return "领取该礼包需要VIP" + card.VIP + "及以上等级";
                }

                // CanRepeat false stops this card's codes from being handed out to anyone and
                // returns a fixed message.
                if (!card.CanRepeat) //如果不能领取
                {
                    return "该服礼包暂不开启发放";
                }

                string sqlA = "select top 1 * from xy_cards where [IsReceive]=0 and [CardId]=" + card.ID + "";
                // The cached result of this exact query is deleted first, so the unreceived-code
                // lookup reads current rows instead of a code that may have been claimed since.
                XY.Cache.Delete(XY.MD5(sqlA));
                IList<xy_cards> listA = GetDatas2<xy_cards>(sqlA);
                if (listA.Count > 0)
                {
                    xy_cards entityy = listA[0];

                    xy_mycard entityA = new xy_mycard() { Card = entityy.CardInfo, GameId = gid, ServerId = sid, Time = XY.NowTime, UserID = uid,CardType=(int)card.ID,CardName=card.CName };

                    entityy.IsReceive = true;
                    // The update matches only while IsReceive is still 0, so when two requests
                    // pick the same code only the one that changes a row records the claim and
                    // returns the code; the other falls through to -error-.
                    if (_engine.Update("update xy_cards set [IsReceive]=1 where [IsReceive]=0 and [ID]=" + entityy.ID) > 0)
                    {
                        Add<xy_mycard>(entityA);

                        return entityA.Card;
                    }
                }
            }
            // -error- also covers a card ID with no definition and a card with no unreceived codes
            // left.
            return "-error-";
        }
        #endregion

        /// <summary>
        /// 我最新领取的礼包游戏
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public DataSet GetMyNewsCard(string userid, int pageSize, int pageIndex)
        {
            // Pages claim records joined to their game (inner join, so claims whose game row is
            // absent drop out) and to their server (left join, so an absent server gives a null
            // name).
            string sql = "select top " + pageSize + " m.Card,m.CardName,m.Time,m.UserID,g.Name,s.Name  from (select ROW_NUMBER() over (order by Time desc)row,* from  dbo.xy_mycard)m inner join dbo.xy_games g on m.GameId=g.ID  left join dbo.cynelios s on m.ServerId=s.ID where 1=1" +
     " and m.row>(" + pageSize + "*(" + pageIndex + "-1))";
            // An empty userid lists claims for all users.
            if (userid != "")
            {
                sql = sql + " and m.UserID='" + EscapeSql(userid) + "'";
            }
            // The entry for this exact SQL is deleted first, so GetDataSet finds nothing cached,
            // queries the engine and adds the new result.
            XY.Cache.Delete(XY.MD5(sql));
            DataSet listA = GetDataSet(sql);
            return listA;
        }

        /// <summary>
        /// 获取我的礼包数量
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public DataSet GetMyNewsCardCount(string userid)
        {
            string sql = " select count(*) from xy_mycard  where 1=1 ";
            if (userid != "")
            {
                sql = sql + " and UserID='" + EscapeSql(userid) + "'";
            }
            // As in GetMyNewsCard, an empty userid counts every row, and the cached entry is
            // deleted before the read.
            XY.Cache.Delete(XY.MD5(sql));
            DataSet listB = GetDataSet(sql);
            return listB;
        }
    }
}
