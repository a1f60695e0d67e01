/*
 * Business methods for forum topics built on the bbs ht data class. Add builds a topic from form
 * fields for the logged-in user and inserts it, while update and delete first load the stored row
 * by id and then save or remove it. Each write returns "200" when the data call reports a positive
 * result and a localized message otherwise.
 */
using System;
using com.ixvavia.database.bbs;
using com.ixvavia.model;
using System.Data;
using System.Collections.Specialized;
namespace com.ixvavia.business.View.BBS
{
    public class ht
    {
        /// <summary>
        /// A single data-access object shared by every method.
        /// </summary>
        private com.ixvavia.database.bbs.ht _ht = new com.ixvavia.database.bbs.ht();
        /// <summary>
        /// 发表新话题
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public String Add(System.Collections.Specialized.NameValueCollection form)
        {
            // A missing or empty html_html returns "-1" before any database work; ftid must parse
            // as an integer or int.Parse throws.
            if (form["html_html"] != null && form["html_html"] != "")
            {
                bbs_ht model = new bbs_ht()
                {
                    ftId = int.Parse(form["ftid"].ToString()),
                    Userid = business.View.Account.Account.LoginUser.ID,
                    Content = sdk.UnBBS(form["html_html"]),
                    datetime = XY.NowTime,
                };
                long InsertResult = _ht.Add<bbs_ht>(model);
                if (InsertResult > 0)
                {
                    #region 发帖奖励
                    DataSet ds = this._ht.GetBBS_HTCount();
                    // The reward block runs only after a successful insert and while the count
                    // from GetBBS_HTCount is at most mall_ticp_max; a non-numeric count or setting
                    // throws here.
                    if(int.Parse(ds.Tables[0].Rows[0]["count"].ToString())<=int.Parse(app.Setting("mall_ticp_max")))
                    {
                        decimal systicp;decimal malltticp;
                        systicp = 0;
                        malltticp = 0;
                        // Each failed parse leaves its amount at 0 rather than aborting the post.
                        try
                        {
                            systicp = decimal.Parse(app.Setting("sysexp_ticp"));
                        }
                        catch
                        {
                        }
                        try
                        {
                            malltticp = decimal.Parse(app.Setting("mall_ticp"));
                        }
                        catch
                        {
                        }

                        score Score = new score();
                    }
                    #endregion
                }
                // The result depends only on the insert, not on the reward block.
                return InsertResult > 0 ? "200" : Lng.Lang("MSG-0085");
            }
            else
            {
                return "-1";
            }
        }
        /// <summary>
        /// 根据Id查询Model model.bbs_ht
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public model.bbs_ht GetBBS_HT_Model(int Id)
        {
            return _ht.GetBBS_HT(Id);
        }

        /// <summary>
        /// 查询一个帖子
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataSet GetBBS_HT(string id)
        {
            return _ht.GetBBS_HTList(id);
        }
       
        /// <summary>
        /// 修改帖子
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string update(System.Collections.Specialized.NameValueCollection form)
        {
            // Only Content is replaced; all other fields keep their stored values.
            int Id = XY.ToInt(form["evid"]);
            model.bbs_ht model = _ht.GetBBS_HT(Id);
            model.Content =sdk.UnBBS(form["html_html"]);
            long keys = _ht.Update<model.bbs_ht>(model);

            return keys > 0 ? "200" : Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// 删除 帖子
        /// </summary>
        /// <param name="htid"></param>
        /// <returns></returns>
        public String delete(int htid)
        {
            // The row is loaded first because Delete takes a model, not an id.
            bbs_ht model = _ht.GetBBS_HT(htid);
            long keys = _ht.Delete<model.bbs_ht>(model);
            return keys > 0 ? "200" : Lng.Lang("MSG-0085");
        }
    }
}
