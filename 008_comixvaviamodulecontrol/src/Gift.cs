/*
 * Renders the gift page and the per-game card page from templates under /theme/common/. EngineGift
 * chooses which games feed the gift page. Visitors who are not logged in and logged-in non-admins
 * get only games with ShowGroup set, and admins get every game. The comma-joined IDs of those
 * games drive the server and card lookups, and a logged-in user's own games replace the card list
 * when they have cards. EngineCard takes a game ID from the request path and puts that game and
 * its servers into card.svt. Both methods replace the template argument with a new renderer, so
 * the caller's instance receives no values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Account;
using System.Data;
using com.ixvavia.business;

namespace com.ixvavia.modulecontrol
{
    class Gift
    {
        internal void EngineGift(string requestPath, HttpContext context, string theme, TemplateRender template)
        {
            // The single-argument Redirect ends the request, so nothing below runs under this
            // theme.
            if (app.Setting("sys_theme") == "xy010")
            {
                context.Response.Clear();
                context.Response.Redirect("/gamecard.html");
            }
            // Overwrites the passed-in template and ignores the theme argument; every value below
            // goes into this new renderer.
            template = new TemplateRender("/theme/common/");

            template.Put("pre", new PageEngine());
            template.Put("http_context", context);
            // Logged-in users get their user record and group in the template before the game
            // lists are chosen.
            if (Account.LoginUser != null)
            {
                com.ixvavia.model.xy_users user = new User().GetUserByAccount(Account.LoginUser.Account);
                template.Put("user", user);
                template.Put("user_group", new GroupManage().GetGroupById(user.Group));
            }
            if (Account.LoginUser != null)
            {
                bool IsAdmin = false;
                if (Account.LoginUser != null)
                {
                    IsAdmin = new GroupManage().GetGroupById(Account.LoginUser.Group).IsAdmin;
                }


                // Non-admins see only games flagged ShowGroup, the same set that anonymous
                // visitors see.
                if (!IsAdmin)
                {
                    System.Collections.Generic.IList<com.ixvavia.model.xy_games> list = new Game().GetGame().Where(idc => idc.ShowGroup).ToList();
                    template.Put("xygames", list);




                    // Joins the game IDs into a list such as "3,7,9,", and the trailing comma is
                    // removed below to give "3,7,9".
                    string allserver = "";
                    foreach (var item in list)
                    {
                        com.ixvavia.model.xy_games g = (com.ixvavia.model.xy_games)item;
                        allserver += g.ID.ToString() + ",";
                    }
                    if (!string.IsNullOrEmpty(allserver))
                    {
                        allserver = allserver.Remove(allserver.LastIndexOf(","), 1);
                        // Non-admin and anonymous branches pass 1 here, whereas the admin branch
                        // passes 0.
                        template.Put("allserver", new GameCards().GetGiftServerByGid(allserver, 1));
                    }
                    // Put even when the ID string is empty, so with no visible games
                    // GetGiftCardByGid receives "".
                    template.Put("allcard", new GameCards().GetGiftCardByGid(allserver));


                }
                else
                {
                    // Admins get the unfiltered game list.
                    System.Collections.Generic.IList<com.ixvavia.model.xy_games> list = new Game().GetGame();
                    template.Put("xygames", list);
                    string allserver = "";
                    foreach (var item in list)
                    {
                        com.ixvavia.model.xy_games g = (com.ixvavia.model.xy_games)item;
                        allserver += g.ID.ToString() + ",";
                    }
                    if (!string.IsNullOrEmpty(allserver))
                    {
                        allserver = allserver.Remove(allserver.LastIndexOf(","), 1);
                        template.Put("allserver", new GameCards().GetGiftServerByGid(allserver, 0));
                    }
                    // Queries the cards twice and stores them only when at least one exists, so
                    // allcard can stay unset.
                    if (new GameCards().GetGiftCardByGid(allserver).Count > 0)
                    {
                        template.Put("allcard", new GameCards().GetGiftCardByGid(allserver));
                    }
                }

                // The user's own games are shown regardless of admin status.
                template.Put("xymygames", new Game().GetMyGame(Account.LoginUser.ID));

                string idss = "";
                System.Collections.Generic.IList<com.ixvavia.model.xy_games> lists = new Game().GetMyGame(Account.LoginUser.ID);
                if (lists.Count > 0)
                {

                    foreach (var item in lists)
                    {
                        com.ixvavia.model.xy_games g = (com.ixvavia.model.xy_games)item;
                        idss += g.ID.ToString() + ",";
                    }
                    if (!string.IsNullOrEmpty(idss))
                    {
                        idss = idss.Remove(idss.LastIndexOf(","), 1);

                    }
                    // When the user's own games have cards, this replaces the allcard value set
                    // above, so their own cards win over the full list.
                    if (new GameCards().GetGiftCardByGid(idss).Count > 0)
                    {
                        template.Put("allcard", new GameCards().GetGiftCardByGid(idss));
                    }
                }


            }
            else
            {
                // Anonymous visitors follow the same ShowGroup filter as non-admins.
                System.Collections.Generic.IList<com.ixvavia.model.xy_games> list = new Game().GetGame().Where(idc => idc.ShowGroup).ToList();
                template.Put("xygames", list);

              

                string allserver = "";
                foreach (var item in list)
                {
                    com.ixvavia.model.xy_games g = (com.ixvavia.model.xy_games)item;
                    allserver += g.ID.ToString() + ",";
                }
                if (!string.IsNullOrEmpty(allserver))
                {
                    allserver = allserver.Remove(allserver.LastIndexOf(","), 1);
                    template.Put("allserver", new GameCards().GetGiftServerByGid(allserver, 1));
                }
                if (new GameCards().GetGiftCardByGid(allserver).Count > 0)
                {
                    template.Put("allcard", new GameCards().GetGiftCardByGid(allserver));
                }

            }
       

            template.Put("Clss", new Clss());
            template.Show("gift.svt");
        }
        /// <summary>
        /// Serves card pages whose path carries a game ID and lists every server of that game.
        /// </summary>
        internal void EngineCard(string requestPath, HttpContext context, string theme, TemplateRender template)
        {
            int pageCount = 0;
            #region 分析requestPath            
            template = new TemplateRender("/theme/common/");
            template.Put("pre", new PageEngine());
            template.Put("http_context", context);
            // Strips every "card", ".html", "-" and "/" from the path, so "/card-12.html" becomes
            // "12".
            string requestPaths = requestPath.Replace("card", "").Replace(".html", "").Replace("-", "").Replace("/", "");

            int id = XY.ToInt(requestPaths);
            Server am = new Server();
            // Asks for page 1 with a page size of 65535, so one call returns the whole server
            // list; pageCount is filled but not put in the template.
            System.Collections.Generic.IList<com.ixvavia.model.cynelios> list = am.GetServerByGidWeb(id, 65535, 1, out pageCount);
            template.Put("servers", list);

            Game game = new Game();
            System.Collections.Generic.IList<com.ixvavia.model.xy_games> games = game.GetGame(id);
            // Expects GetGame(id) to return at least one game, and only the first one is shown.
            template.Put("game", games[0]);

            template.Show("card.svt");
            #endregion
        }
    }
}
