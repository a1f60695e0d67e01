/*
 * Passes the given string to XY.GetChineseSpell and returns that result unchanged.
 */
using com.ixvavia.business;

namespace com.ixvavia.modulecontrol
{
    public class Clss
    {
        /// <param name="str">中文参数</param>
        public string Clier(string str) {
            return XY.GetChineseSpell(str);
        }
    }
}
