/*
 * Sends an HTTP GET or POST and returns the response body as text decoded with encodingName. GET
 * appends para to the url and follows one 302 redirect by hand, carrying the parameters over. POST
 * URL-encodes the parameter values and writes them as a form body. Errors while getting the
 * response come back as the exception message instead of being thrown, so callers see them as
 * ordinary response text.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

using System.Security.Cryptography;

using System.Data;
namespace com.yeepay.Utils
{
    public abstract class HttpUtils
    {
        /// <summary>
        /// This field is shared by every call, for both request encoding and response decoding, so
        /// changing it affects all later requests.
        /// </summary>
        public static string encodingName = "gb2312";

        public HttpUtils()
        {}

        /// <summary>
        /// 用于发起http请求，如果请求地址有重定向，可处理重定向
        /// (Function for launch a http request, it will handle the redirect url)
        /// </summary>
        public static string SendRequest(string url, string para, string method)
        {
            string retVal = "";
			
            // An empty url returns null. An empty method means GET, and a method other than GET or
            // POST returns an empty string.
            if (url == null || url == "") return null;
            if (method == null || method == "") method = "GET";
            if (method.ToUpper() == "GET")
            {
                try
                {
					
                    //构造HttpWebRequest对象 (Create HttpWebRequest-->AllowAutoRedirect is false ) 
                    HttpWebRequest httpWebRequest =(HttpWebRequest)WebRequest.Create(url + para);
                    // Redirects are handled by hand below. para is appended to the url as-is, so
                    // it must bring its own "?" when the url has no query.
                    httpWebRequest.AllowAutoRedirect = false;

                    //发送http请求，返回结果 (Send request-->return response)
                    HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    // Only a 302 is followed, and only once. The second request keeps the default
                    // automatic redirect setting.
                    if (httpWebResponse.StatusCode == HttpStatusCode.Found)
                    {
                        //当HttpStatusCode为302(文档已被临时性重定向) 
                        //(When HttpStatusCode is 302,the web address has redirect URL)
                        url = httpWebResponse.Headers["Location"];

                        //对于URL中"?"号需要特别处理
                        //(Special treatment for "?" only once)
                        if (url.IndexOf("?") >= 0)
                        {
                            // When the new location already has a query, para's first character is
                            // replaced by "&". For example, para "?a=1" and a location ending in
                            // "p?b=2" give "p?b=2&a=1".
                            para = "&" + para.Substring(1, para.Length - 1);
                        }

                        //新的url地址,重新构造HttpWebRequest 
                        //(New url address,reconstruct a new HttpWebRequest)
                        httpWebResponse.Close();
                        httpWebRequest = (HttpWebRequest)WebRequest.Create(url + para);
                        httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    }

                    //发送http请求，返回结果 (Send request-->return response)
                    StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.GetEncoding(encodingName));
                    retVal = sr.ReadToEnd();
                    sr.Close();
                    httpWebResponse.Close();
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            if (method.ToUpper() == "POST")
            {
                // A leading "?" is dropped because the body carries only name=value pairs.
                if (para != null && para.Length > 0 && para.IndexOf('?') == 0)
                {
                    para = para.Substring(1);
                }

                //构造HttpWebRequest对象 (Create HttpWebRequest-->AllowAutoRedirect is false ) 
                WebRequest request = WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded"; 


                StringBuilder buffer = new StringBuilder();

                //对POST请求的数据进行编码 
                //(Encoding POST parameters)
                char[] arr = {'?', '=', '&'};
                byte[] data = null;
                if (para != null)
                {
                    int i = 0, j;
                    // Text between the separators ?, = and & is URL-encoded in encodingName, and
                    // the separators themselves are kept, so "name=a b&c=1" is sent as
                    // "name=a+b&c=1".
                    while (i < para.Length)
                    {
                        j = para.IndexOfAny(arr, i);
                        if (j == -1)
                        {
                            buffer.Append(HttpUtility.UrlEncode(para.Substring(i, para.Length - i), Encoding.GetEncoding(encodingName)));
                            break;
                        }
                        else
                        {
                            buffer.Append(HttpUtility.UrlEncode(para.Substring(i, j - i), Encoding.GetEncoding(encodingName)));
                            buffer.Append(para.Substring(j, 1));
                            i = j + 1;
                        }
                    }
                    // The encoded text is ASCII, so Encoding.Default leaves it unchanged.
                    // ContentLength is the byte count of this body.
                    data = System.Text.Encoding.Default.GetBytes(buffer.ToString());

                    request.ContentLength = data.Length;

                    //发送POST请求,
                    //(Send POST Request)
                    Stream stream = request.GetRequestStream();
                    // The body is written outside the try below, so a failure while sending it
                    // throws to the caller instead of returning a message.
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }
                else
                {
                    request.ContentLength = 0;
                }
                try
                {
                    //返回请求结果
                    //(Get POST result)
                    WebResponse webResponse = request.GetResponse();
                    Stream sr = webResponse.GetResponseStream();
                    byte[] bBuffer = new byte[512];
                    // A Decoder keeps partial multi-byte sequences between reads, so a character
                    // split across two 512-byte chunks still decodes correctly.
                    Decoder decoder = System.Text.Encoding.GetEncoding(encodingName).GetDecoder();
                    int iLength = sr.Read(bBuffer, 0, 512);
                    while (iLength > 0)
                    {
                        //转换编码
                        //(Convert Encoding)
                        char[] cBuffer = new char[decoder.GetCharCount(bBuffer, 0, iLength)];
                        decoder.GetChars(bBuffer, 0, iLength, cBuffer, 0);
                        retVal = retVal + new string(cBuffer);
                        iLength = sr.Read(bBuffer, 0, 512);
                    }
                    sr.Close();
                    webResponse.Close();
                    return retVal;
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 用于发起http请求，如果请求地址有重定向，可处理重定向
        /// (Function for http request，it will handle the redirect url)
        /// </summary>
        public static string SendRequest(string url, string para)
        {
            // The two-argument form always sends a GET.
            return SendRequest(url, para, "GET");
        }

       
    }
}
