<%@ Page Language="C#" %>
<script runat="server">
    // The link of the mail to the old address when the bound e-mail is changed (User.GetCreateLink_OldEmail).
    void Page_Load(object sender, System.EventArgs e) { new com.ixvavia.business.View.Account.User().CheckEmail_old(); }
</script>
