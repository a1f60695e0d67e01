// Stand-in for com.yeepay.Utils.HmacMD5 of the Yeepay (易宝) SDK, whose Digest.cs is vendored in
// 002: despite its name the SDK class is a plain incremental MD5 (Digest.HmacSign builds the HMAC
// from it with the ipad/opad blocks). Here it gathers the bytes and hashes them with the
// framework's MD5. Compiled into 002.
using System;
using System.IO;
using System.Security.Cryptography;

namespace com.yeepay.Utils
{
    public class HmacMD5
    {
        private MemoryStream buffer = new MemoryStream();

        public void init()
        {
            buffer = new MemoryStream();
        }

        public void update(byte[] data, uint len)
        {
            buffer.Write(data, 0, (int)Math.Min(len, (uint)data.Length));
        }

        public byte[] finalize()
        {
            byte[] digest = MD5.Create().ComputeHash(buffer.ToArray());
            init();
            return digest;
        }
    }
}
