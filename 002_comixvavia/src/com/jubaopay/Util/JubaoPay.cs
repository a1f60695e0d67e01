/*
 * Builds and opens encrypted, signed messages for a payment platform, using keys named in an XML
 * configuration file. The constructor reads the private key password, the public certificate path
 * and the private key path. For outgoing data, callers add pairs with setEncrypt, then call
 * interpret. interpret produces message as RSA(random key) + RSA(random iv) + AES(pairs), and a
 * signature over the concatenated values. For incoming data, decrypt splits a message the same
 * way, refills the map and digest, and verify checks a signature against that digest.
 * encryptComfirm followed by signComfirm does the same for a confirmation, but encrypts only the
 * digest.
 */
using System;
using System.Web;
using System.Xml;
using System.Collections.Generic;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.CallBack;

namespace com.jubaopay.Util
{
    /***
     *聚宝支付平台SDK 工具类
     */
    public class JubaoPay
    {
        /// <summary>
        /// 服务器端公钥
        /// </summary>
        private string publicKeyPath;
        /// <summary>
        /// 商户端私钥
        /// </summary>
        private string privateKeyPath;
        /// <summary>
        /// 私钥密码
        /// </summary>
        private string psw;
        /// <summary>
        /// 密文
        /// </summary>
        private string message = "";
        /// <summary>
        /// 签名
        /// </summary>
        private string signature = "";
        /// <summary>
        /// 摘要
        /// </summary>
        private string digest = "";
        /// <summary>
        /// 加解密Map
        /// </summary>
        private Dictionary<String, String> encrypts = new Dictionary<string, string>();

        /// <summary>
        /// 请求方式(POST, GET)
        /// </summary>
        private string _payMethod;

