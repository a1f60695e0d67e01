/*
 * Serves the QT game hall pages. It lowercases the request path and either renders one of four
 * views from the /theme/QT/ theme or sends anonymous visitors away from the play page. Before any
 * routing, a logged-in visitor's account, group, custom fields, score and VIP level are put into
 * the template so every view can use them. The group's IsAdmin flag is then passed to
 * jijiangyijing. The three listing pages share one cached friend-link lookup and the slider data.
 * The main hall also gathers rooms for every game, and the play page builds the launch URL for the
 * hall client.
 */
using System;
using System.Collections.Generic;
using com.ixvavia.business;
using com.ixvavia.business.QT;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View;
using com.ixvavia.model;
using System.Text.RegularExpressions;
using System.Web;
using System.Collections;
using System.IO;
using System.Collections.Specialized;

namespace com.ixvavia.modulecontrol
{
    class QTGame
    {       
        /// <summary>
        /// Routing uses separate if blocks rather than else-if, but each compares against a
        /// different literal, so at most one block renders for a given path. Any other path renders
        /// nothing.
        /// </summary>
        internal void Engine(HttpContext context, TemplateRender template)
        {
            // The path is lowercased so routing matches whatever the case. The incoming template
            // argument is replaced by a renderer rooted at /theme/QT/, so every view below
            // resolves from that folder.
            string Path = context.Request.Url.LocalPath.ToLower();
            template = new TemplateRender("/theme/QT/");
            template.Put("app", new app());
            template.Put("http_context", context);
            // IsAdmin stays false for anonymous visitors, so they always get the non-admin
            // jijiangyijing data.
            bool IsAdmin = false;
            if (Account.LoginUser != null)
            {
                // The user is reloaded by account name from the login record, and its Group id
                // selects the group whose IsAdmin flag the page blocks below use.
                var user = new User().GetUserByAccount(Account.LoginUser.Account);
                template.Put("user", user);
                var group = new GroupManage().GetGroupById(user.Group);
                template.Put("user_group", group);
                IsAdmin = group.IsAdmin;
                template.Put("user_fields", new User().GetUserFieldById(user.ID));

                VIP vip = new VIP();
                score scorebll = new score();
                template.Put("uSrc", scorebll.GetScore(user.ID));//赠送金额 
                template.Put("uVip", vip.GetUserLive(user.ID));

            }

            //敬请期待
            if (Path == "/xxyx/doc.html")
            {
                // Friend links are cached under ___ilink. The first request that finds nothing
                // there loads and stores them, and later requests cast the cached object back to
                // IList<xy_links>, so anything else stored under that key would fail the cast.
                var friends_link = XY.Cache.Get("___ilink");
                if (friends_link == null)
                {
                    var links = new Links().GetLink();
                    //经常改变。设置缓存 
                    XY.Cache.Add("___ilink", links);
                    template.Put("friends_link", links);

                }
                else
                {
                    template.Put("friends_link", (IList<xy_links>)friends_link);
                }

                template.Put("slider", new Manage().GetHDs());
                template.Put("jijiangyijing", new Manage().jijiangyijing(IsAdmin));      

                template.Show("doc.svt");
            }

            if (Path == "/xxyx/giv.html")
            {
                // Uses the same cached friend-link lookup as the doc page, through the same key,
                // so either page can fill the cache for the other.
                var friends_link = XY.Cache.Get("___ilink");
                if (friends_link == null)
                {
                    var links = new Links().GetLink();
                    XY.Cache.Add("___ilink", links);
                    template.Put("friends_link", links);

                }
                else
                {
                    template.Put("friends_link", (IList<xy_links>)friends_link);
                }
                template.Put("slider", new Manage().GetHDs());
                template.Put("jijiangyijing", new Manage().jijiangyijing(IsAdmin));

                template.Show("giving.svt");
            }

            // The main hall page adds the web game list and a combined room list to the links,
            // slider and jijiangyijing data.
            if (Path=="/xxyx.html"||Path== "/xxyx.html")
            {

                var friends_link = XY.Cache.Get("___ilink");
                if (friends_link == null)
                {
                    var links = new Links().GetLink();
                    //经常改变。设置缓存 
                    XY.Cache.Add("___ilink", links);
                    template.Put("friends_link", links);

                }
                else
                {
                    template.Put("friends_link", (IList<xy_links>)friends_link);
                }

                template.Put("slider", new Manage().GetHDs());
                template.Put("jijiangyijing", new Manage().jijiangyijing(IsAdmin));      
                var games = new Manage().WebGames();
                template.Put("games", games);

                SynData sdk = new SynData();
                var qtroomss = new List<SynData.GRooms>();
                try
                {
                    // Rooms are collected per game: the SynData rooms come first, then the locally
                    // configured rooms, all tagged with the game's qtCode, and games with an empty
                    // qtCode are skipped. A failing local lookup keeps that game's SynData rooms,
                    // a failing SynData call drops the whole game, and the outer catch keeps
                    // whatever was gathered before.
                    foreach (var game in games)
                    {
                        try
                        {
                            if (string.IsNullOrEmpty(game.qtCode)) continue;
                            var rooms = sdk.FangJianLeiBiao(game.qtCode);
                            foreach (var room in rooms)
                            {
                                qtroomss.Add(room);
                            }
                            try
                            {
                                var gamrooms = new Manage().Rooms(game.ID);
                                foreach (var room in gamrooms)
                                {
                                    // Local room fields are mapped onto the SynData room shape as
                                    // strings: numbers go through + "" and nullable text through
                                    // ?? "", so a QRBase of 10 becomes "10" and a null QRReferrer
                                    // becomes "". QROnlineBse fills both currentPeople and
                                    // runStatus.
                                    qtroomss.Add(new SynData.GRooms
                                    {
                                        Host = room.QRHost,
                                        port = room.QRPort,
                                        roomid = room.QRRoomId,
                                        roomName = room.QRName,
                                        baseScore = room.QRBase + "",
                                        bootFile = room.QRBootFile,
                                        currentPeople = room.QROnlineBse + "",
                                        gameId = game.qtCode,
                                        runStatus = room.QROnlineBse + "",
                                        maxScore = room.QRMax + "",
                                        minScore = room.QRJoin + "",
                                        maxPeople = room.QRReferrer ?? "",
                                        limitScore = room.QRRecharge ?? "",
                                    });
                                }

                            }
                            catch (Exception ee) { }

                        }
                        catch (Exception e1) { }
                    }
                }
                catch
                {
                }
                template.Put("rooms", qtroomss);
                template.Show("default.svt");
            }

            if (Path == "/xxyx/play.html")
            {
                // Playing requires login. Redirect with true ends the response, so the else branch
                // runs only for a logged-in user.
                if (Account.LoginUser == null)
                {
                    context.Response.Redirect("/login.html", true);
                }
                else
                {  
                    template.Put("jijiangyijing", new Manage().jijiangyijing(IsAdmin));      

                    SynData sdk = new SynData();
                    NameValueCollection assNVC = global::sdk.Form(context.Request.Params);

                    // Each key already carries its '=' so the loop can write key, value and '&' in
                    // a row. Game and room come from the request and are URL-encoded, player is
                    // the logged-in user's ID, and the remaining values come from site settings.
                    var dict = new Dictionary<string, string>();

                    dict.Add("game=", HttpUtility.UrlEncode(assNVC["game"]));
                    dict.Add("desk=", HttpUtility.UrlEncode(assNVC["room"]));
                    dict.Add("player=", Account.LoginUser.ID +"");
                    dict.Add("hall=", app.Setting("qt_site_id"));
                    dict.Add("port=", app.Setting("qt_site_port"));
                    dict.Add("debug=", "off");
                    dict.Add("base=",XY.UrlEncode( app.Setting("qt_site_base")));
                    dict.Add("referrer=", XY.UrlEncode(app.Setting("qt_site_referrer")));
                    dict.Add("recharge=", XY.UrlEncode(app.Setting("qt_site_recharge")));
                    dict.Add("host=", "www.gamehall.example");

                    string res = "http://resource.gamehall.example/hall/hall_game.swf?";
                    foreach (var item in dict)
                    {
                        // With game abc, room 5 and user 42 the URL grows as
                        // ...?game=abc&desk=5&player=42&... and each pair ends in '&'. That is why
                        // the final prizeExchange parameter can be appended without a leading
                        // separator.
                        res += item.Key + item.Value + "&";
                    }
                    res += "prizeExchange=" + XY.UrlEncode(app.Setting("qt_site_exc"));
                    template.Put("url", res);

                    template.Show("play.svt");
                }
            }
           
        }

       
    }
}
