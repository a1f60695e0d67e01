<%@ Page Language="C#" %>
<%-- The landing page of a promoter's promotion link (/g/<code>.html, tg/Sociaty.cs): the sign-up form, carrying the
     link's code (z) as zhi, so User.Register counts the member for the link's promoter. --%>
<html><head><meta charset="utf-8"><title>Register</title></head><body>
<h1>Register</h1>
<form method="post" action="/api/webaction.ashx">
<input type="hidden" name="posttype" value="reg" /><input type="hidden" name="regtype" value="station" />
<input type="hidden" name="zhi" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["z"]) %>" />
Account <input name="username" /><br/>
Password <input type="password" name="password1" /> again <input type="password" name="password2" /><br/>
<label><input type="checkbox" name="CBAgree" /> I agree to the terms</label>
<input type="submit" value="Register" />
</form>
</body></html>
