/*
 * Builds the request URLs for an OAuth 2.0 authorization-code login and declares holders for the
 * responses. The steps chain by data: CreateCodeUrl sends the user off, the callback's code feeds
 * CreateTokenUrl, the returned access token feeds CreateOpenIdUrl, and the token plus openid feed
 * get_user_info. All endpoint and credential values come from the nested Parameter class. No
 * request is sent here; only strings are returned.
 */
using System;
using com.ixvavia.engine;
using System.Web;

namespace com.ixvavia.business.oauth
{
   public class QQ_login
    {
       /// <summary>
       /// Each property calls app.Setting with its key on every read, and nothing is cached in this
       /// class.
       /// </summary>
       class Parameter
       {
           public static string APPID
           {
               get
               {
                   return app.Setting("rules_sign_code_APPID");
               }
           }
           public static string APPKEY
           {
               get
               {
                   return app.Setting("rules_sign_code_APPKEY");
               }
           }
           /// <summary>
           /// Base URLs are joined to the query by plain concatenation, so each configured value
           /// must already end with its separator, such as a question mark.
           /// </summary>
           public static string CodeUrl
           {
               get
               {
                   return app.Setting("rules_sign_code_Code");
               }
           }
           public static string CallBack
           {
               get
               {
                   return app.Setting("rules_sign_code_Code_back");
               }
           }
           public static string TokenUrl
           {
               get { return app.Setting("rules_sign_code_Token"); }
           }
           public static string OpenIdUrl
           {
               get { return app.Setting("rules_sign_code_openid"); }
           }
           public static string get_user_info
           {
               get { return app.Setting("rules_sign_code_User"); }
           }
       }
       public string CreateCodeUrl(string pcORmobile, string mobileVER)
       {
           string response_type = "code";
           string client_id = Parameter.APPID;
           string redirect_uri = HttpContext.Current.Server.UrlEncode(Parameter.CallBack);
           // A GUID's default text is 36 characters, and dropping the four dashes leaves 32 hex
           // digits.
           string state = Guid.NewGuid().ToString().Replace("-","");
           XY.Cookie("qq_login_state", state, 1);
           string scope = "get_user_info";
           string url = string.Format("response_type={0}&client_id={1}&redirect_uri={2}&state={3}&scope={4}",
              response_type, client_id, redirect_uri, state, scope);
           // Only the exact, case-sensitive string mobile adds display and g_ut. Any other value,
           // null included, yields the desktop URL. mobileVER is appended without encoding.
           if (pcORmobile =="mobile")
           {
               string display = "mobile";
               string g_ut = mobileVER;
               url += string.Format("&display={0}&g_ut={1}",display,g_ut);
           }
           return Parameter.CodeUrl + url;
       }
       public string CreateTokenUrl(string cod)
       {
           string grant_type = "authorization_code";
           string client_id = Parameter.APPID;
           string client_secret = Parameter.APPKEY;
           string code = cod;
           // This is encoded the same way as in CreateCodeUrl, since OAuth 2.0 requires the token
           // request's redirect_uri to match the one used to obtain the code.
           string redirect_uri = HttpContext.Current.Server.UrlEncode(Parameter.CallBack);
           // Only redirect_uri is URL-encoded, while the code and credentials are inserted as they
           // are.
           string url = string.Format("grant_type={0}&client_id={1}&client_secret={2}&code={3}&redirect_uri={4}"
               ,grant_type,client_id,client_secret,code,redirect_uri);
           return Parameter.TokenUrl + url;
       }
       public string CreateOpenIdUrl(string access_token)
       {
           string url = string.Format("access_token={0}", access_token);
           return Parameter.OpenIdUrl + url;
       }
       public string get_user_info(string accesstoken, string openId)
       {
           string oauth_consumer_key = Parameter.APPID;
           string access_token = accesstoken;
           string openid = openId;
           string format = "json";
           string url = string.Format("oauth_consumer_key={0}&access_token={1}&openid={2}&format={3}", oauth_consumer_key, access_token, openid, format);
           return Parameter.get_user_info + url;
       }
       /// <summary>
       /// Fields start as empty strings or zero rather than null, so readers of these holders need
       /// no null checks.
       /// </summary>
       public class AccessToken
       {
           public string access_token = "";
           public string expires_in = "";
           public string refresh_token = "";
       }
       public class UserOpenID
       {
           public string client_id = "";
           public string openid = "";
       }
       public class QzongUser
       {
           public int ret = 0;
           public string msg = "";
           public int is_lost = 0;
           public string nickname = "";
           public string gender = "";
           public string figureurl = "";
           public string figureurl_1 = "";
           public string figureurl_2 = "";
           public string figureurl_qq_1 = "";
           public string figureurl_qq_2 = "";
           public string is_yellow_vip = "";
           public string vip = "";
           public string yellow_vip_level = "";
           public string level = "";
           public string is_yellow_year_vip = "";
       }
    }
}
