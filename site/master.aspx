<%@ Page Language="C#" Inherits="com.ixvavia.modulecontrol.Account" %>
<script runat="server">
    // Back-office shell: master.aspx?view=<name> shows /theme/_account/<name>.svt once the licence gate lets the view through.
    // A signed-in user whose group may not open the view gets GroupManage.JudgePermissions' answer instead.
    void Page_Load(object sender, System.EventArgs e) { Sysarex.Agreed.DO(Context); Templat = Request.QueryString["view"]; Judge(); if (Request.QueryString["view"] == "user_manage") Session["CCDOM"] = 1; }
    void Judge()
    {
        var user = com.ixvavia.business.View.Account.Account.LoginUser;
        if (user == null) return;
        string r = new com.ixvavia.business.View.Account.GroupManage().JudgePermissions(Request.QueryString["view"], user.Group);
        if (r != "200") { Response.Write(r); Response.End(); }
    }
</script>
