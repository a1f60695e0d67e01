using com.yeepay.Utils;

namespace com.ixvavia.pays
{
    /// <summary>易宝 EPOS 回调的验签结果 (success callback)</summary>
    public class SaleSuccessResult
    {
        /// <summary>"" when the hmac verified, else why not.</summary>
        public string ErrorMsg { get; internal set; }
        public string R6_Order { get; internal set; }
    }

    /// <summary>易宝 EPOS 回调的验签结果 (failure callback)</summary>
    public class SaleFailedResult
    {
        public string ErrorMsg { get; internal set; }
        public string R6_Order { get; internal set; }
    }

    /// <summary>
    /// 易宝 EPOS 信用卡无卡支付: checks the hmac of its callbacks - HMAC-MD5 (Digest.HmacSign) over
    /// the fields in the order given, with the merchant key of the setting pay_yeeepos_key.
    /// </summary>
    public class EposSale
    {
        private static string Check(string data, string hmac)
        {
            return Digest.HmacSign(data, app.Setting("pay_yeeepos_key")) == hmac ? "" : "交易签名无效";
        }

        public static SaleSuccessResult VerifySuccessCallback(string p1_MerId, string r0_Cmd, string r1_Code, string r2_TrxId,
            string r3_Amt, string r4_Cur, string r5_Pid, string r6_Order, string r7_Uid, string r8_MP, string r9_BType, string hmac)
        {
            return new SaleSuccessResult
            {
                ErrorMsg = Check(p1_MerId + r0_Cmd + r1_Code + r2_TrxId + r3_Amt + r4_Cur + r5_Pid + r6_Order + r7_Uid + r8_MP + r9_BType, hmac),
                R6_Order = r6_Order ?? ""
            };
        }

        public static SaleFailedResult VerifyFailedCallback(string p1_MerId, string r0_Cmd, string r1_Code, string r2_TrxId,
            string r3_Amt, string r6_Order, string rp_TrxDate, string rp_Msg, string hmac)
        {
            return new SaleFailedResult
            {
                ErrorMsg = Check(p1_MerId + r0_Cmd + r1_Code + r2_TrxId + r3_Amt + r6_Order + rp_TrxDate + rp_Msg, hmac),
                R6_Order = r6_Order ?? ""
            };
        }
    }
}
