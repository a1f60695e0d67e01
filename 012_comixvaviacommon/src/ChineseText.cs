using System;
using System.Text;

namespace com.ixvavia
{
    public static partial class XY
    {
        // GB2312 level-1 characters are ordered by pinyin: each letter starts at the code
        // (high byte * 256 + low byte) listed here, and the range ends at 0xD7F9.
        private static readonly int[] SpellCodes =
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC,
            0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1
        };
        private const string SpellLetters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        /// <summary>
        /// 汉字首字母: each Chinese character becomes the upper-case first letter of its pinyin; other
        /// characters stay as they are.
        /// </summary>
        public static string GetChineseSpell(string s)
        {
            var gb = Encoding.GetEncoding("gb2312");
            var sb = new StringBuilder();
            foreach (char c in s ?? "")
            {
                byte[] b = gb.GetBytes(c.ToString());
                if (b.Length < 2)
                {
                    sb.Append(c);
                    continue;
                }
                int code = b[0] * 256 + b[1];
                char letter = c;
                if (code >= SpellCodes[0] && code <= 0xD7F9)
                {
                    int i = SpellCodes.Length - 1;
                    while (code < SpellCodes[i]) i--;
                    letter = SpellLetters[i];
                }
                sb.Append(letter);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 身份证校验 (mainland ID card): 1 when the number is well formed, 0 when not. 18 digits (the
        /// last may be X) need a valid birth date and the ISO 7064 MOD 11-2 check character; 15 digits
        /// (the old form) need a valid birth date.
        /// </summary>
        public static int IsUserCard(string card)
        {
            card = (card ?? "").Trim().ToUpper();
            string birth;
            if (card.Length == 18)
            {
                for (int i = 0; i < 17; i++) if (!char.IsDigit(card[i])) return 0;
                int[] w = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
                int sum = 0;
                for (int i = 0; i < 17; i++) sum += (card[i] - '0') * w[i];
                if ("10X98765432"[sum % 11] != card[17]) return 0;
                birth = card.Substring(6, 8);
            }
            else if (card.Length == 15)
            {
                foreach (char c in card) if (!char.IsDigit(c)) return 0;
                birth = "19" + card.Substring(6, 6);
            }
            else
            {
                return 0;
            }
            DateTime d;
            return DateTime.TryParseExact(birth, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out d) ? 1 : 0;
        }
    }
}
