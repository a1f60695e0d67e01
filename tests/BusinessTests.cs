using Xunit;

namespace BackEnd.Tests
{
    // Rules in 002 that need no server: the signatures the payment notifications are checked with.
    public class BusinessTests
    {
        // Yeepay's hmac (Digest.HmacSign, 002 com/yeepay), used by the Yeepay, EPOS and card callbacks and
        // requests: HMAC-MD5, lower-case hex (RFC 2104 test vector), and another key gives another hmac.
        [Fact]
        public void yeepay_hmac_is_hmac_md5_of_the_merchant_key()
        {
            Assert.Equal("750c783e6ab0b503eaa86e310a5db738", com.yeepay.Utils.Digest.HmacSign("what do ya want for nothing?", "Jefe"));
            Assert.NotEqual("750c783e6ab0b503eaa86e310a5db738", com.yeepay.Utils.Digest.HmacSign("what do ya want for nothing?", "jefe"));
        }

        // Alipay notifications (002 com/Alipay): the MD5 sign of the parameter string plus key is accepted,
        // a changed amount or a wrong key is refused.
        [Fact]
        public void alipay_notify_sign_refuses_a_changed_parameter()
        {
            const string pre = "out_trade_no=A100&total_fee=10.00&trade_status=TRADE_SUCCESS";
            string sign = Com.Alipay.AlipayMD5.Sign(pre, "k1", "utf-8");
            Assert.True(Com.Alipay.AlipayMD5.Verify(pre, sign, "k1", "utf-8"));
            Assert.False(Com.Alipay.AlipayMD5.Verify(pre.Replace("10.00", "1000.00"), sign, "k1", "utf-8"));
            Assert.False(Com.Alipay.AlipayMD5.Verify(pre, sign, "k2", "utf-8"));
        }
    }
}
