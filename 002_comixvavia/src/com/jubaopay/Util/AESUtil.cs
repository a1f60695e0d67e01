/*
 * Provides AES helpers: a random 16-character string drawn from a fixed alphabet, plus CBC
 * encryption and decryption whose key and IV are the UTF-8 bytes of the given strings, with
 * ciphertext carried as Base64. Encrypt and Decrypt share the same mode and zero padding, so text
 * encrypted by one is read back by the other with the same key and IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace com.jubaopay.Util
{
    public class AESUtil
    {
        /// <summary>
        /// Sets how many characters generateRandomString produces. The alphabet is ASCII only, so
        /// 16 characters encode to 16 bytes, which is the AES block and IV size.
        /// </summary>
        static int length = 16;
        
        private static RandomNumberGenerator random = RandomNumberGenerator.Create();
        private static String chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()-_ []{}<>~`+=,.;:/?|";
        
        

        public static String generateRandomString()
        {
            String s = "";
            byte[] buffer = new byte[4];
            for (int i = 0; i < length; i++)
            {
                random.GetBytes(buffer);
                // Four random bytes form an unsigned value, and reducing it modulo the alphabet
                // length gives an index within the alphabet.
                int randomValue = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)chars.Length);
                s += chars[randomValue];
            }
            return s;
        }

        public static string Encrypt(string toEncrypt, string key, string iv)
        {
            // The key must encode to 16, 24 or 32 bytes and the IV to 16 bytes; otherwise setting
            // them throws.
            byte[] keyArray = Encoding.UTF8.GetBytes(key);
            byte[] ivArray = Encoding.UTF8.GetBytes(iv);
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.IV = ivArray;
            rDel.Mode = CipherMode.CBC;
            // Zero padding fills the last block with zero bytes rather than recording a length;
            // for example, "abc" becomes one 16-byte block, which is 24 Base64 characters.
            rDel.Padding = PaddingMode.Zeros;

            ICryptoTransform cTransform = rDel.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string Decrypt(string toDecrypt, string key, string iv)
        {
            byte[] keyArray = Encoding.UTF8.GetBytes(key);
            byte[] ivArray = Encoding.UTF8.GetBytes(iv);
            byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.IV = ivArray;
            rDel.Mode = CipherMode.CBC;
            rDel.Padding = PaddingMode.Zeros;

            ICryptoTransform cTransform = rDel.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            // Trailing NUL characters are trimmed to undo the zero padding, which also removes any
            // NULs that ended the original text.
            return Encoding.UTF8.GetString(resultArray).TrimEnd('\0');
        }
    }
}
