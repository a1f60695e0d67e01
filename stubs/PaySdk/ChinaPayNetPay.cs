// Stand-in for the ChinaPay (银联在线) NetPay client, used as com.ixvavia.business.NetPay: signing
// and checking on our side with the key file the caller names (/config/MerPrK.key for the
// merchant's private key, /config/PgPubk.key for the platform's public key). The real client reads
// ChinaPay's own key-file format; this one reads an RSA key in the framework's XML form
// (<RSAKeyValue>), signs RSA-SHA1 and writes/reads the signature as upper-case hex.
// Compiled into 002.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace com.ixvavia.business
{
    public class NetPay
    {
        private RSACryptoServiceProvider key;

        public bool PublicKeyFlag { get { return key != null; } }

        public bool PrivateKeyFlag { get { return key != null && !key.PublicOnly; } }

        /// <summary>Loads the key file for merchant merId; keyUsage 0 is the only use the code makes.</summary>
        public bool buildKey(string merId, int keyUsage, string keyFile)
        {
            try
            {
                var rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(File.ReadAllText(keyFile));
                key = rsa;
                return true;
            }
            catch (Exception)
            {
                key = null;
                return false;
            }
        }

        public string Sign(string data)
        {
            byte[] sig = key.SignData(Encoding.GetEncoding("GBK").GetBytes(data), "SHA1");
            return BitConverter.ToString(sig).Replace("-", "");
        }

        public bool verifyTransResponse(string merId, string orderNo, string amount, string currencyCode,
            string transDate, string transType, string status, string checkValue)
        {
            try
            {
                string data = merId + orderNo + amount + currencyCode + transDate + transType + status;
                byte[] sig = new byte[checkValue.Length / 2];
                for (int i = 0; i < sig.Length; i++) sig[i] = Convert.ToByte(checkValue.Substring(2 * i, 2), 16);
                return key.VerifyData(Encoding.GetEncoding("GBK").GetBytes(data), "SHA1", sig);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
