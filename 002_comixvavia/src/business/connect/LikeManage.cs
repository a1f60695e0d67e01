/*
 * Redirects a visitor to a section page chosen by CallType. When a user cookie leads to a known
 * user record, it uses per-game URLs stored in cookies. Eng_link reads the hf_tl_userinfo cookie
 * and passes it through XY.Decrypt3DES with the cookie name as second argument. It splits the
 * result into key=value pairs and looks up a cf_uselinks record by the mac value. With a record,
 * the target is the hf_<section>_<gameid> cookie, or a fixed default page when there is no game
 * id. Without a record, a fixed fallback page is chosen. Both paths end the response.
 */
using System;
using System.Collections.Generic;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.model;

namespace com.ixvavia.business.connect
{
    public class LikeManage
    {
        #region 方法

        /// <summary>
        /// 跳转处理
        /// </summary>
        /// <param name="context"></param>
        /// <param name="callType"></param>
        public void Eng_link(HttpContext context, CallType callType)
        {
            Log.Fatal("jion start");
            Log.Fatal(context.Request.Cookies.Count);
            Dictionary<string, string> ret_atta = new Dictionary<string, string>();
            string cookie_name = "hf_tl_userinfo";
            string cookie_value = XY.Cookie(cookie_name);
            Log.Fatal("cookie_value : " + cookie_value);
            if (!string.IsNullOrEmpty(cookie_value))
            {
                cookie_value = XY.Decrypt3DES(cookie_value, cookie_name);
                // Pairs are split on '&' and then '='. A pair without exactly two non-empty parts,
                // such as "a=" or "a=b=c", is dropped. A repeated key makes Add throw.
                string[] cookie_values = cookie_value.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string com in cookie_values)
                {
                    string[] fields = com.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length == 2)
                    {
                        ret_atta.Add(fields[0], fields[1]);
                    }
                }
            }
            com.ixvavia.model.cf_uselinks user_link = null;
            // The user lookup runs only when more than two pairs were parsed, and mac and gameid
            // are then read by key.
            if (ret_atta.Count > 2)
            {
                user_link = new cLinks().GetUselinks(XY.ToInt(ret_atta["mac"]));
            }
            Log.Fatal("user_link : " + user_link);
            if (user_link != null)
            {
                string jump_url = "";
                // -999 is passed as XY.ToInt's fallback and checked below as the no-game marker,
                // which selects each section's default page.
                int gameid = XY.ToInt(ret_atta["gameid"], -999);
                context.Response.Clear();
                Log.Fatal("game_url_cookie : " + gameid);
                // Each section reads its own cookie prefix: hf_official_ for WebSite, hf_card_ for
                // Card, hf_error_ for Error, hf_gonggao_ for News, hf_payment_ for Pay, hf_server_
                // for Servers and hf_service_ for Service. For example, Card with gameid 7 reads
                // hf_card_7.
                switch (callType)
                {
                    case CallType.WebSite:
                        if (gameid == -999)
                        {
                            jump_url = "/";
                        }
                        else
                        {
                            jump_url = XY.Cookie("hf_official_" + gameid);
                        }
                        break;
                    case CallType.Card:
                        if (gameid == -999)
                        {
                            jump_url = "/gift.html";
                        }
                        else
                        {
                            jump_url = XY.Cookie("hf_card_" + gameid);
                        }
                        break;
                    case CallType.Error:
                        if (gameid == -999)
                        {
                            jump_url = "/misc/404/1/index.htm";
                        }
                        else
                        {
                            jump_url = XY.Cookie("hf_error_" + gameid);
                        }
                        break;
                    case CallType.News:
                        if (gameid == -999)
                        {
                            jump_url = "/news.html";
                        }
                        else
                        {
                            jump_url = XY.Cookie("hf_gonggao_" + gameid);
                        }
                        break;
                    case CallType.Pay:
                        if (gameid == -999)
                        {
                            jump_url = "/pay.html";
                        }
                        else
                        {
                            jump_url = XY.Cookie("hf_payment_" + gameid);
                        }
                        break;
                    case CallType.Servers:
                        if (gameid == -999)
                        {
                            jump_url = "/";
                        }
                        else
                        {
                            jump_url = XY.Cookie("hf_server_" + gameid);
                        }
                        break;
                    case CallType.Service:
                        if (gameid == -999)
                        {
                            jump_url = "/service.html";
                        }
                        else
                        {
                            jump_url = XY.Cookie("hf_service_" + gameid);
                        }
                        break;
                }
                Log.Fatal("jump_ur : " + jump_url);
                context.Response.Redirect(jump_url);
                context.Response.End();
            }
            else
            {
                context.Response.Clear();
                // Without a user record, the fixed pages for Error, News and Servers differ from
                // the defaults above. WebSite does no redirect at all before the response ends.
                switch (callType)
                {
                    case CallType.WebSite:
                        break;
                    case CallType.Card:
                        context.Response.Redirect("/gift.html");
                        break;
                    case CallType.Error:
                        context.Response.Redirect("/games.html");
                        break;
                    case CallType.News:
                        context.Response.Redirect("/news/list.html");
                        break;
                    case CallType.Pay:
                        context.Response.Redirect("/pay.html");
                        break;
                    case CallType.Servers:
                        context.Response.Redirect("/server-123123.html");
                        break;
                    case CallType.Service:
                        context.Response.Redirect("/service.html");
                        break;
                }
                context.Response.End();
            }

        }
        #endregion
    }
}
