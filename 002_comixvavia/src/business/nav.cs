/*
 * Maintains the navigation entries nav1 to nav10 from numbered form fields and lists them through
 * the database nav store. UpdateNav and AddNav both clear the XY cache first, then loop i from 1
 * to 10 and read the url, name and target fields with suffix i. For i = 3, that means url3, name3
 * and target3 for entry nav3.
 */
using System.Collections.Generic;
using com.ixvavia;
using System.Web;
using com.ixvavia.model;
using System.Collections.Specialized;
using com.ixvavia.database;

namespace com.ixvavia.business
{
    public class nav
    {
        //更新nav

        public string UpdateNav(NameValueCollection form)
        {
            XY.Cache.Clear();
            long row = 0;
            // Each entry is loaded by name and overwritten, with a missing url or name becoming an
            // empty string. The target and radiou fields must parse as True or False. bool.Parse
            // throws for any other value, including a missing field, and entries updated on
            // earlier passes stay changed.
            for (int i = 1; i < 11; i++)
            {
                string url = form["url" + i];
                string name = form["name" + i];
                string ename = "nav" + i;
                string target = form["target" + i];
                if (string.IsNullOrEmpty(url))
                {
                    url = "";
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = "";
                }
                if (string.IsNullOrEmpty(ename))
                {
                    ename = "";
                }

                xy_nav nav = new com.ixvavia.database.nav().GetNav(ename);
                nav.Url = url;
                nav.Name = name;
                nav.target = bool.Parse(target);
                nav.IsShow = bool.Parse(form["radiou" + i]);

                // row is overwritten on each pass, so the returned status reflects only the update
                // of nav10.
                row = new com.ixvavia.database.nav().Update<xy_nav>(nav);
            }

            if (row > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }
        //查询nav
        public IList<xy_nav> GetWebNav()
        {
            return new com.ixvavia.database.nav().GetWebNav();
        }
        //查询nav_all
        public IList<xy_nav> GetList()
        {
            return new com.ixvavia.database.nav().GetList();
        }
        //添加nav
        public string AddNav(NameValueCollection form)
        {
            XY.Cache.Clear();
            long row = 0;
            for (int i = 1; i < 11; i++)
            {
                string url = form["url" + i];
                string name = form["name" + i];
                string enname = "nav" + i;
                string target = form["target" + i];
                if (string.IsNullOrEmpty(url))
                {
                    url = "";
                }
                if (string.IsNullOrEmpty(name))
                {
                    name = "";
                }
                if (string.IsNullOrEmpty(enname))
                {
                    enname = "";
                }
                // AddNav reads visibility from the radio fields, whereas UpdateNav reads the
                // radiou fields.
                xy_nav nav = new xy_nav()
                {
                    Url = url,
                    Name = name,
                    EName = enname,
                    IsShow = bool.Parse(form["radio" + i]),

                    target = bool.Parse(target)
                };
                row = new com.ixvavia.database.nav().Add<xy_nav>(nav);

            }
            if (row > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }

    }
}
