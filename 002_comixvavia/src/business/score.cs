/*
 * Handles user points (xy_score) and experience levels (xy_live), plus redeeming shop products for
 * points. The small methods forward to the single database object held in _score. GetScore(string,
 * string) checks the product's sale window, login, stock, VIP level and balance in that order. It
 * then either returns a routing hint ("virtual", "shop/selectadd.html", "addressError") or
 * performs the redemption: it lowers stock, deducts points, writes an exchange note and a porder
 * record, and grants virtual rewards. "200" means a completed redemption; other strings are
 * messages or hints for the caller.
 */
using System;
using System.Linq;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using com.ixvavia.database;

namespace com.ixvavia.business
{
    public class score
    {
        /// <summary>
        /// One data-access instance shared by every method of this object, including all reads and
        /// updates in the redemption flow.
        /// </summary>
        private com.ixvavia.database.score _score = new com.ixvavia.database.score();

        /// <summary>
        /// 增加相应经验值到某用户
        /// </summary>
        /// <param name="live"></param>
        /// <param name="uid"></param>
        /// <param name="exp"></param>
        public void AppendLive(int live, int uid, Decimal exp)
        {
            _score.Add(new xy_live
            {
                Live = live,
                UserId = uid,
                Score = exp
            });
        }

        /// <summary>
        /// 为用户增加相应积分
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="sco"></param>
        public void AppendScore(int uid, int sco)
        {
            // Besides the points value and user id, the three string fields are set to empty and
            // uVip to 0.
            _score.Add(new xy_score
            {
                score = sco,
                uID = uid,
                string3 = "",
                string4 = "",
                string5 = "",
                uVip = 0
            });
        }

        /// <summary>
        /// 获取用户经验对象
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public xy_live GetVip(int ID)
        {
            return _score.GetVip(ID);
        }

        /// <summary>
        /// 获取用户积分对象
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public xy_score GetScore(int ID)
        {
            return _score.GetScore(ID);
        }

