/*
 * Answers a remote lookup request with a JSON envelope of the form OutJson { code, Data }. The "t"
 * parameter chooses a user search ("u") or an order search ("ox"). Users are found by numeric id,
 * by exact account, or by a search delegated to User.SeachByAccoutToService. Orders are found by
 * id or by a search delegated to OrderManage, for either general ("g") or station ("s") orders. A
 * success writes code 200 with Data set to the JSON text of a list; failures write a negative code
 * with null Data.
 */
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace com.ixvavia.business
{
    /// <summary>
    /// Holds the query entry point and the user shape it returns; the class keeps no state between
    /// calls.
    /// </summary>
    class OutManage
    {
        /// <summary>
        /// Writes exactly one JSON object to Response on every path. The negative codes are: -202
        /// when no user is found or "st" is unsupported, -302 when "ot" is unsupported, and -404
        /// when "t" is unsupported.
        /// </summary>
        internal void Seach_V1(HttpRequest Request, HttpResponse Response)
        {
            // Request.Params merges the query string, form fields, cookies and server variables,
            // so each parameter may arrive by GET or by POST.
            NameValueCollection Form = Request.Params;
            string t = Form["t"];//查询对象参数，u：查询用户，ox：查询订单
            #region 用户查询
            if (t == "u")
            {
                List<OutManage_user> Users = new List<OutManage_user>();
                User business = new User();
                // A uid above 0 takes the lookup-by-id path; any other value falls through to the
                // account and nickname modes that follow.
                int uid = XY.ToInt(Form["uid"], 0);
                if (uid > 0)
                {
                    //按ID查询
                    xy_users AccountNums = business.GetUserByAccount(uid);
                    // A null result from the id lookup produces -202 instead of an empty list.
                    if (AccountNums != null)
                    {
                        // Builds one OutManage_user from two rows. Account, Nike and State come
                        // from the xy_users row, Recom comes from RecomId, and the remaining
                        // properties are copied from the xy_user_fields row.
                        xy_user_fields fields = business.GetUserFieldById(AccountNums.ID);
                        Users.Add(new OutManage_user()
                        {
                            Account = AccountNums.Account,
                            Nike = AccountNums.Name,
                            State = AccountNums.State,
                            Address = fields.Address,
                            AppendAccount = fields.AppendAccount,
                            AppendIp = fields.AppendIp,
                            AppendTime = fields.AppendTime,
                            Email = fields.Email,
                            RealName = fields.RealName,
                            LastIp = fields.LastIp,
                            LastTime = fields.LastTime,
                            UserId = fields.UserId,
                            Recom = business.RecomId(AccountNums.ID),//推荐数量
                            ID = AccountNums.ID,
                            Birthday = fields.Birthday,
                            district = fields.district,
                            Gender = fields.Gender,
                            IdCard = fields.IdCard,
                            Job = fields.Job,
                            Mobile = fields.Mobile,
                            MSN = fields.MSN,
                            Phone = fields.Phone,
                            QQ = fields.QQ,
                            YY = fields.YY,
                            WebSite = fields.WebSite
                        });
                        // Data is serialized twice: the list becomes a JSON string, and that
                        // string is then embedded in the outer object. A client must therefore
                        // parse Data a second time.
                        Response.Write(XY.JToJson(new OutJson() { Data = XY.JToJson(Users), code = 200 }));
                    }
                    else
                    {
                        Response.Write(XY.JToJson(new OutJson() { Data = null, code = -202 }));   //没有查到相关结果
                    }
                }
                else
                {
                    //按账户名、昵称查询
                    int AccountSort = XY.ToInt(Form["st"], 1);
                    // "acc" is only read in the non-id branch, and only mode 1 passes it on
                    // directly.
                    string Account = Form["acc"];
                    // "st" chooses the lookup mode: 1 for an exact account match, 2 for a service
                    // search, and any other value yields -202.
                    if (AccountSort == 1)
                    {
                        xy_users AccountNums = business.GetUserByAccount(Account);
                        if (AccountNums != null)
                        {
                            xy_user_fields fields = business.GetUserFieldById(AccountNums.ID);
                            // Uses the same mapping as the id branch, so both paths return an
                            // identically shaped record.
                            Users.Add(new OutManage_user()
                            {
                                Account = AccountNums.Account,
                                Nike = AccountNums.Name,
                                State = AccountNums.State,
                                Address = fields.Address,
                                AppendAccount = fields.AppendAccount,
                                AppendIp = fields.AppendIp,
                                AppendTime = fields.AppendTime,
                                Email = fields.Email,
                                RealName = fields.RealName,
                                LastIp = fields.LastIp,
                                LastTime = fields.LastTime,
                                UserId = fields.UserId,
                                Recom = business.RecomId(AccountNums.ID),//推荐数量
                                ID = AccountNums.ID,
                                Birthday = fields.Birthday,
                                district = fields.district,
                                Gender = fields.Gender,
                                IdCard = fields.IdCard,
                                Job = fields.Job,
                                Mobile = fields.Mobile,
                                MSN = fields.MSN,
                                Phone = fields.Phone,
                                QQ = fields.QQ,
                                YY = fields.YY,
                                WebSite = fields.WebSite
                            });
                            Response.Write(XY.JToJson(new OutJson() { Data = XY.JToJson(Users), code = 200 }));
                        }
                        else
                        {
                            Response.Write(XY.JToJson(new OutJson() { Data = null, code = -202 }));//没有查到相关结果
                        }
                    }
                    else if (AccountSort == 2)
                    {
                        // Receives the whole Request, so the service reads its own filter
                        // parameters and fills Users. Code 200 is written even if the returned
                        // list is empty.
                        business.SeachByAccoutToService(Request, out Users);
                        Response.Write(XY.JToJson(new OutJson() { Data = XY.JToJson(Users), code = 200 }));
                    }
                    else
                    {
                        Response.Write(XY.JToJson(new OutJson() { Data = null, code = -202 }));
                    }
                }
            }
            #endregion
            #region 订单查询
            else if (t == "ox")
            {
                // Collects general orders, which are serialized only on the "g" path.
                List<xy_order> os = new List<xy_order>();
                string oid = Form["oid"];
                string ot = Form["ot"];
                OrderManage business = new OrderManage();
                // "ot" picks the order kind: "g" for xy_order and "s" for xy_stationOrder.
                if (ot == "g")
                {
                    if (!String.IsNullOrEmpty(oid))
                    {
                        // When an oid is supplied, the reply is a list holding just the single
                        // GetOrder result.
                        xy_order order = business.GetOrder(oid);
                        os.Add(order);
                        Response.Write(XY.JToJson(new OutJson() { Data = XY.JToJson(os), code = 200 }));
                    }
                    else
                    {
                        // Without an oid, SearchOrserToService reads its criteria from Request and
                        // returns the list through os.
                        business.SearchOrserToService(Request, out os);
                        Response.Write(XY.JToJson(new OutJson() { Data = XY.JToJson(os), code = 200 }));
                    }
                }
                else
                {
                    // Station orders use their own list type, because xy_stationOrder and xy_order
                    // are separate classes.
                    List<xy_stationOrder> s_os = new List<xy_stationOrder>();
                    if (ot == "s")
                    {
                        if (!String.IsNullOrEmpty(oid))
                        {
                            xy_stationOrder order = business.GetStationOrder(oid);
                            s_os.Add(order);
                            Response.Write(XY.JToJson(new OutJson() { Data = XY.JToJson(s_os), code = 200 }));
                        }
                        else
                        {
                            // Station-order search mirrors the general path: a Request-driven
                            // search whose results come back through s_os.
                            business.s_SearchOrserToService(Request, out s_os);
                            Response.Write(XY.JToJson(new OutJson() { Data = XY.JToJson(s_os), code = 200 }));
                        }
                    }
                    else
                    {
                        // Any "ot" value other than "g" or "s" is answered with -302.
                        Response.Write(XY.JToJson(new OutJson() { Data = null, code = -302 })); //没有查到相关结果
                    }
                }
            }
            #endregion
            else
            {
                // A missing or unknown "t" is answered with -404.
                Response.Write(XY.JToJson(new OutJson() { Data = null, code = -404 }));
            }

        }


        /// <summary>
        /// 平台用户
        /// </summary>
        internal class OutManage_user : xy_user_fields
        {
            /// <summary>
            /// Inherits every xy_user_fields member, so the serialized user carries those fields
            /// plus these four. The defaults of "" and 0 apply when a value is not assigned.
            /// </summary>
            public string Account = "";
            public string Nike = "";
            public int State = 0;
            public int Recom = 0;
        }


    }
}
