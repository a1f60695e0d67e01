/*
 * Administers user groups on top of the database Group and Authority classes: creating, listing,
 * deleting, granting permissions and checking them. A group's permissions are a single
 * comma-separated string of role names. AuthorityManage writes that string, and EngHtml and
 * JudgePermissions read it. Write methods return "200" on success and a message text otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.model;

namespace com.ixvavia.business.View.Account
{
    //组管理
    public class GroupManage
    {
        //取出未登录用户组或者游客用户组2013-9-20
        public int GetGuestGroup()
        {
            var group = new com.ixvavia.database.Group();
            return group.GuestGroup();
        }
        //获取组  通过组ID
        public xy_group GetGroupById(int id)
        {
            var group = new com.ixvavia.database.Group();
            var nowgroup = group.GetGroupById(id);
            return nowgroup;
        }
        //增加组
        public string Append(NameValueCollection form)
        {
            // The shared cache is cleared before validation, so it is emptied even when the group
            // is then rejected.
            XY.Cache.Clear();
            var groupname = form["groupname"].Trim();
            var groupdisc = form["groupdisc"];
            var groupadmin = form["groupadmin"];
            var groupMultiple = form["groupMultiple"];
            if (String.IsNullOrEmpty(groupname))
            {
                return "请输入组名称";
            }
            var group = new com.ixvavia.database.Group();
            var groupm = group.GetGroupByName(groupname);
            if (groupm != null)
            {
                return "组已经存在";
            }
            // Checkbox fields arrive as "on" when ticked. A new group starts with an empty
            // permission string.
            var newgroup = new xy_group
                           {
                               Name = groupname,
                               Describe = groupdisc,
                               IsAdmin = groupadmin == "on",
                               Permissions = "",
                               Multiple=groupMultiple=="on",
                           };
            var result = group.Add<xy_group>(newgroup);
            if (result > 0)
            {
                Log.Info(Lng.Lang("MSG-0095", Administrator.Admin.Account, Lng.Lang("Group"), newgroup.Name));
                return "200";
            }
            return Lng.Lang("MSG-0085");

        }
        //获取组列表
        public IList<xy_group> GetGroup(int pagesize, int pageindex, out int count)
        {
            var group = new com.ixvavia.database.Group();
            return group.GetDatas<xy_group>(string.Empty, pagesize, pageindex, "", out count);
        }
        //获取所有组
        public IList<xy_group> GetGroup()
        {
            var i = 0;
            var group = new com.ixvavia.database.Group();
            // Returns at most 10000 groups: the first page at that page size.
            return group.GetDatas<xy_group>(string.Empty, 10000, 1, "", out i);
        }
        //删除组
        public string Delete(int groupId)
        {
            
            var group = new com.ixvavia.database.Group();
            // The group is read before deletion so that its name can go into the warning log.
            var gmodel = group.GetGroupById(groupId);
            var result = group.Delete<xy_group>(groupId);
            if (result > 0)
            {
                Log.Warning(Lng.Lang("MSG-0097", Administrator.Admin.Account, Lng.Lang("Group"), gmodel.Name));
                return "200";
            }
            return Lng.Lang("MSG-0085");

        }
        //获取指定权限视图
        public IList<HtmlGroup> EngHtml(int groupId)
        {
            var auth = new com.ixvavia.database.Authority();
            var group = new com.ixvavia.database.Group();
            var engHtmls = auth.GetDatas<xy_authority>();
            var group1 = group.GetGroupById(groupId);
            // Has is true when the role text appears anywhere in the group's permission string.
            var htmls = engHtmls.Select(x => new HtmlGroup()
            {
                Has = group1.Permissions.Contains(x.Role),
                Describe = x.Describe,
                ID = x.ID,
                Name = x.Name,
                Role = x.Role
            });
            return htmls.ToList();

        }
        //授权管理
        public string AuthorityManage(NameValueCollection form)
        {
            var group = new com.ixvavia.database.Group();
            var nowgroup = group.GetGroupById(XY.ToInt(form["groupId"]));
            var permissions = "";//重新修改此类型权限
            // Every form key whose value is "on" becomes a permission, and the result replaces the
            // old list. For example, groupId=3, user_list=on and order_edit=on give
            // "user_list,order_edit,".
            foreach (var data in form.AllKeys)
            {
                if (form[data] == "on")
                {
                    permissions += data + ",";
                }
            }
            nowgroup.Permissions = permissions;
            var result = group.Update<xy_group>(nowgroup);
            if (result > 0)
            {
                return "200";
            }
            else
            {
                return Lng.Lang("MSG-0085");
            }

        }
        //通过组ID判断请求是否合法
        public string JudgePermissions(string view, int guid)
        {
            //管理模块
            if (view == "message" || view == "startpage_index")
            {
                // These two views are allowed for every caller, before any group lookup.
                return "200";
            }
            var group = GetGroupById(guid);
            if (group == null)
            {
                return "您所在的组异常,请联系管理员调整您的用户组!";
            }
            // A group named administrator, in any letter case, passes every check.
            if (string.Equals(group.Name, "administrator", StringComparison.OrdinalIgnoreCase))//组名为administrator 拥有最高权限
            {
                return "200";
            }
            // Otherwise the view must equal one of the comma-separated entries, ignoring case.
            // Permissions "User_List,order," allow view "user_list" but not "user".
            if (group.Permissions.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Any(p => string.Equals(p, view, StringComparison.OrdinalIgnoreCase)))
            {
                return "200";
            }
            return "您所在的组,没有当前管理权限!";
            
        }
       
    }
    /// <summary>
    /// An authority row for the permission view, where Has marks whether the group holds that role.
    /// </summary>
    public class HtmlGroup : xy_authority
    {
        public bool Has { get; set; }
    }
}