        public string GetScore(string id, string issucc)
        {
            // XY.Cache is cleared before the product, score and level lookups below.
            XY.Cache.Clear();
            //单一商品查询
            int proId = XY.ToInt(id);

            xy_product gamepinfo = new product().GetProduct(proId);

            DateTime jdate = DateTime.Now;

            ////如果在商品上架之前
            if (jdate < gamepinfo.pUpTime)
            {
                return "当前商品还未上架，上架时间是" + gamepinfo.pUpTime.ToString() + "<br/>请选择其他商品！";

            }
            //如果在商品下架之后
            if (jdate > gamepinfo.pUnderTime)
            {
                return "当前商品于" + gamepinfo.pUnderTime.ToString() + "已经下架<br/>请选择其他商品进行兑换！";
            }
            // Login is checked only after the sale window, so an unlisted product gets its date
            // message even for a user who is not logged in.
            if (com.ixvavia.business.View.Account.Account.LoginUser == null)
            {
                return "UnLogin";
            }
            xy_users user = new User().GetUserByAccount(com.ixvavia.business.View.Account.Account.LoginUser.Account);
            string pname = gamepinfo.pName;
            string vipneed = gamepinfo.pVipNeed;
            // pVipNeed holds a comma-separated list of allowed VIP levels; for example, "1,3,"
            // splits into "1", "3" and an empty entry.
            string[] groups = vipneed.ToString().Split(',');
            int psellNumber = gamepinfo.pSellNumber;
            int pNumber = gamepinfo.pNumber;
            int disprice = gamepinfo.disprice;
            // The quantity is fixed at one, so totalscore equals disprice.
            int count = 1;
            int userID = XY.ToInt(user.ID);

            xy_score accScore = _score.GetScore(userID);
            xy_live vipLevel = _score.GetVip(userID);
            xy_sendaddress sendadd = new sendaddress().UGetAdd(userID.ToString());
            int userscore = accScore.score;
            int userVip = vipLevel.Live;
            int totalscore = count * disprice;
            // A missing login has already returned UnLogin, so the not-logged-in message below is
            // reached only when the account's ID is not positive.
            if (userID > 0)
            {//1,判断商品数量是否够
                if (pNumber >= count)
                {//2，判断会员等级是否符合

                    // The loop acts on the first entry equal to userVip, and a mismatch fails only
                    // on the last entry. With "1,3," and userVip 2: i=0 and i=1 mismatch but are
                    // not last, i=2 is empty and skipped, so the loop ends and the method reaches
                    // the final empty return. With "1,3", the mismatch at i=1 returns the VIP
                    // message.
                    for (int i = 0; i < groups.Count(); i++)
                    {
                        if (groups[i].ToString() != "")
                        {//到最后一位判断都不符合时才提示vip符和条件，不然会影响前面的兑换
                            if (userVip != XY.ToInt(groups[i]))
                            {
                                if (i == groups.Count() - 1)
                                {
                                    return "您的VIP等级不够，请重新筛选商品";
                                }
                                continue;
                            }

                            if (userVip == XY.ToInt(groups[i]))
                            {//3，判断积分数是否足够
                                if (userscore >= totalscore)
                                {

                                    // issucc "nosucc" is a pre-check that redeems nothing: a
                                    // virtual product answers "virtual", and a physical product
                                    // with a saved address answers the address page path. Any
                                    // other issucc value goes on to redeem.
                                    if (issucc == "nosucc" && gamepinfo.pIsVirtual.Trim() == "是")
                                    {
                                        return "virtual";
                                    }
                                    //实物礼包在没有地址时提醒填写
                                    if (sendadd != null || gamepinfo.pIsVirtual.Trim() == "是")
                                    {
                                        if (issucc == "nosucc")
                                        {
                                            return "shop/selectadd.html";
                                        }
                                        //nosucc为非点击兑换

                                        //修改商品信息
                                        xy_product pro = new product().GetProduct(proId);
                                        pro.pNumber = pNumber - count;
                                        pro.pSellNumber = psellNumber + count;

                                        //修改用户积分信息
                                        accScore.score = userscore - totalscore;


                                        #region

                                        // Both updates must report a positive count to continue;
                                        // otherwise the method returns 系统出错.
                                        int ipro = XY.ToInt(_score.Update(pro));
                                        int iusr = XY.ToInt(_score.Update(accScore));

                                        if (ipro > 0 && iusr > 0)
                                        {

                                            // The balance is read back after the update and
                                            // recorded in the exchange note as the remaining
                                            // points.
                                            xy_score scoreinfo = _score.GetScore(userID);
                                            int remainder = scoreinfo.score; //剩余积分


                                            //1,记录兑换日志
                                            int successflag = new notes().AddNotes(pname, count, DateTime.Now.ToString(),
                                                user.ID, totalscore, remainder);//成功增加进入兑换日志

                                            //2，领取兑换物品
                                            int sendOptionFlag = 0;
                                            // Virtual products are recorded as 已发货 at once with no
                                            // address, while physical ones are recorded as 审核中
                                            // with the saved address.
                                            if (pro.pIsVirtual.Trim() == "是")
                                            {
                                                sendOptionFlag = new porder().AddOrders(DateTime.Now.ToString(), pname, proId, count,
                                                      totalscore, userID, user.Account, "", true, true, false, true, "已发货");

                                                //发送卡密
                                                xy_VitualProduct which = new database.VitualProduct().GetVitualProduct(pro.ID);
                                                if (which != null)
                                                {
                                                    which.isSend = true;
                                                    which.sendTime = DateTime.Now.ToString();
                                                    which.sendUser = user.ID.ToString();
                                                    new database.VitualProduct().Update(which);
                                                }

                                                // 积分 经验值 平台币   不需要发货 直接赠送
                                                if (pro.what == "积分")
                                                {
                                                    // A points pack takes its amount from the product
                                                    // name with 积分 removed; for example, "500积分" gives
                                                    // 500. Any non-zero amount, negative included, is
                                                    // granted through AddScore.
                                                    int sc = XY.ToInt(pro.pName.Replace("积分", ""));
                                                    if (Math.Abs(sc) > 0)
                                                    {
                                                        new com.ixvavia.database.score().AddScore(userID, sc, "兑换积分礼包");
                                                    }
                                                }
                                                if (pro.what == "经验")
                                                {
                                                    xy_live exp = _score.GetVip(userID);
                                                    // Experience packs work the same way with 经验 removed
                                                    // from the name, and AddExp makes the grant.
                                                    int esc = XY.ToInt(pro.pName.Replace("经验", ""));
                                                    exp.Score = exp.Score + esc;
                                                    if (Math.Abs(esc) > 0)
                                                    {
                                                        new com.ixvavia.database.score().AddExp(userID, esc, "兑换积分礼包");
                                                    }
                                                }
                                                if (pro.what == "平台币")
                                                {
                                                }
                                            }
                                            else
                                            {
                                                sendOptionFlag = new porder().AddOrders(DateTime.Now.ToString(), pname, proId, count,
                                                 totalscore, userID, user.Account, sendadd.address, true, true, false, true, "审核中");
                                            }

                                            // Only when both the note and the order insert report
                                            // success is "200" returned; otherwise control falls
                                            // out of every block to the final return.
                                            if (successflag > 0 && sendOptionFlag > 0)
                                            {
                                                return "200";
                                            }


                                        }
                                        else
                                        {
                                            return "系统出错";
                                        }




                                    }
                                    else
                                    {
                                        return "addressError";//头部添加是否要重新填写地址提醒
                                    }
                                    #endregion
                                }
                                else
                                {
                                    return "抱歉，您账户积分剩余量不足";
                                }
                            }
                        }
                    }


                }
                else
                {
                    return "抱歉，您兑换的商品剩余量不足";
                }
            }
            else
            {
                return "您还未登录账号，请先登录!";
            }
            // The empty string comes back when the VIP list ends without a match after an empty
            // entry, or when the note or order write fails.
            return "";
        }
    }
}
