/*
 * Reads and updates member points, experience and level through IDataBase engines obtained from
 * EngineFactory. Read helpers send SQL through GetDatas2, which caches the mapped list for 30
 * minutes under a key XY.MD5 computes from the SQL text. DataTableToList fills model objects by
 * matching public property names to column names. AddScore and AddExp read the member's current
 * row, then insert a new one or update it, and then append an xy_score_log entry. AddScore clears
 * the whole cache first, while AddExp reads through GetUserLive, which drops only its own cache
 * entry, so each starts from the stored row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using com.ixvavia.engine;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;

namespace com.ixvavia.database
{
    public class score
    {
        /// <summary>
        /// Shared by GetDatas2, Add and Update; GetJingYan and GetDengJi create their own engine on
        /// each call instead.
        /// </summary>
        private readonly IDataBase _engine = EngineFactory.CreateEngine();
        /// <summary>
        /// 获取数据列表
        /// </summary>
        public IList<T> GetDatas2<T>(string sql) where T : IModelContext
        {
            // Identical SQL text gives the same key, so a repeat call within 30 minutes returns
            // the cached list without a query. An empty result is cached too, because an empty
            // list is not null.
            string path = XY.MD5(sql);//MD5
            //获取缓存
            object list = XY.Cache.Get(path);
            //判断
            if (list == null)
            {

                DataTable dt = _engine.Query(sql);
                IList<T> li = DataTableToList<T>(dt);
                //存储数据
                XY.Cache.Add(path, li, new TimeSpan(0, 30, 0));
                return li;
            }
            else
            {
                return (List<T>)list;
            }

        }
        #region 取表数据
        /// <summary>
        /// Each row yields a new T from T's assembly via CreateInstance, so T needs a public
        /// parameterless constructor. Every public property of T must name a column in the table,
        /// or the row indexer throws.
        /// </summary>
        internal IList<T> DataTableToList<T>(DataTable table)
        {
            Type t = typeof(T);
            var assembly = Assembly.GetAssembly(t);
            IList<T> list = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                object objinstance = assembly.CreateInstance(t.FullName);
                T item = (T)objinstance;
                PropertyInfo[] props = item.GetType().GetProperties();
                foreach (PropertyInfo prop in props)
                {
                    string name = prop.Name;
                    //运行时出错，如果不做处理，则报错Object of type 'System.DBNull' cannot be converted to type 'System.Boolean'.
                    if (prop.PropertyType.Name == "Boolean")
                    {
                        // The test is on the text form. "0" and "false" in any letter case give
                        // false. Anything else gives true, including "1" and DBNull, whose text is
                        // empty.
                        if (dr[name].ToString().ToUpper() == "0" || dr[name].ToString().ToUpper() == "FALSE")
                        {
                            prop.SetValue(item, false, null);
                        }
                        else
                        {
                            prop.SetValue(item, true, null);
                        }
                    }
                    else
                    {
                        if (dr.IsNull(name))
                        {
                            prop.SetValue(item, null, null);
                        }
                        else
                        {
                            // The column value goes to SetValue as is, with no conversion in this
                            // code.
                            prop.SetValue(item, dr[name], null);
                        }

                    }
                }
                list.Add(item);
            }
            return list;

        }
        #endregion

        /// <summary>
        /// 获取会员的经验值
        /// </summary>
        public string GetJingYan(int id)
        {
            IDataBase engine = EngineFactory.CreateEngine();
            try
            {
                // convert(int,Score) drops the fraction. Rows[0] throws when the member has no
                // xy_live row, and the catch turns that into "0".
                string exp = engine.QueryDataSet("select convert(int,Score) from xy_live where UserId='" + id + "'").Tables[0].Rows[0][0].ToString();

                //如果无经验则为0
                if (exp == null || exp == "")
                    exp = "0";

                // A NULL Score reaches this point as "0", because DBNull's text form is empty.
                return exp;
            }
            catch
            {
                return "0";//若会员经验值不存在，设置为默认值0
            }
            
        }

        /// <summary>
        /// 获取会员的等级
        /// </summary>
        public int GetDengJi(int id, int jingyan, out int xu)
        {
            try
            {
                IDataBase engine = EngineFactory.CreateEngine();
                // Thresholds come from column index 2 of the first nine rows matching
                // mall_level_%. Fewer than nine rows or a non-numeric value lands in the catch,
                // which reports level 0 with 0 to go.
                DataTable dt = engine.QueryDataSet("select * from xy_configuration where [Key] like 'mall_level_%'").Tables[0];
                int k = 0;        //记录配置文件中的等级key编号
                //循环配置文件中所定义的最大等级标记 9   9个等级标记
                for (int i = 0; i < 9; i++)
                {
                    // k counts the thresholds that are not above the member's experience. It
                    // equals the index of the next threshold only when those nine rows are in
                    // ascending order. Example: thresholds 0,100,300,… and jingyan 250 give k = 2
                    // and xu = 300 - 250 = 50.
                    if (!(Convert.ToInt32(dt.Rows[i][2].ToString()) > jingyan)) //配置文件中的经验值不大于会员经验值，则等级加一
                    {
                        k++;
                    }
                }

                // Reaching all nine thresholds means the top level, and there is no next row to
                // measure against.
                if (k == 9)//k值多少，代表该会员的等级是多少
                {
                    xu = 0;//如果等级编号等于最大等级编号 9 则是满级，返回0
                }
                else
                {
                    xu = Convert.ToInt32(dt.Rows[k][2].ToString()) - jingyan ;//否则返回距离下一等级的经验值
                }
                return k;
            }
            catch (Exception)
            {
                xu = 0;
                return 0;
            }
            
        }

        /// <summary>
        /// 添加对象
        /// </summary>
        public virtual long Add<T>(T item) where T : IModelContext
        {
            // Factory.Produce builds the insert SQL from the item, and the engine's Append result
            // is returned unchanged.
            string sql = Factory.Produce.Append<T>(item);
            return _engine.Append(sql);
        }

        /// <summary>
        /// 修改对象
        /// </summary>
        public virtual long Update<T>(T item) where T : IModelContext
        {
            string sql = Factory.Produce.Update<T>(item);
            int result = _engine.Update(sql);
            // The id is read from the item itself, so it is returned only when at least one row
            // was updated; otherwise the method returns -1.
            long Id = Factory.Produce.FindItemId<T>(item);
            if (result > 0)
            {
                return Id;
            }
            return -1;

        }
        /// <summary>
        /// 获取积分情况
        /// </summary>
        public xy_score GetScore(int id)
        {
            // The lookup goes through the 30-minute cache of GetDatas2, so a changed row is seen
            // only after the entry expires or the cache is cleared, as AddScore does first.
            IList<xy_score> list = GetDatas2<xy_score>("select * from xy_score where uID=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        /// <summary>
        /// 获取会员信息
        /// </summary>
        public xy_live GetVip(int id)
        {
            // The SQL text differs from GetUserLive's ([UserId] with brackets there), so the two
            // use separate cache entries and GetUserLive's delete does not refresh this one.
            IList<xy_live> list = GetDatas2<xy_live>("select * from xy_live where UserId=" + id);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
        /// <summary>
        /// 添加积分
        /// </summary>
        public void AddScore(int uid, decimal score, string whr)
        {
            // Clearing the whole cache makes GetScore read the current row rather than a list
            // cached before the last change.
            XY.Cache.Clear();//清空缓存
            xy_score tgscore = GetScore(uid);
            if (tgscore == null)
            {
                tgscore = new xy_score();
                // (int) cuts the fraction toward zero, here and in the update below. A score of
                // 2.7 adds 2 to the total, while the log entry keeps 2.7.
                tgscore.score = (int)score;
                tgscore.uID = uid;
                tgscore.uVip = 0;
                tgscore.string3 = "";
                tgscore.string4 = "";
                tgscore.string5 = "";
                Add<xy_score>(tgscore);
            }
            else
            {
                tgscore.score += (int)score;
                Update<xy_score>(tgscore);
            }
            xy_score_log tglog = new xy_score_log();
            tglog.Change =  score;
            tglog.Date = XY.NowTime;
            tglog.Info = whr + "-积分";
            tglog.UserId = uid;
            Add<xy_score_log>(tglog);
        }

        /// <summary>
        /// 添加经验
        /// </summary>
        public void AddExp(int uid, int exp, string whr)
        {
            // GetUserLive deletes its cache entry before reading, so the experience added here
            // starts from the stored value.
            xy_live tgscore = GetUserLive(uid);
            if (tgscore == null)
            {
                tgscore = new xy_live();
                tgscore.UserId = uid;
                tgscore.Score = exp;
                tgscore.Live = 0;
                Add<xy_live>(tgscore);
            }
            else
            {
                tgscore.Score += exp;
                Update<xy_live>(tgscore);
            }
            xy_score_log tglog = new xy_score_log();
            tglog.Change = exp;
            tglog.Date = XY.NowTime;
            tglog.Info = whr + "-经验";
            tglog.UserId = uid;
            Add<xy_score_log>(tglog);
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        public xy_live GetUserLive(int uid)
        {
            string sql = "select * from xy_live where [UserId]=" + uid;
            // Removing the entry forces GetDatas2 to query, and the fresh list is then cached
            // again for 30 minutes.
            XY.Cache.Delete(XY.MD5(sql));
            IList<xy_live> list = GetDatas2<xy_live>(sql);
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// 获取VIP设置
        /// </summary>
        public xy_configuration GetDatas()
        {
            // Only the first IsShowVip row is returned; the method returns null when none exists.
            IList<xy_configuration> list = GetDatas2<xy_configuration>("select * from xy_configuration where [key]='IsShowVip'");
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }
    }
}
