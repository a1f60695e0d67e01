/*
 * Computes and checks MD5 signatures. The key is appended to the text, the combined string is
 * encoded in the named charset and hashed, and the 16-byte digest is written as 32 lowercase hex
 * characters. Verify recomputes the signature and compares it by exact string match.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Com.Alipay
{
    /// <summary>
    /// 支付宝安全校验码（MD5）加密类
    /// 详细请看文档http://aopsdk.alipaydev.com/doccenter.htm?spm=0.0.0.87.O3FRgp#/dev/doc/pack/616/584/28/8/pjf
    /// </summary>
    public sealed class AlipayMD5
    {
        /// <summary>
        /// AlipayMD5
        /// </summary>
        public AlipayMD5()
        {
        }
        /// <summary>
        /// 签名字符串
        /// </summary>
        /// <param name="prestr">需要签名的字符串</param>
        /// <param name="key">私钥</param>
        /// <param name="_input_charset">编码格式</param>
        /// <returns>签名结果</returns>
        public static string Sign(string prestr, string key, string _input_charset)
        {
            // Capacity 32 matches the two hex characters for each of the 16 digest bytes.
            StringBuilder sb = new StringBuilder(32);

            prestr = prestr + key;

            MD5 md5 = new MD5CryptoServiceProvider();
            // Encoding.GetEncoding throws for an unknown charset name.
            byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(prestr));
            for (int i = 0; i < t.Length; i++)
            {
                // "x" gives lowercase hex without padding, so PadLeft restores the leading zero
                // for bytes below 16. For example, 0x0a becomes "0a".
                sb.Append(t[i].ToString("x").PadLeft(2, '0'));
            }
            return sb.ToString();
        }
        /// <summary>
        /// 验证签名
        /// </summary>
        /// <param name="prestr">需要签名的字符串</param>
        /// <param name="sign">签名结果</param>
        /// <param name="key">私钥</param>
        /// <param name="_input_charset">编码格式</param>
        /// <returns>验证结果</returns>
        public static bool Verify(string prestr, string sign, string key, string _input_charset)
        {
            // The comparison is case-sensitive, so a signature sent in uppercase hex does not
            // verify.
            string mysign = Sign(prestr, key, _input_charset);
            if (mysign == sign)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
