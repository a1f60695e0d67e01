/*
 * Produces the password hashes and the client IP address that the account code sends to the remote
 * services. Md5ByGame runs GetMD5Hash twice around a fixed suffix. GetUserIpAddress reads the
 * current HTTP request, so it needs a live request context.
 */
using System;
using System.Text;
using System.Data;

using System.Data.SqlClient;
using System.Web;
using System.Security.Cryptography;

namespace talveMex
{
    class Common
    {

        /// <summary>
        /// 游戏的账户密码MD5加密
        /// </summary>
        /// <param name="Info">信息</param>
        public static string Md5ByGame(string Info)
        {
            string res = string.Empty;
            // The first pass gives 32 uppercase hex characters. The suffix is appended and the
            // whole string lowercased before the second pass, and that result is lowercased too,
            // so callers always get lowercase hex.
            res = GetMD5Hash(Info);
            res = res + ".games-portal.example";
            res = GetMD5Hash(res.ToLower()).ToLower();
            return res;
        }

        /// <summary>
        /// 获得MD5哈希值
        /// </summary>
        public static string GetMD5Hash(string input)
        {
            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(input);
            bytes = x.ComputeHash(bytes);
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            foreach (byte b in bytes)
            {
                // "x2" pads each byte to two digits, so the 16 MD5 bytes become 32 characters.
                s.Append(b.ToString("x2").ToUpper());
            }
            return s.ToString();
        }


        /// <summary>
        /// 获取用户ip地址
        /// </summary>
        public static string GetUserIpAddress()
        {
            string user_IP = "";
            try
            {
                // If the variable is absent, ToString throws and the catch falls back to
                // UserHostAddress.
                user_IP = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString();

                if (user_IP.IndexOf(",") > 0)
                {
                    user_IP = user_IP.Substring(0, user_IP.IndexOf(","));
                }

            }
            catch
            {
                user_IP = System.Web.HttpContext.Current.Request.UserHostAddress;
            }

            return user_IP;
        }


    }

}
