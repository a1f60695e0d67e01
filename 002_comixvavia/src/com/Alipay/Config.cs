/*
 * Holds the Alipay partner id, seller email, merchant key, character set and signature type as
 * static values shared across the process. The static constructor loads the first three from
 * application settings with alipay_bank_ names before first use, and fixes the charset to utf-8
 * and the signing method to MD5. Those last two are read-only. The other three have setters, so a
 * value assigned through them is seen by every later reader.
 */
namespace Com.Alipay
{
    /// <summary>
    /// 类名：Config
    /// 功能：基础配置类
    /// 详细：设置帐户有关信息及返回路径
    /// </summary>
    public class Config
    {
        #region 字段
        private static string partner = "";
        private static string seller_email = "";
        private static string key = "";
        private static string input_charset = "";
        private static string sign_type = "";
        #endregion

        /// <summary>
        /// 构造函数
        /// 从配置文件中初始化变量
        /// </summary>
        static Config()
        {
            // A static constructor runs once per app domain, so a changed setting is not seen
            // until the domain restarts unless code assigns the property.
            partner = com.ixvavia.app.Setting("alipay_bank_partner");
            seller_email = com.ixvavia.app.Setting("alipay_bank_seller_email");
            key = com.ixvavia.app.Setting("alipay_bank_key");

            // 字符编码格式 目前支持 gbk 或 utf-8
            input_charset = "utf-8";

            // 签名方式 不需修改
            sign_type = "MD5";
        }

        #region 属性
        /// <summary>
        /// 获取或设置合作者身份ID
        /// </summary>
        public static string Partner
        {
            get { return partner; }
            set { partner = value; }
        }

        /// <summary>
        /// 获取或设置签约支付宝账号或卖家支付宝帐户
        /// </summary>
        public static string Seller_email
        {
            get { return seller_email; }
            set { seller_email = value; }
        }

        /// <summary>
        /// 获取或设置商户的密钥
        /// </summary>
        public static string Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// 获取字符编码格式
        /// </summary>
        public static string Input_charset
        {
            get { return input_charset; }
        }

        /// <summary>
        /// 获取签名方式
        /// </summary>
        public static string Sign_type
        {
            get { return sign_type; }
        }
        #endregion
    }
}
