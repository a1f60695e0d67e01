<%@ Page Language="C#" Inherits="com.ixvavia.modulecontrol.Account" %>
<script runat="server">
    // Back-office login: Account shows /theme/_account/login.svt without asking for an admin.
    void Page_Load(object sender, System.EventArgs e) { Templat = "login"; }
</script>
