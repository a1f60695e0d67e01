<%@ Page Language="C#" %>
<script runat="server">
    // The link of the e-mail binding mail (User.GetCreateLink): confirms the address.
    void Page_Load(object sender, System.EventArgs e) { new com.ixvavia.business.View.Account.User().CheckEmail(); }
</script>
