using com.ixvavia.common.Enums;
using com.ixvavia.model;

namespace com.ixvavia.business.View.Account.Administrator
{
    /// <summary>
    /// 后台管理员: who is signed in to the back office (and the agent centres) - the signed-in
    /// user of the login cookie - and what that user's group may do.
    /// </summary>
    public static class Admin
    {
        private static xy_users User
        {
            get { return com.ixvavia.business.View.Account.Account.LoginUser; }
        }

        /// <summary>帐号; null when nobody is signed in.</summary>
        public static string Account
        {
            get { return User == null ? null : User.Account; }
        }

        public static int ID
        {
            get { return User == null ? 0 : User.ID; }
        }

        public static string Name
        {
            get { return User == null ? null : User.Name; }
        }

        /// <summary>"200" when the signed-in user's group may run the command, else the reason.</summary>
        public static string Permissions(string cmd)
        {
            xy_users user = User;
            if (user == null)
            {
                return "请先登录后台";
            }
            return new GroupManage().JudgePermissions(cmd, user.Group);
        }

        /// <summary>后台登录: "200" when an account of an admin group signed in, else the reason.</summary>
        public static string Login(string account, string password, bool keepme)
        {
            var accounts = new com.ixvavia.business.View.Account.Account();
            xy_users user = accounts.GetUserByAccount(account);
            if (user == null)
            {
                return "帐号不存在";
            }
            xy_group group = new GroupManage().GetGroupById(user.Group);
            if (group == null || !group.IsAdmin)
            {
                return "您所在的组没有后台管理权限";
            }
            switch (accounts.Login(account, password, keepme))
            {
                case UserLogin.Success:
                    return "200";
                case UserLogin.InvalidCredentials:
                    return "密码错误";
                case UserLogin.StopUsing:
                    return "帐号已被禁用";
                case UserLogin.MemberEmpty:
                    return "帐号不存在";
                default:
                    return "帐号未通过验证";
            }
        }
    }
}
