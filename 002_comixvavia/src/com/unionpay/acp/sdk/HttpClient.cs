/*
 * Posts a parameter dictionary as a form-encoded body to the URL given at construction and keeps
 * the response text in Result. Send builds the body with SDKUtil.CreateLinkString, encodes the
 * body and decodes the reply with the same Encoding, and returns the HTTP status code. If anything
 * throws, it returns 0 and puts an error text in Result.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;


namespace com.unionpay.acp.sdk
{
    public class HttpClient
    {
        private string result;
        public string Result
        {
            get { return result; }
            set { result = value; }
        }

        private string requestUrl = "";

        public HttpClient(String url)
        {
            requestUrl = url;
        }


        public int Send(Dictionary<String, String> sParaTemp, Encoding encoder)
        {

            string strRequestData = SDKUtil.CreateLinkString(sParaTemp,true, true);

            byte[] data = encoder.GetBytes(strRequestData);

            HttpWebResponse webRes = null;

            try
            {
                // 证书校验
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(requestUrl);
                req.Method = "post";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = data.Length;
                Stream stream = req.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                // GetResponse throws WebException for error statuses such as 404 or 500, so those
                // end in the catch with 0 instead of their status code.
                webRes = (HttpWebResponse)req.GetResponse();
                Stream stream1 = webRes.GetResponseStream();

                StreamReader reader = new StreamReader(stream1, encoder);
                result = reader.ReadToEnd();

                stream1.Close();

                return (int)webRes.StatusCode;
            }
            catch (Exception ex)
            {
                result = "报错：" + ex.Message;
                return 0;
            }
        }

        public bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) {
            return errors == SslPolicyErrors.None;
        }
    }
}
