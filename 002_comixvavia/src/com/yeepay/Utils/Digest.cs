/*
 * Computes an HMAC-MD5 signature as lower-case hex. HmacSign builds the inner and outer 64-byte
 * pads from the key and runs the HmacMD5 object over each in turn. toHex renders the resulting
 * digest bytes.
 */
using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.Data;

namespace com.yeepay.Utils
{
    public abstract class Digest
    {
        public Digest()
        {
        }

        /// <summary>
        /// 用于获取一个String的MD5值
        /// (Function for get the MD5 vaule of one string)
        /// </summary>
        /// <param name="aValue">传入的string(param: input string)</param>
        /// <param name="aKey">密钥(param: secret key)</param>
        /// <returns>返回的MD5值 (return: md5 value)</returns>
        public static string HmacSign(string aValue, string aKey)
        {
            byte[] k_ipad = new byte[64];
            byte[] k_opad = new byte[64];
            byte[] keyb;
            byte[] value;
            keyb = Encoding.UTF8.GetBytes(aKey);
            value = Encoding.UTF8.GetBytes(aValue);
            // Bytes after the key are set to 0x36 and 0x5c, the HMAC pad values XORed with zero.
            // The key is used as-is, so it must be at most 64 bytes or the indexing below throws.
            for (int i = keyb.Length; i < 64; i++)
            {
                k_ipad[i] = 54;
                k_opad[i] = 92;
            }
            for (int i = 0; i < keyb.Length; i++)
            {
                k_ipad[i] = (byte)(keyb[i] ^ 0x36);
                k_opad[i] = (byte)(keyb[i] ^ 0x5c);
            }
            HmacMD5 md = new HmacMD5();
            md.update(k_ipad, (uint)k_ipad.Length);
            md.update(value, (uint)value.Length);
            byte[] dg = md.finalize();
            md.init();
            md.update(k_opad, (uint)k_opad.Length);
            // The outer pass hashes the outer pad followed by the 16-byte inner digest.
            md.update(dg, 16);
            dg = md.finalize();
            return toHex(dg);
        }

        public static string toHex(byte[] input)
        {
            if (input == null) return null;
            StringBuilder output = new StringBuilder(input.Length * 2);
            for (int i = 0; i < input.Length; i++)
            {
                int current = input[i] & 0xff;
                // Each byte becomes two lower-case hex digits: 10 gives "0a".
                if (current < 16) output.Append("0");
                output.Append(current.ToString("x"));
            }

            return output.ToString();
        }


    }
}
