/*
 * Manages customer appeals through the database Kefu store. Members submit appeals from request
 * parameters, staff reply to them, and pages list them by member or overall. Each method builds or
 * edits an xy_appeal and hands it to the one shared store instance.
 */
using System;
using System.Collections.Generic;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using System.Web;
using com.ixvavia.database;
using System.Collections.Specialized;

namespace com.ixvavia.business.Control
{
    public class Kefu
    {
        com.ixvavia.database.Kefu kefu = new database.Kefu();
        /// <summary>
        /// 得到申诉消息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_appeal GetAppeal(int id)
        {
            return kefu.GetAppeal(id);
        }


        /// <summary>
        /// 客服回复
        /// </summary>
        /// <param name="context"></param>
        public string huifu(HttpContext context)
        {
            // Reads the appeal id and reply text from the posted form, then sets the reply, state
            // 2 and the handled status before saving. The fixed message MSG-0186 is returned
            // whatever count the update reports.
            NameValueCollection Form = sdk.Form(context.Request.Form);
            var atid = XY.ToInt(Form["atid"]);
            var huifu=Form["txtInfo"];
            xy_appeal apl = GetAppeal(atid);
            apl.HuiFu = huifu;
            apl.OnState = 2;
            apl.offstate = "已处理";

            var count = kefu.Update<xy_appeal>(apl);

            return Lng.Lang("MSG-0186");  
        }

        /// <summary>
        /// 得到会员申诉
        /// </summary>
        /// <param name="uid">用户编号</param>
        /// <param name="pagesize">分页</param>
        /// <param name="pageIndex">分页</param>
        /// <param name="count">分页</param>
        /// <returns></returns>
        public IList<xy_appeal> GetAppealByUid(int uid, int pagesize, int pageIndex, out int count)
        {
            // Takes page size before page index, the reverse of the overall list further down.
            return kefu.GetAppealByUid(uid, pagesize, pageIndex, out count);
        }
        /// <summary>
        /// 提交申诉
        /// </summary>
        /// <param name="context"></param>
        public void WebAppend(HttpContext context)
        {
            var form = context.Request.Params;

            // A new appeal starts with blank reply and image fields, state 0, the "new, unhandled"
            // status and a fixed placeholder handled date. It is attributed to the currently
            // logged-in user.
            xy_appeal apl = new xy_appeal
            {
                HuiFu="",
                OnOver=false,
                OnState=0,
                offuser="",
                offdate=new DateTime(2000,1,1),
                offstate="新提交,未处理",
                AddTime=XY.NowTime,
                reward=0,
                Uid = View.Account.Account.LoginUser.ID,
                account = form["account"],
                bigInfo = form["bigInfo"],
                callEmail = form["callEmail"],
                callName = form["callName"],
                callPhone = form["callPhone"],
                callQQ = form["callQQ"],
                date = XY.ToDateTime(form["date"]),
                gameid = XY.ToInt(form["gameid"]),
                ptype = form["ptype"],
                regname = form["regname"],
                regnumber = form["regnumber"],
                serverName = form["serverName"],
                ujob = form["ujob"],
                ulive =form["ulive"],
                uname = form["uname"],
                img1="",
                img2="",
                img3="",
                img4="",
                img5="",
                img6="",
            };

            kefu.Append(apl);
        }


        /// <summary>
        /// 评价
        /// </summary>
        /// <param name="_qa"></param>
        public void PingJia(xy_appeal _qa)
        {
            // Persists the appeal exactly as the caller passes it.
            kefu.Update<xy_appeal>(_qa);
        }
        /// <summary>
        /// 申诉列表
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_appeal> GetAppeal(int pageindex,int pagesize, out int count)
        {
            // Passes an empty filter argument to the store, with pageindex ahead of pagesize.
            return kefu.GetAppeal(pageindex, pagesize, "",out count);
        }
    }
}
