// Stand-in for com.yeepay.cmbn.SZX of the Yeepay non-bank-card (SZX, 神州行 etc.) SDK: the
// callback check runs on our side as the SDK does (HMAC-MD5 via the vendored Digest.HmacSign over
// the returned fields in order, key from the setting yeepay_card_merhant_key); submitting a card
// to Yeepay reaches no server and fails as an unreachable gateway would. Compiled into 002.
using System.Net;
using com.ixvavia;
using com.yeepay.Utils;

namespace com.yeepay.cmbn
{
    public class SZXResult
    {
        public string R1_Code { get; internal set; }
    }

    public class SZXCallbackResult
    {
        public string ErrMsg { get; internal set; }
        public string R1_Code { get; internal set; }
        public string P2_Order { get; internal set; }
    }

    public class SZX
    {
        public static SZXResult AnnulCard(string p2_Order, string p3_Amt, string p4_verifyAmt, string p5_Pid, string p6_Pcat,
            string p7_Pdesc, string p8_Url, string pa_MP, string pa7_cardAmt, string pa8_cardNo, string pa9_cardPwd,
            string pd_FrpId, string pr_NeedResponse, string pz_userId, string pz1_userRegTime)
        {
            throw new WebException("Yeepay card gateway not reachable", WebExceptionStatus.ConnectFailure);
        }

        public static void logURL(string url)
        {
            com.ixvavia.business.Log.Info("Yeepay card callback: " + url);
        }

        public static SZXCallbackResult VerifyCallback(string r0_Cmd, string r1_Code, string p1_MerId, string p2_Order,
            string p3_Amt, string p4_FrpId, string p5_CardNo, string p6_confirmAmount, string p7_realAmount,
            string p8_cardStatus, string p9_MP, string pb_BalanceAmt, string pc_BalanceAct, string hmac)
        {
            string data = r0_Cmd + r1_Code + p1_MerId + p2_Order + p3_Amt + p4_FrpId + p5_CardNo + p6_confirmAmount
                + p7_realAmount + p8_cardStatus + p9_MP + pb_BalanceAmt + pc_BalanceAct;
            string expected = Digest.HmacSign(data, app.Setting("yeepay_card_merhant_key"));
            return new SZXCallbackResult
            {
                ErrMsg = expected == hmac ? "" : "交易签名无效",
                R1_Code = r1_Code,
                P2_Order = p2_Order
            };
        }
    }
}
