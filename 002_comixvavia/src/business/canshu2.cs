/*
 * Gathers the shared front-end listing filters (account, game id, server id and the start and end
 * add times) and returns them through out parameters. For each filter, a value present in
 * Request.Params takes priority over the value XY.Q returns. A filter found in neither source
 * becomes an empty string, so callers can build queries without null checks.
 */
using System;

namespace com.ixvavia.business
{
    //前台查询参数共用
    public class canshu2
    {
        /// <summary>
        /// Every out parameter is assigned on each path, and the returned string is always empty,
        /// so results come back only through the out values.
        /// </summary>
        public string huocan(System.Web.HttpContext Request, out string acc, out string addtime_start, out string addtime_end,out string gameid,out string serverid)
        {
            int pageIndex = XY.ToInt(XY.Q("pg"));

            acc = "";
            //acc
            if (Request.Request.Params["account"] != null)
            {
                // Values taken from Params are trimmed and have their commas removed; for example,
                // " 12,345 " becomes "12345".
                acc = Request.Request.Params["account"].Trim().Replace(",", "");
            }
            //优先get
            else
            {
                if (XY.Q("acc") != null)
                {
                    // Fallback values from XY.Q get less cleanup: account, game id and server id
                    // are kept exactly as returned, and the two time values lose their commas but
                    // are not trimmed.
                    acc = XY.Q("acc");
                }
            }

            //gameid
            if (Request.Request.Params["compgame"] != null)
            {
                gameid = Request.Request.Params["compgame"].Trim().Replace(",", "");
            }
            //优先get
            else
            {
                if (XY.Q("gameid") != null)
                {
                    gameid = XY.Q("gameid");
                }
                else { gameid = ""; }
            }
            //serverid
            if (Request.Request.Params["compserver"] != null)
            {
                serverid = Request.Request.Params["compserver"].Trim().Replace(",", "");
            }
            //优先get
            else
            {
                if (XY.Q("serverid") != null)
                {
                    serverid = XY.Q("serverid");
                }
                else { serverid = ""; }
            }

            if (Request.Request.Params["addtime_start"] != null)
            {
                addtime_start = Request.Request.Params["addtime_start"].Trim().Replace(",", "");
            }//优先get
            else
            {
                if (XY.Q("addtime_start") != null)
                {
                    addtime_start = XY.Q("addtime_start").Replace(",", "");
                }
                else { addtime_start = ""; }
            }
            if (Request.Request.Params["addtime_end"] != null)
            {
                addtime_end = Request.Request.Params["addtime_end"].Trim().Replace(",", "");
            }
            //优先get
            else
            {
                if (XY.Q("addtime_end") != null)
                {
                    addtime_end = XY.Q("addtime_end").Replace(",", "");
                }
                else { addtime_end = ""; }
            }


            return "";
        }

       

  
    }
}