        #region  <summary> 属性 </summary>
        public string PayMethod
        {
            get { return _payMethod; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        public string Signature
        {
            get { return signature; }
            set { signature = value; }
        }
        public string Digest
        {
            get { return digest; }
            set { digest = value; }
        }
        public Dictionary<String, String> Encrypts
        {
            get { return encrypts; }
            set { encrypts = value; }
        }
        #endregion

        #region <summary> 设置公钥私钥参数、初始化Map </summary>
        /***
         * 功能说明：参数设置
         * @param 配置文件conf
         * createTime:2014-07-31
         * @version v1.0
         */
        public JubaoPay(string conf)
        {
            XmlDocument xml = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external resources while the file
            // loads.
            xml.XmlResolver = null;
            xml.Load(conf);
            XmlElement root = null;
            root = xml.DocumentElement;

            XmlNodeList pswList = null;
            XmlNode _node;
            // If several nodes match, the last one wins. A missing node leaves the field null, and
            // the RSA calls then get a null path or password.
            pswList = root.SelectNodes("/items/psw");
            foreach (var p in pswList)
            {
                _node = (XmlNode)p;
                psw = _node.InnerText;
            }

            XmlNodeList pubkeyList = null;
            pubkeyList = root.SelectNodes("/items/cer");
            foreach (var p in pubkeyList)
            {
                _node = (XmlNode)p;
                publicKeyPath = _node.InnerText;
            }

            XmlNodeList prikeyList = null;
            prikeyList = root.SelectNodes("/items/pfx");
            foreach (var p in prikeyList)
            {
                _node = (XmlNode)p;
                privateKeyPath = _node.InnerText;
            }
        }

        /***
         * 功能说明： 设置请求参数到加密map中
         * @param key
         * @param value
         * createTime:2014-07-31
         * @version v1.0
         */
        public void setEncrypt(String key, String value)
        {
            // A "payMethod" entry is also kept for the PayMethod property. Dictionary.Add throws
            // if the same key is set twice, so the map must be cleared or rebuilt before reuse.
            if (key == "payMethod")
            {
                _payMethod = value;
            }
            encrypts.Add(key, value);
        }

        /// <summary>
        /// 功能说明：从map中获取参数，不存在时返回null
        /// </summary>
        /// <param name="key">参数名</param>
        /// <returns></returns>
        public string getEncrypt(String key)
        {
            if (encrypts.ContainsKey(key))
                return encrypts[key];
            return null;
        }

        #endregion
        #region 功能代码块

        /// <summary>
        /// 功能说明： 加密数据
        /// </summary>
        public void interpret()
        {
            digest = "";
            String plaintextMessage1 = "";
            int index = 0;
            // The digest is the values joined with no separator, in map enumeration order. For
            // {a:1, b:2}, the digest is "12" and the plaintext is "a&1&b&2". Keys and values
            // alternate with "&", so the receiver pairs them by position.
            foreach (var dtc in encrypts)
            {
                index++;
                digest += dtc.Value;
                //为了避免特殊字符问题，对key和value进行UTF-8编码，便于网络传输
                plaintextMessage1 += Uri.EscapeUriString(dtc.Key) + "&" + Uri.EscapeUriString(dtc.Value);
                if (index != encrypts.Count)
                    plaintextMessage1 += "&";
            }

            //动态生成128bits的key用于数据的AES加密
            String key = AESUtil.generateRandomString();
            //动态生成128bits的iv用于数据的AES加密
            String iv = AESUtil.generateRandomString();

            // A fresh key and iv are generated on each call. Both are RSA-encrypted with the
            // server public key and placed ahead of the AES ciphertext, the layout decrypt
            // expects.
            message = RSAUtil.RSAEncrypt(key, publicKeyPath) + RSAUtil.RSAEncrypt(iv, publicKeyPath) + AESUtil.Encrypt(plaintextMessage1, key, iv);

            // Signs the value digest with the merchant private key and its password, so the
            // receiver can check it against the values it decrypts.
            signature = RSAUtil.RSASign(digest, privateKeyPath, psw);

        }

        /// <summary>
        /// 功能说明：解密数据并设置到map中
        /// </summary>
        /// <param name="message">api返回报文</param>
        public void decrypt(string message)
        {
            //使用私钥，解密key1密文message.substring(0, 172)得到key1
            String key1 = RSAUtil.RSADecrypt(message.Substring(0, 172), privateKeyPath);
            // 使用私钥，解密key2密文message.substring(172, 344)得到key2
            String key2 = RSAUtil.RSADecrypt(message.Substring(172, 172), privateKeyPath);

            //使用key1和key2解密密文串message.substring(344)得到明文
            String plaintext = AESUtil.Decrypt(message.Substring(344), key1, key2);

            this.digest = "";
            this.message = message;
            this.encrypts.Clear();

            //解密后参数
            String[] result = plaintext.Split('&');
            // Tokens are read in key/value pairs; an odd trailing token is ignored, for example
            // "a&1&b" yields one pair. Tokens are URL-decoded, while interpret escapes them with
            // Uri.EscapeUriString.
            for (int i = 0; i < result.Length / 2; i++)
            {
                string key = HttpUtility.UrlDecode(result[2 * i]);
                string value = HttpUtility.UrlDecode(result[2 * i + 1]);

                encrypts.Add(key, value);
                // The digest is rebuilt in the order the pairs arrived, so verify checks the
                // sender's exact value sequence.
                this.digest += value;
            }
        }

        /// <summary>
        /// 功能说明：验证签名
        /// </summary>
        /// <param name="signature">签名</param>
        /// <returns></returns>
        public bool verify(string signature)
        {
            // Must follow decrypt, since it checks against the digest that decrypt built. The
            // public key path and password are passed together.
            this.signature = signature;
            return RSAUtil.RSAVerfiy(digest, signature, publicKeyPath, psw);
        }

        /// <summary>
        /// 功能说明：加密确认信息
        /// </summary>
        public void encryptComfirm()
        {
            digest = "";
            String plaintextMessage1 = "";
            int index = 0;
            foreach (KeyValuePair<String, String> dtc in encrypts)
            {
                index++;
                digest += dtc.Value;
                plaintextMessage1 += Uri.EscapeUriString(dtc.Key) + "&" + Uri.EscapeUriString(dtc.Value);
                if (index != encrypts.Count)
                    plaintextMessage1 += "&";
            }

            //动态生成128bits的key用于数据的AES加密
            String key = AESUtil.generateRandomString();
            //动态生成128bits的iv用于数据的AES加密
            String iv = AESUtil.generateRandomString();

            // 数据报文进行密钥密文的转换并使用转换后的密钥进行转换的动作.
            message = RSAUtil.RSAEncrypt(key, publicKeyPath) + RSAUtil.RSAEncrypt(iv, publicKeyPath) + AESUtil.Encrypt(digest, key, iv);
        }

        /// <summary>
        /// 功能说明：签名确认信息
        /// </summary>
        /// <returns></returns>
        public string signComfirm()
        {
            // Stores the signature over the digest from encryptComfirm, then signs again and
            // returns that result. encryptComfirm must therefore run first.
            signature = RSAUtil.RSASign(digest, privateKeyPath, psw);
            return RSAUtil.RSASign(digest, privateKeyPath, psw);
        }
        #endregion
    }
}
