// Stand-in for com.jubaopay.Util.RSAUtil of the JubaoPay (聚宝支付) SDK, whose other files
// (AESUtil.cs, JubaoPay.cs) are vendored in 002: RSA on our side with the merchant's files named
// in jubaopay.ini - the platform's public certificate (.cer) and the merchant's .pfx -
// PKCS#1 v1.5 encryption and RSA-SHA1 signatures, all base64. Compiled into 002.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace com.jubaopay.Util
{
    public class RSAUtil
    {
        public static string RSAEncrypt(string data, string publicKeyPath)
        {
            RSA rsa = new X509Certificate2(publicKeyPath).GetRSAPublicKey();
            return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(data), RSAEncryptionPadding.Pkcs1));
        }

        /// <summary>Decrypts with the merchant's .pfx (opened without a password).</summary>
        public static string RSADecrypt(string data, string privateKeyPath)
        {
            RSA rsa = new X509Certificate2(privateKeyPath, "", X509KeyStorageFlags.Exportable).GetRSAPrivateKey();
            return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(data), RSAEncryptionPadding.Pkcs1));
        }

        public static string RSASign(string data, string privateKeyPath, string password)
        {
            RSA rsa = new X509Certificate2(privateKeyPath, password, X509KeyStorageFlags.Exportable).GetRSAPrivateKey();
            return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(data), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        }

        public static bool RSAVerfiy(string data, string signature, string publicKeyPath, string password)
        {
            try
            {
                RSA rsa = new X509Certificate2(publicKeyPath).GetRSAPublicKey();
                return rsa.VerifyData(Encoding.UTF8.GetBytes(data), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
