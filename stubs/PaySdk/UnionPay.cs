// Stand-in for the missing files of the UnionPay ACP 5.0 SDK (com.unionpay.acp.sdk; Cert.cs and
// HttpClient.cs are vendored in 002): signing and verifying on our side as the SDK does - the
// fields sorted by name as "k=v&...", SHA-1 of that in lower-case hex, signed RSA-SHA1 and sent
// base64 in "signature" with the certificate's serial number in "certId". The signing certificate
// (.pfx) and its password come from the settings unionpay_sign_cert / unionpay_sign_cert_pwd, the
// verifying certificate (.cer) from unionpay_verify_cert (site paths). Compiled into 002.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using com.ixvavia;

namespace com.unionpay.acp.sdk
{
    public class SDKUtil
    {
        public static string CreateLinkString(Dictionary<string, string> data, bool sort, bool encode)
        {
            IEnumerable<KeyValuePair<string, string>> items = data;
            if (sort) items = new SortedDictionary<string, string>(data, StringComparer.Ordinal);
            var sb = new StringBuilder();
            foreach (var p in items)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(p.Key).Append('=').Append(encode ? HttpUtility.UrlEncode(p.Value ?? "", Encoding.UTF8) : p.Value);
            }
            return sb.ToString();
        }
    }

    public class AcpService
    {
        private static string SitePath(string path)
        {
            return path.StartsWith("/") && HttpContext.Current != null ? HttpContext.Current.Server.MapPath(path) : path;
        }

        private static byte[] Digest(Dictionary<string, string> data, Encoding enc)
        {
            var fields = new Dictionary<string, string>(data);
            fields.Remove("signature");
            byte[] sha1 = SHA1.Create().ComputeHash(enc.GetBytes(SDKUtil.CreateLinkString(fields, true, false)));
            return enc.GetBytes(BitConverter.ToString(sha1).Replace("-", "").ToLower());
        }

        public static void Sign(Dictionary<string, string> data, Encoding enc)
        {
            var cert = new X509Certificate2(SitePath(app.Setting("unionpay_sign_cert")), app.Setting("unionpay_sign_cert_pwd"), X509KeyStorageFlags.Exportable);
            data["certId"] = new System.Numerics.BigInteger(PositiveSerial(cert)).ToString();
            RSA key = cert.GetRSAPrivateKey();
            data["signature"] = Convert.ToBase64String(key.SignData(Digest(data, enc), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        }

        private static byte[] PositiveSerial(X509Certificate2 cert)
        {
            byte[] serial = cert.GetSerialNumber();   // little-endian; a zero byte on top keeps it positive
            byte[] positive = new byte[serial.Length + 1];
            Array.Copy(serial, positive, serial.Length);
            return positive;
        }

        public static bool Validate(Dictionary<string, string> data, Encoding enc)
        {
            try
            {
                string signature;
                if (!data.TryGetValue("signature", out signature) || string.IsNullOrEmpty(signature)) return false;
                var cert = new X509Certificate2(SitePath(app.Setting("unionpay_verify_cert")));
                return cert.GetRSAPublicKey().VerifyData(Digest(data, enc), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string CreateAutoFormHtml(string url, Dictionary<string, string> data, Encoding enc)
        {
            var html = new StringBuilder();
            html.AppendLine("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + enc.WebName + "\"/></head>");
            html.AppendLine("<body onload=\"javascript:document.pay_form.submit();\">");
            html.AppendLine("<form id=\"pay_form\" name=\"pay_form\" action=\"" + HttpUtility.HtmlAttributeEncode(url) + "\" method=\"post\">");
            foreach (var p in data)
                html.AppendLine("<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(p.Key) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(p.Value) + "\"/>");
            html.AppendLine("</form></body></html>");
            return html.ToString();
        }
    }
}
