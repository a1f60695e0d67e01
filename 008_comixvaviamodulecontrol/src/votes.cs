/*
 * Serves the /votes/ pages from the /theme/votes/ theme. The path has /votes/ and .html removed
 * and is compared with big_img and index_votes, and any other path renders nothing. A logged-in
 * visitor's user record, group, fields, score and VIP level are put into the template first for
 * both views. big_img pages through images one at a time for a given name and account. index_votes
 * works out the visitor's remaining daily votes, optionally casts a vote for the id in the
 * request, then lists contestants 20 per page with slides and site navigation.
 */
using System;
using com.ixvavia.business;
using com.ixvavia.business.View.Account;
using com.ixvavia.database;
using com.ixvavia.model;
using System.Web;

namespace com.ixvavia.modulecontrol
{
    class votes
    {
        internal void EnginePay(string Path, HttpContext context, string theme)
        {
            TemplateRender template = new TemplateRender("/theme/votes/");
            // Only the bare names match: /votes/big_img.html gives big_img, while a nested path
            // such as /votes/a/big_img.html keeps its slash and matches neither branch.
            var path = Path.Replace("/votes/", "").Replace(".html", "");
            var paths = path.Split('/');


            #region 用户登录状态相关信息

            // m_user_loginuser stays null for anonymous visitors, and the index_votes branch
            // reloads the user itself.
            xy_users m_user_loginuser = null;
            if (Account.LoginUser != null)
            {
                m_user_loginuser = new User().GetUserByAccount(Account.LoginUser.Account);
                template.Put("user", m_user_loginuser);
                template.Put("user_group", new GroupManage().GetGroupById(m_user_loginuser.Group));
                template.Put("user_fields", new User().GetUserFieldById(m_user_loginuser.ID));
                VIP vip = new VIP();
                com.ixvavia.business.score scorebll = new com.ixvavia.business.score();
                template.Put("uSrc", scorebll.GetScore(m_user_loginuser.ID));//赠送金额 
                template.Put("uVip", vip.GetUserLive(m_user_loginuser.ID));
            }

            #endregion



            // 查看大图 
            if (path == "big_img")
            {
                // Without both name and account the image lookup is skipped, but big_img.svt still
                // renders.
                if (!string.IsNullOrEmpty(context.Request.Params["name"]) && !string.IsNullOrEmpty(context.Request.Params["account"]))
                {
                    // pindex stays 0 unless a positive number is given, and the view is told at
                    // least page 1. With a page size of 1, each page holds a single image.
                    int pindex = 0;
                    if (XY.ToInt(context.Request.Params["pindex"]) > 0)
                    {
                        pindex = XY.ToInt(context.Request.Params["pindex"]);
                    }
                    int dataCount = 0;
                    int pagesize = 1;
                    var m = new com.ixvavia.business.votes().GetImgByAN(context.Request.Params["name"], context.Request.Params["account"], pagesize, pindex, out dataCount);
                    template.Put("name", context.Request.Params["name"].ToString());
                    template.Put("account", context.Request.Params["account"].ToString());
                    template.Put("pageIndex", pindex < 1 ? 1 : pindex);
                    template.Put("dataCount", dataCount);
                    template.Put("pagesize", pagesize);
                    template.Put("imgs", m);
                    // When the lookup finds nothing, pageIndex is set to "0" for the view instead
                    // of the page number.
                    if (m.Count == 0)
                    {
                        template.Put("pageIndex", "0");
                    }
                }
                template.Show("big_img.svt");
            }


            if (path == "index_votes")
            {
                // The remaining allowance, num, is the daily allowance minus votes cast today,
                // floored at 0. ulive carries the user's star level.
                if (Account.LoginUser != null)
                {
                    var m_user = new User().GetUserByAccount(Account.LoginUser.Account);
                    if (m_user != null)
                    {
                        template.Put("user", m_user);
                    }
                    var live = new com.ixvavia.business.votes().GetLiveById(m_user.ID);//星级
                    int tlive = live.Live;
                    var votes = new com.ixvavia.business.votes().GetVipvotes();
                    int viptval = 0;
                    // The allowance is vnum plus the bonus v0 to v9 matching the user's star
                    // level. For example, vnum 3, level 2 and v2 2 give 5, and 4 votes today leave
                    // num at 1. A level outside 0 to 9, or no settings row, leaves the allowance
                    // at 0.
                    if (votes != null)
                    {
                        if (tlive == 0)
                        {
                            viptval = votes.vnum + votes.v0;
                        }
                        if (tlive == 1)
                        {
                            viptval = votes.vnum + votes.v1;
                        }
                        if (tlive == 2)
                        {
                            viptval = votes.vnum + votes.v2;
                        }
                        if (tlive == 3)
                        {
                            viptval = votes.vnum + votes.v3;
                        }
                        if (tlive == 4)
                        {
                            viptval = votes.vnum + votes.v4;
                        }
                        if (tlive == 5)
                        {
                            viptval = votes.vnum + votes.v5;
                        }
                        if (tlive == 6)
                        {
                            viptval = votes.vnum + votes.v6;
                        }
                        if (tlive == 7)
                        {
                            viptval = votes.vnum + votes.v7;
                        }
                        if (tlive == 8)
                        {
                            viptval = votes.vnum + votes.v8;
                        }
                        if (tlive == 9)
                        {
                            viptval = votes.vnum + votes.v9;
                        }
                    }
                    int votetval = 0;
                    votetval = new com.ixvavia.business.votes().getVoteT(m_user.ID).Count;//当天
                    int pn = viptval - votetval;
                    if (pn > 0)
                    {
                        template.Put("num", pn);
                    }
                    else
                    {
                        template.Put("num", 0);
                    }
                    template.Put("ulive", tlive);
                }

                #region 投票动作
                // A vote is cast only when id converts to a positive number. Voting needs login;
                // otherwise the visitor is redirected to /login.html and the method returns
                // without rendering.
                string userid = context.Request.Params["id"];
                if (XY.ToInt(userid) > 0)
                {
                    if (Account.LoginUser == null)
                    {
                        context.Response.Redirect("/login.html");
                        return;
                    }
                    var user = new User().GetUserByAccount(Account.LoginUser.Account);
                    // The same allowance rule as above is applied to the voter.
                    var live = new com.ixvavia.business.votes().GetLiveById(user.ID);//星级
                    int tlive = live.Live;
                    var votes = new com.ixvavia.business.votes().GetVipvotes();
                    int viptval = 0;
                    if (votes != null)
                    {
                        if (tlive == 0)
                        {
                            viptval = votes.vnum + votes.v0;
                        }
                        if (tlive == 1)
                        {
                            viptval = votes.vnum + votes.v1;
                        }
                        if (tlive == 2)
                        {
                            viptval = votes.vnum + votes.v2;
                        }
                        if (tlive == 3)
                        {
                            viptval = votes.vnum + votes.v3;
                        }
                        if (tlive == 4)
                        {
                            viptval = votes.vnum + votes.v4;
                        }
                        if (tlive == 5)
                        {
                            viptval = votes.vnum + votes.v5;
                        }
                        if (tlive == 6)
                        {
                            viptval = votes.vnum + votes.v6;
                        }
                        if (tlive == 7)
                        {
                            viptval = votes.vnum + votes.v7;
                        }
                        if (tlive == 8)
                        {
                            viptval = votes.vnum + votes.v8;
                        }
                        if (tlive == 9)
                        {
                            viptval = votes.vnum + votes.v9;
                        }
                    }
                    int votetval = 0;
                    votetval = new com.ixvavia.business.votes().getVoteT(user.ID).Count;//当天
                    // The vote goes through only while today's count is below the allowance. The
                    // target's Votes is raised by one and saved, and only a successful save writes
                    // a vote_log row with the voter, client IP, the IP's country and area, and the
                    // time.
                    if (votetval < viptval)//没有超过投票权限
                    {
                        var vuser = new com.ixvavia.business.votes().GetUserById(XY.ToInt(userid));
                        vuser.Votes = vuser.Votes + 1;
                        long res = new com.ixvavia.database.votes().Update(vuser);
                        //成功
                        if (res > 0)
                        {
                            IpAddress.IPLocation location = new com.ixvavia.business.IpAddress("").GetIPLocation(XY.ClientIp);
                            var country = location.country;
                            var area = location.area;
                            var resr = new com.ixvavia.database.votes().Add(new vote_log { UId = user.ID, IP = XY.ClientIp, IpAdd = country + area, Time = XY.ToDateTime(DateTime.Now), Account = user.Account });
                            if (resr > 0)
                            {
                                // The success message and the suc flag are set only when both the
                                // update and the log insert report a positive result. If either
                                // fails, no msg is set at all.
                                string msgna = "恭喜您，投票成功！";
                                template.Put("msg", msgna);
                                template.Put("suc", "suc");
                            }
                        }
                    }
                    else//已经超过今天的投票限权
                    {
                        string msgna = "您今天已经没有投票次数了";
                        template.Put("msg", msgna);
                        template.Put("be", "be");
                    }
                    XY.Cache.Clear();
                }
                #endregion

                #region 列表选手
                // The listing runs after the vote action, so its query comes after any update. pi
                // stays 0 unless pindex is positive, and the view gets at least page 1 with 20
                // contestants per page.
                int pindex = XY.ToInt(context.Request.Params["pindex"]);
                int pi = 0;
                if (pindex > 0)
                {
                    pi = pindex;
                }
                int dataCount = 0;
                int pagesize = 20;
                var us = new com.ixvavia.business.votes().getAllUserByVotes(pagesize, pi, out dataCount);
                template.Put("pageIndex", pi < 1 ? 1 : pi);
                template.Put("dataCount", dataCount);
                template.Put("pagesize", pagesize);
                #endregion


                //幻灯
                var sl = new com.ixvavia.business.votes().getAllSlides();
                // Slides, contestants and site navigation are loaded on every index_votes request,
                // with or without login.
                template.Put("slider", sl);
                template.Put("users", us);

                //网站导航
                var navs = new com.ixvavia.business.nav().GetWebNav();
                template.Put("nav", navs);

                template.Show("index_votes.svt");
            }
        }
    }
}
