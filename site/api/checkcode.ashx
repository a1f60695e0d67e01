<%@ WebHandler Language="C#" Class="CheckCode" %>
<%@ Assembly Name="System.Drawing" %>
// Captcha image handler, missing from the first commit: draws a random code into a PNG and sets the cookie
// "checkcode" (the plain code) that adminlogin (008 Action.cs) and registration (002 User.cs) compare with the typed code.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

public class CheckCode : IHttpHandler
{
    public bool IsReusable { get { return false; } }

    public void ProcessRequest(HttpContext context)
    {
        string code = new Random().Next(1000, 10000).ToString();
        context.Response.Cookies.Set(new HttpCookie("checkcode", code) { Path = "/" });
        using (var bmp = new Bitmap(60, 24))
        using (var g = Graphics.FromImage(bmp))
        using (var ms = new MemoryStream())
        {
            g.Clear(Color.White);
            g.DrawString(code, new Font(FontFamily.GenericSansSerif, 12), Brushes.Black, 6, 3);
            bmp.Save(ms, ImageFormat.Png);
            context.Response.ContentType = "image/png";
            context.Response.Cache.SetNoStore();
            context.Response.BinaryWrite(ms.ToArray());
        }
    }
}
