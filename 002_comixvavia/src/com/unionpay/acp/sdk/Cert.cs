using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace com.unionpay.acp.sdk
{
    /// <summary>
    /// 证书容器
    /// </summary>
    public class Cert
    {
        /// <summary>
        /// 证书
        /// </summary>
        public X509Certificate2 cert;
        /// <summary>
        /// RSA密钥
        /// </summary>
        public RSACryptoServiceProvider key;
        /// <summary>
        /// 证书ID
        /// </summary>
        public String certId;

    }
}
