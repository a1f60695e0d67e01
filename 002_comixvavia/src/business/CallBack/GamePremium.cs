/*
 * Scales a payment amount by a percentage read from app settings. The setting name comes from the
 * first PayParam.pm entry whose PayName equals the given key.
 */
namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 溢价
    /// </summary>
    class GamePremium
    {
        internal decimal GPremium(decimal money, string payKey)
        {
            string sttKeyName = "";
            foreach (PayParam.PayInfo payInfo in PayParam.pm)
            {
                if (payInfo.PayName == payKey)
                {
                    sttKeyName = payInfo.Premiun_Key;
                    break;
                }
            }
            int bl = 100;
            string bl_value = app.Setting(sttKeyName);
            if (!string.IsNullOrEmpty(bl_value)) bl = XY.ToInt(bl_value, 100);
            // Decimal math keeps fractions: money 33 with a setting of 150 gives 33 * 150 / 100 =
            // 49.5. Without a setting the factor stays 100 and the amount is unchanged.
            return money * bl / 100;
        }
    }
}
