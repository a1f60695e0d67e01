/*
 * Holds a fixed table of recharge methods and the helpers that read it or translate codes for it.
 * GetPayType walks the shared pm list and returns the first PayInfo whose PayKey matches the given
 * key regardless of case, or a new placeholder entry when nothing matches. GetPayBit does not
 * touch the table: it multiplies a per-user level setting, a per-key setting, the game's BitMoney
 * and an optional multiplier into a six-decimal string, and takes a separate division path for the
 * key sys_station_btog. GetXiuXian and GetXiuXianBank are fixed switch tables. The first turns
 * incoming method aliases into the PayCode values carried by the xiuxian1073 entries, and the
 * second turns several spellings of a bank into one canonical bank string.
 */
using System.Collections.Generic;
using System;
using System.Data.SqlClient;
using com.ixvavia.database;
using com.ixvavia.business.View.Account;
using com.ixvavia.model;
using com.ixvavia.business.View.Games;
namespace com.ixvavia.business
{
    /// <summary>
    /// Ordinary, non-static class whose only field is the static pm table. GetPayType, GetXiuXian
    /// and GetXiuXianBank are called on the type, but GetPayBit is an instance method and needs new
    /// PayParam() first. An instance carries no state of its own. Each GetPayBit call builds its
    /// own Account, VIP and Game objects, so calls do not share lookups or cache results between
    /// them.
    /// </summary>
    public class PayParam
    {
        #region 充值方式配置
        /// <summary>
        /// Every recharge method that GetPayType can resolve, created once by this static field
        /// initializer before the class is first used and then shared by every caller in the
        /// process. Away groups entries into channels, and many entries share one Away value.
        /// PayCode repeats both inside a channel (for example, all zf18 and kukewan entries use -1)
        /// and across channels, so PayKey is the only field the lookup uses. Even PayKey is not
        /// unique: ufo_76, alipay and epayunicom each occur twice. GetPayType returns the earlier
        /// entry, so reordering entries changes which one is found.
        /// </summary>
        internal static List<PayInfo> pm = new List<PayInfo>() { 
        //平台币
        new PayInfo { Premiun_Key="sys_station_btog",PayName="平台币(平台币)",PayCode="stationpay",PayKey="stationpay",Away="stationpay" },
        //易宝
        new PayInfo { Premiun_Key="premiun_yeepost_pay",PayName="信用卡(易宝)",PayCode="-999",PayKey="yeepostpay",Away="yee_post" },
        //点卡
        new PayInfo { Premiun_Key="premiun_dianka_pay",PayName="点卡支付",PayCode="dianka_pay",PayKey="dianka_pay",Away="dianka_pay" },
        //UFO
        new PayInfo { Premiun_Key="premiun_ufo_alipay",PayName="支付宝(ufo)",PayCode="ufo_alipay",PayKey="ufo_alipay",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_weixin",PayName="微信(ufo)",PayCode="ufo_weixin",PayKey="ufo_weixin",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_bank",PayName="网银支付(ufo)",PayCode="ufo_bank",PayKey="ufo_bank",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_unionpay",PayName="银联(ufo)",PayCode="ufo_unionpay",PayKey="ufo_unionpay",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_75",PayName="移动充值卡(ufo)",PayCode="ufo_75",PayKey="ufo_75",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_76",PayName="联通全国卡(ufo)",PayCode="ufo_76",PayKey="ufo_76",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_76",PayName="电信全国卡(ufo)",PayCode="ufo_76",PayKey="ufo_76",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_03",PayName="盛大一卡通(ufo)",PayCode="ufo_03",PayKey="ufo_03",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_31",PayName="盛大互动娱乐卡(ufo)",PayCode="ufo_31",PayKey="ufo_31",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_42",PayName="盛付通娱乐一卡通(ufo)",PayCode="ufo_42",PayKey="ufo_42",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_60",PayName="骏网一卡通(ufo)",PayCode="ufo_60",PayKey="ufo_60",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_61",PayName="征途一卡通(ufo)",PayCode="ufo_61",PayKey="ufo_61",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_62",PayName="完美一卡通(ufo)",PayCode="ufo_62",PayKey="ufo_62",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_63",PayName="网易一卡通(ufo)",PayCode="ufo_63",PayKey="ufo_63",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_64",PayName="搜狐一卡通(ufo)",PayCode="ufo_64",PayKey="ufo_64",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_65",PayName="纵游一卡通(ufo)",PayCode="ufo_65",PayKey="ufo_65",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_66",PayName="腾讯Q币卡(ufo)",PayCode="ufo_66",PayKey="ufo_66",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_67",PayName="天宏一卡通(ufo)",PayCode="ufo_67",PayKey="ufo_67",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_68",PayName="久游一卡通(ufo)",PayCode="ufo_68",PayKey="ufo_68",Away="ufo" },
        new PayInfo { Premiun_Key="premiun_ufo_73",PayName="天下一卡通(ufo)",PayCode="ufo_73",PayKey="ufo_73",Away="ufo" },
        //神州付
        new PayInfo { Premiun_Key="premiun_szf_weixin",PayName="神州付[微信]",PayCode="1",PayKey="szfwxs",Away="shengzhoufuweixin" },
        //口袋付
        new PayInfo { Premiun_Key="premiun_koudai_bank",PayName="在线银行",PayCode="1",PayKey="koudai_bank",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_alipay",PayName="支付宝",PayCode="2",PayKey="koudai_alipay",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_caifutong",PayName="财付通",PayCode="3",PayKey="koudai_caifutong",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_weixin",PayName="微信支付",PayCode="21",PayKey="koudai_weixin",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_qq",PayName="腾讯QQ卡",PayCode="4",PayKey="koudai_qq",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_shengda",PayName="盛大一卡通",PayCode="5",PayKey="koudai_shengda",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_junwang",PayName="骏网一卡通",PayCode="6",PayKey="koudai_junwang",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_wanmei",PayName="完美一卡通",PayCode="7",PayKey="koudai_wanmei",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_souhu",PayName="搜狐一卡通",PayCode="8",PayKey="koudai_souhu",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_zhengtu",PayName="征途一卡通",PayCode="9",PayKey="koudai_zhengtu",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_jiuyou",PayName="久游一卡通",PayCode="10",PayKey="koudai_jiuyou",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_wangyi",PayName="网易一卡通",PayCode="11",PayKey="koudai_wangyi",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_guangyu",PayName="光宇一卡通",PayCode="12",PayKey="koudai_guangyu",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_dianxin",PayName="电信充值卡",PayCode="13",PayKey="koudai_dianxin",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_yidong",PayName="移动充值卡",PayCode="14",PayKey="koudai_yidong",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_liantong",PayName="联通充值卡",PayCode="15",PayKey="koudai_liantong",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_zongyou",PayName="纵游一卡通",PayCode="16",PayKey="koudai_zongyou",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_tianhong",PayName="天宏一卡通",PayCode="17",PayKey="koudai_tianhong",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_tianxia",PayName="天下一卡通",PayCode="18",PayKey="koudai_tianxia",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_shengshuyou",PayName="盛付通数娱卡",PayCode="19",PayKey="koudai_shengshuyou",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_zhongshihua",PayName="中石化加油卡",PayCode="20",PayKey="koudai_zhongshihua",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_sdifang",PayName="神州行地方卡",PayCode="22",PayKey="koudai_sdifang",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_jdeka",PayName="京东E卡",PayCode="23",PayKey="koudai_jdeka",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_tianxiaka",PayName="天下一卡通专项",PayCode="25",PayKey="koudai_tianxiaka",Away="koudai" },
        new PayInfo { Premiun_Key="premiun_koudai_yidongdaka",PayName="移动大面值",PayCode="26",PayKey="koudai_yidongdaka",Away="koudai" },

        //点心支付
        new PayInfo { Premiun_Key="none",PayName="信用卡支付",PayCode="21",PayKey="sy86_xykpay",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="天下一卡通",PayCode="17",PayKey="sy86_txk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="腾讯Q币卡",PayCode="13",PayKey="sy86_qqk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="骏网一卡通",PayCode="12",PayKey="sy86_jwk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="征途一卡通",PayCode="11",PayKey="sy86_ztk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="完美一卡通",PayCode="10",PayKey="sy86_wmk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="网易卡",PayCode="9",PayKey="sy86_wyk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="盛大卡",PayCode="8",PayKey="sy86_sdk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="电信卡",PayCode="6",PayKey="sy86_dxk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="神州行",PayCode="4",PayKey="sy86_szx",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="联通卡",PayCode="5",PayKey="sy86_ltk",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="财付通",PayCode="3",PayKey="sy86_caifutong",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="网上银行",PayCode="1",PayKey="sy86_bank",Away="sy86" },
        new PayInfo { Premiun_Key="none",PayName="支付宝",PayCode="2",PayKey="sy86_alipay",Away="sy86" },
        //zf18支付
        new PayInfo { Premiun_Key="premiun_zf_bank",PayName="网银(易发)",PayCode="-1",PayKey="zf_bank",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_zfb",PayName="支付宝(易发)",PayCode="-1",PayKey="zf_zfb",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_weixin",PayName="微信(易发)",PayCode="-1",PayKey="zf_weixin",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_thk",PayName="天宏一卡通(易发)",PayCode="-1",PayKey="zf_thk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_txk",PayName="天下一卡通(易发)",PayCode="-1",PayKey="zf_txk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_dxk",PayName="中国电信充值付费卡(易发)",PayCode="-1",PayKey="zf_dxk",Away="zf18" },
         new PayInfo { Premiun_Key="premiun_zf_qqk",PayName="QQ卡(易发)",PayCode="-1",PayKey="zf_qqk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_wmk",PayName="完美一卡通(易发)",PayCode="-1",PayKey="zf_wmk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_jyk",PayName="久游一卡通(易发)",PayCode="-1",PayKey="zf_jyk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_ztk",PayName="征途一卡通(易发)",PayCode="-1",PayKey="zf_ztk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_sdk",PayName="盛大一卡通(易发)",PayCode="-1",PayKey="zf_sdk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_wyk",PayName="网易一卡通(易发)",PayCode="-1",PayKey="zf_wyk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_shk",PayName="搜狐一卡通(易发)",PayCode="-1",PayKey="zf_shk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_jwk",PayName="骏网一卡通(易发)",PayCode="-1",PayKey="zf_jwk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_ltk",PayName="联通全国充值卡(易发)",PayCode="-1",PayKey="zf_ltk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_qgszxk",PayName="神州行全国卡(易发)",PayCode="-1",PayKey="zf_qgszxk",Away="zf18" },
        new PayInfo { Premiun_Key="premiun_zf_dfszxk",PayName="神州行(地方)充值卡(易发)",PayCode="-1",PayKey="zf_dfszxk",Away="zf18" },
        //酷可网
        new PayInfo { Premiun_Key="premiun_kukewan_epay",PayName="网银(kukewan)",PayCode="-1",PayKey="kukewan_epay",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_alipay",PayName="支付宝(kukewan)",PayCode="-1",PayKey="kukewan_alipay",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_szx",PayName="移动充值卡(kukewan)",PayCode="-1",PayKey="kukewan_szx",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_unicom",PayName="联通充值卡(kukewan)",PayCode="-1",PayKey="kukewan_unicom",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_telecom",PayName="电信充值卡(kukewan)",PayCode="-1",PayKey="kukewan_telecom",Away="kukewan" },        
        new PayInfo { Premiun_Key="premiun_kukewan_sfcard",PayName="盛付通数娱卡(kukewan)",PayCode="-1",PayKey="kukewan_sfcard",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_sdyule",PayName="盛大互动娱乐(kukewan)",PayCode="-1",PayKey="kukewan_sdyule",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_sdcard",PayName="盛大一卡通(kukewan)",PayCode="-1",PayKey="kukewan_sdcard",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_zhengtu",PayName="征途卡(kukewan)",PayCode="-1",PayKey="kukewan_zhengtu",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_junnet",PayName="骏网卡(kukewan)",PayCode="-1",PayKey="kukewan_junnet",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_wanmei",PayName="完美卡(kukewan)",PayCode="-1",PayKey="kukewan_wanmei",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_wangyi",PayName="网易卡(kukewan)",PayCode="-1",PayKey="kukewan_wangyi",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_sohu",PayName="搜狐卡(kukewan)",PayCode="-1",PayKey="kukewan_sohu",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_zongyou",PayName="纵游卡(kukewan)",PayCode="-1",PayKey="kukewan_zongyou",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_tengxun",PayName="腾讯卡(kukewan)",PayCode="-1",PayKey="kukewan_tengxun",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_tianhong",PayName="天宏卡(kukewan)",PayCode="-1",PayKey="kukewan_tianhong",Away="kukewan" },
         new PayInfo { Premiun_Key="premiun_kukewan_jiuyou",PayName="久游卡(kukewan)",PayCode="-1",PayKey="kukewan_jiuyou",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_kukewan_tianxia",PayName="天下卡(kukewan)",PayCode="-1",PayKey="kukewan_tianxia",Away="kukewan" },
        new PayInfo { Premiun_Key="premiun_ixvavia_alipay",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_bank",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_qqcard",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_unicom",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_telecon",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_szx",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_sndacard",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_zongyou",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_tianxia",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_tianhong",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_junnet",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_wanmei",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_netease",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_sohu",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        new PayInfo { Premiun_Key="premiun_ixvavia_jiuyou",PayCode="2",PayKey="",PayName="",Away="ixvavia" },
        //PayPal
        new PayInfo { Premiun_Key="premiun_paypalpay_pay",PayCode="-999",PayKey="paypalpay",PayName="PayPal",Away="PayPal" },
        //聚宝
        new PayInfo { Premiun_Key="premiun_jubao_all",PayName="聚宝支付",PayCode="-999",PayKey="jbALL",Away="JUBAO"},
        new PayInfo { Premiun_Key="premiun_jubao_wangyin",PayName="网银支付(聚宝)",PayCode="-999",PayKey="jbWANGYIN",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_jubao_card",PayName="点卡支付(聚宝)",PayCode="-999",PayKey="jbCARD",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_jubao_smspay",PayName="手机支付(聚宝)",PayCode="-999",PayKey="jbSMSPAY",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_szx",PayName="移动充值卡(聚宝)",PayCode="-999",PayKey="JUBAOszx",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_unicom",PayName="联通充值卡(聚宝)",PayCode="-999",PayKey="JUBAOunicom",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_telecom",PayName="电信充值卡(聚宝)",PayCode="-999",PayKey="JUBAOtelecom",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_junnet",PayName="骏网一卡通(聚宝)",PayCode="-999",PayKey="JUBAOjunnet",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_sndacard",PayName="盛大卡(聚宝)",PayCode="-999",PayKey="JUBAOsndacard",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_qqcard",PayName="Q币卡(聚宝)",PayCode="-999",PayKey="JUBAOqqcard",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_netease",PayName="网易一卡通(聚宝)",PayCode="-999",PayKey="JUBAOnetease",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_jiuyou",PayName="久游一卡通(聚宝)",PayCode="-999",PayKey="JUBAOjiuyou",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_tianhong",PayName="天宏一卡通(聚宝)",PayCode="-999",PayKey="JUBAOtianhong",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_tianxia",PayName="天下通一卡通(聚宝)",PayCode="-999",PayKey="JUBAOtianxia",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_zongyou",PayName="纵游一卡通(聚宝)",PayCode="-999",PayKey="JUBAOzongyou",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_sohu",PayName="搜狐卡(聚宝)",PayCode="-999",PayKey="JUBAOsohu",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_wanmei",PayName="完美卡(聚宝)",PayCode="-999",PayKey="JUBAOwanmei",Away="JUBAO" },
        new PayInfo { Premiun_Key="premiun_JUBAO_zhengtu",PayName="征途卡(聚宝)",PayCode="-999",PayKey="JUBAOzhengtu",Away="JUBAO" },
        //微信支付
        new PayInfo { Premiun_Key="premiun_weixin_pay",PayCode="-999",PayKey="weixinpay",PayName="微信支付",Away="weixinpay" },
        new PayInfo { Premiun_Key="premiun_WuYi_weixin_pay",PayCode="32",PayKey="WuYiweixinpay",PayName="51微信支付",Away="WuYiweixinpay" },
        new PayInfo { Premiun_Key="premiun_WuYi_qq_pay",PayCode="36",PayKey="WuYiqqpay",PayName="51手机QQ支付",Away="WuYiqqpay" },
        //快钱
        new PayInfo { Premiun_Key="premiun_qm_bank",PayName="快钱网银",PayCode="-1",PayKey="quickmoneybank",Away="quickmoney" },
        //快钱
        new PayInfo { Premiun_Key="premiun_qm_bank2",PayName="快钱网银(企)",PayCode="-1",PayKey="quickmoneybank2",Away="quickmoney" },
        new PayInfo { Premiun_Key="premiun_qm_bank232",PayName="快钱",PayCode="-1",PayKey="quickmoney",Away="quickmoney" },
        //易宝
        new PayInfo { Premiun_Key="premiun_yeepay_bank",PayCode="-1",PayKey="/pay",PayName="网上银行(易宝)",Away="yeepay"},
        new PayInfo { Premiun_Key="premiun_yeepay_bank",PayCode="-1",PayKey="yeebank",PayName="网上银行(易宝)" ,Away="yeepay"},
        new PayInfo { Premiun_Key="premiun_yeepay_UNICOM",PayCode="UNICOM",PayKey="yeeunicom",PayName="联通卡支付(易宝)" ,Away="yeepay"},
        new PayInfo { Premiun_Key="premiun_yeepay_TELECOM",PayCode="TELECOM",PayKey="yeetelecon",Away="yeepay",PayName="电信卡充值(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_SZX",PayCode="SZX",PayKey="yeeszx",Away="yeepay",PayName="神州行充值卡(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_QQCARD",PayCode="QQCARD",PayKey="yeeqqcard",Away="yeepay",PayName="Q币充值(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_SNDACARD",PayCode="SNDACARD",PayKey="yeesndacard",Away="yeepay",PayName="盛大一卡通充值(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_ZHENGTU",PayCode="ZHENGTU",PayKey="yeezhengtuka",Away="yeepay",PayName="征途卡(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_ZONGYOU",PayCode="ZONGYOU",PayKey="yeezongyou",Away="yeepay",PayName="纵游一卡通充值(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_TIANXIA",PayCode="TIANXIA",PayKey="yeetianxia",Away="yeepay",PayName="天下一卡通充值(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_TIANHONG",PayCode="TIANHONG",PayKey="yeetianhong",Away="yeepay",PayName="天宏一卡通(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_JUNNET",PayCode="JUNNET",PayKey="yeejunnet",Away="yeepay",PayName="骏网一卡通(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_WANMEI",PayCode="WANMEI",PayKey="yeewanmei",Away="yeepay",PayName="完美充值卡(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_NETEASE",PayCode="NETEASE",PayKey="yeenetease",Away="yeepay",PayName="网易充值卡(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_SOHU",PayCode="SOHU",PayKey="yeesohu",Away="yeepay",PayName="搜狐充值卡(易宝)" },
        new PayInfo { Premiun_Key="premiun_yeepay_JIUYOU",PayCode="JIUYOU",PayKey="yeejiuyou",Away="yeepay",PayName="久游充值卡(易宝)" },
        new PayInfo { Premiun_Key="-none-",PayCode="YPCARD",PayKey="ebao",Away="yeepay",PayName="易宝e卡通(易宝)" },
        //支付宝
        new PayInfo { Premiun_Key="premiun_alipay_pay",PayCode="alipay",PayKey="alipay",PayName="支付宝(支付宝)",Away="alipay" },
        new PayInfo { Premiun_Key="premiun_alipay_bank_pay",PayCode="-1",PayKey="alipaybank",PayName="支付宝网银(支付宝)",Away="alipaybank" },
        //财付通
        new PayInfo { Premiun_Key="premiun_tenpay_pay",PayCode="tenpay",PayKey="tenpay",PayName="财付通(财付通)",Away="tenpay" },
        //银联
        new PayInfo { Premiun_Key="premiun_chinapay_pay",PayName="银联支付",PayCode="-1",PayKey="chinapay",Away="chinapay" },
        //环迅
        new PayInfo { Premiun_Key="premiun_huanxun_bank",PayCode="-1",PayKey="hxbank",Away="huanxun",PayName="网上银行(环迅支付)" },
        new PayInfo { Premiun_Key="premiun_huanxun_credit",PayCode="-1",PayKey="hxcredit",Away="huanxun",PayName="信用卡支付(环迅支付)" },
        //盛付通
        new PayInfo { Premiun_Key="premiun_sen_PTALP",PayName="支付宝(盛付通)",PayCode="PTALP",PayKey="ptalp",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PTWP",PayName="扫码支付(盛付通)",PayCode="PT312",PayKey="ptwp",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT001",PayName="网上银行(盛付通)",PayCode="PT001",PayKey="pt001",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT002",PayName="余额支付(盛付通)",PayCode="PT002",PayKey="pt002",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT003",PayName="盛付通卡支付(盛付通)",PayCode="PT003",PayKey="pt003",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT004",PayName="一点充支付(盛付通)",PayCode="PT004",PayKey="pt004",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT005",PayName="手机充值卡支付(盛付通)",PayCode="PT005",PayKey="pt005",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT005",PayName="手机话费支付(盛付通)",PayCode="PT006",PayKey="pt006",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT007",PayName="固话支付(盛付通)",PayCode="PT007",PayKey="pt007",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT008",PayName="盛大卡支付(盛付通)",PayCode="PT008",PayKey="pt008",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT009",PayName="积分支付(盛付通)",PayCode="PT009",PayKey="pt009",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT010",PayName="银联快捷支付(盛付通)",PayCode="PT010",PayKey="pt010",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT011",PayName="线下支付(盛付通)",PayCode="PT011",PayKey="pt011",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT012",PayName="宽带支付(盛付通)",PayCode="PT012",PayKey="pt012",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT013",PayName="PPC预付卡支付(盛付通)",PayCode="PT013",PayKey="pt013",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT014",PayName="无磁无密支付(盛付通)",PayCode="PT014",PayKey="pt014",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT015",PayName="Pos线下银行卡(盛付通)",PayCode="PT015",PayKey="pt015",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT016",PayName="无卡支付(盛付通)",PayCode="PT016",PayKey="pt016",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT017",PayName="红包(盛付通)",PayCode="PT017",PayKey="pt017",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT018",PayName="盛大互动娱乐卡(盛付通)",PayCode="PT018",PayKey="pt018",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT019",PayName="银行卡委托代扣(盛付通)",PayCode="PT019",PayKey="pt019",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT020",PayName="盛付通娱乐一卡通(盛付通)",PayCode="PT020",PayKey="pt020",Away="senpay" },
        new PayInfo { Premiun_Key="premiun_sen_PT021",PayName="快捷支付(盛付通)",PayCode="PT021",PayKey="pt021",Away="senpay" },
        //易付通
        new PayInfo { Premiun_Key="premiun_epay_bank",PayName="网上银行(易付通)",PayCode="-1",PayKey="epaybank",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_junnet",PayName="骏网一卡通(易付通)",PayCode="JUNNET",PayKey="epayjunnet",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_SNDACARD",PayName="盛大卡(易付通)",PayCode="SNDACARD",PayKey="epaysndacard",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_SZX",PayName="神州行(易付通)",PayCode="SZX",PayKey="epayszx",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_ZHENGTU",PayName="征途卡(易付通)",PayCode="ZHENGTU",PayKey="epayzhengtu",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_qqcard",PayName="Q币卡(易付通)",PayCode="QQCARD",PayKey="epayqqcard",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_UNICOM",PayName="联通卡(易付通)",PayCode="UNICOM",PayKey="epayunicom",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_JIUYOU",PayName="久游卡(易付通)",PayCode="JIUYOU",PayKey="epayjiuyou",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_YPCARD",PayName="易付通e卡通(易付通)",PayCode="YPCARD",PayKey="epayypcard",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_NETEASE",PayName="网易卡(易付通)",PayCode="NETEASE",PayKey="epaynetease",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_WANMEI",PayName="完美卡(易付通)",PayCode="WANMEI",PayKey="epaywanmei",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_SOHU",PayName="搜狐卡(易付通)",PayCode="SOHU",PayKey="epaysohu",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_TELECOM",PayName="电信卡(易付通)",PayCode="TELECOM",PayKey="epaytelecom",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_ZONGYOU",PayName="纵游一卡通(易付通)",PayCode="ZONGYOU",PayKey="epayzongyou",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_TIANXIA",PayName="天下一卡通(易付通)",PayCode="TIANXIA",PayKey="epaytianxia",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_TIANHONG",PayName="天宏一卡通(易付通)",PayCode="TIANHONG",PayKey="epaytianhong",Away="epay" },
        new PayInfo { Premiun_Key="premiun_epay_EYUEYU",PayName="余额支付(易付通)",PayCode="EYUEYU",PayKey="epayeyueyu",Away="epay" },
        //竣付通
        new PayInfo { Premiun_Key="premiun_jufutong_pay_bank",PayName="网上银行(竣付通)",PayCode="-1",PayKey="junfutongbank",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_alipay",PayName="支付宝(竣付通)",PayCode="alipay",PayKey="junfutongalipay",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC001",PayName="骏网一卡通(竣付通)",PayCode="JYC001",PayKey="JYC001",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC002",PayName="盛大卡(竣付通)",PayCode="JYC002",PayKey="JYC002",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC003",PayName="神州行(竣付通)",PayCode="JYC003",PayKey="JYC003",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC004",PayName="征途卡(竣付通)",PayCode="JYC004",PayKey="JYC004",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC005",PayName="Q币卡(竣付通)",PayCode="JYC005",PayKey="JYC005",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC006",PayName="联通卡(竣付通)",PayCode="UNICOM",PayKey="epayunicom",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC007",PayName="久游卡(竣付通)",PayCode="JYC007",PayKey="JYC007",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC008",PayName="易付通e卡通(竣付通)",PayCode="JYC008",PayKey="JYC008",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC009",PayName="网易卡(竣付通)",PayCode="JYC009",PayKey="JYC009",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC010",PayName="完美卡(竣付通)",PayCode="JYC010",PayKey="JYC010",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC011",PayName="搜狐卡(竣付通)",PayCode="JYC011",PayKey="JYC011",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC012",PayName="电信卡(竣付通)",PayCode="JYC012",PayKey="JYC012",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC013",PayName="纵游一卡通(竣付通)",PayCode="JYC013",PayKey="JYC013",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC014",PayName="天下一卡通(竣付通)",PayCode="JYC014",PayKey="JYC014",Away="junfutong" },
        new PayInfo { Premiun_Key="premiun_jufutong_pay_JYC015",PayName="天宏一卡通(竣付通)",PayCode="JYC015",PayKey="JYC015",Away="junfutong" },
        //汇付宝
        new PayInfo { Premiun_Key="premiun_hfb_all",PayName="汇付宝支付(汇付宝全部方式)",PayCode="0",PayKey="hfball",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_hyye",PayName="会员余额(汇付宝)",PayCode="1",PayKey="hfbhyye",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_hyyegeren",PayName="个人会员余额(汇付宝)",PayCode="2",PayKey="hfbhyyegeren",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_hyyeshangjia",PayName="商家会员余额(汇付宝)",PayCode="3",PayKey="hfbhyyeshangjia",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_huiyuankalei",PayName="汇元卡类(汇付宝)",PayCode="7",PayKey="hfbhuiyuankalei",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_junkazhifu",PayName="骏卡支付(汇付宝)",PayCode="10",PayKey="hfbjunkazhifu",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_shoujika",PayName="手机卡支付(汇付宝)",PayCode="12",PayKey="hfbshoujika",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_shenzhouxing",PayName="神州行(汇付宝)",PayCode="13",PayKey="hfbshenzhouxing",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_liantongka",PayName="联通卡(汇付宝)",PayCode="14",PayKey="hfbliantongka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_dianxinka",PayName="电信卡(汇付宝)",PayCode="15",PayKey="hfbdianxinka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_wangshangyinhang",PayName="银行支付(汇付宝)",PayCode="20",PayKey="hfbwangshangyinhang",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_shengdaka",PayName="盛大卡支付(汇付宝)",PayCode="35",PayKey="hfbshengdaka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_disanfangka",PayName="第三方卡支付(汇付宝)",PayCode="40",PayKey="hfbdisanfangka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_wangyika",PayName="网易一卡通(汇付宝)",PayCode="42",PayKey="hfbwangyika",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_zhengtuka",PayName="征途一卡通(汇付宝)",PayCode="43",PayKey="hfbzhengtuka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_wangmeika",PayName="完美一卡通(汇付宝)",PayCode="44",PayKey="hfbwangmeika",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_jinshanka",PayName="金山一卡通(汇付宝)",PayCode="45",PayKey="hfbjinshanka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_souhuka",PayName="搜狐一卡通(汇付宝)",PayCode="46",PayKey="hfbsouhuka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_jiuyouka",PayName="久游一卡通(汇付宝)",PayCode="47",PayKey="hfbjiuyouka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_leduka",PayName="乐都一卡通(汇付宝)",PayCode="48",PayKey="hfbleduka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_shengkeka",PayName="盛科一卡通(汇付宝)",PayCode="49",PayKey="hfbshengkeka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_zhongguangka",PayName="中广一卡通(汇付宝)",PayCode="50",PayKey="hfbzhongguangka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_qinlinka",PayName="麒麟一卡通(汇付宝)",PayCode="51",PayKey="hfbqinlinka",Away="huipay" },
        new PayInfo { Premiun_Key="premiun_hfb_menggongchangka",PayName="梦工厂网络(汇付宝)",PayCode="52",PayKey="hfbmenggongchangka",Away="huipay" },
        //秀先科技
        new PayInfo { Premiun_Key="premiun_1073_alipay",PayName="支付宝(XG)",PayCode="1",PayKey="1073aipay",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_junet",PayName="骏网一卡通(XG)",PayCode="7",PayKey="1073junet",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_shengda",PayName="盛大卡(XG)",PayCode="9",PayKey="1073shengda",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_wanmei",PayName="完美卡(XG)",PayCode="12",PayKey="1073wanmei",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_netease",PayName="网易卡(XG)",PayCode="14",PayKey="1073wangyi",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_szx",PayName="神州行(XG)",PayCode="21",PayKey="1073szx",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_unicom",PayName="联通卡(XG)",PayCode="24",PayKey="1073liantong",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_dianxin",PayName="电信卡(XG)",PayCode="25",PayKey="1073dianxin",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_tianxia",PayName="天下一卡通(XG)",PayCode="11",PayKey="1073tianxia",Away="xiuxian1073" },
        new PayInfo { Premiun_Key="premiun_1073_bank",PayName="网银支付(XG)",PayCode="17",PayKey="1073bank",Away="xiuxian1073" },
        //智宫
        new PayInfo { Premiun_Key="premiun_zhigame_cft",PayName="财付通(ZY)",PayCode="cft",PayKey="zhigamecft",Away="zhigame" },
        new PayInfo { Premiun_Key="premiun_zhigame_jcyh",PayName="银行卡(ZY)",PayCode="jcyh",PayKey="zhigamejcyh",Away="zhigame" },
        new PayInfo { Premiun_Key="premiun_zhigame_yh",PayName="银行卡支付(ZY)",PayCode="yh",PayKey="zhigameyh",Away="zhigame" },
        new PayInfo { Premiun_Key="premiun_zhigame_zfb",PayName="支付宝(ZY)",PayCode="zfb",PayKey="zhigamezfb",Away="zhigame" },
        new PayInfo { Premiun_Key="premiun_zhigame_kqwy",PayName="快钱网银(ZY)",PayCode="kqwy",PayKey="zhigamekqwy",Away="zhigame" },
        new PayInfo { Premiun_Key="premiun_zhigame_jcsjcard",PayName="手机充值卡(ZY)",PayCode="jcsjcard",PayKey="zhigamejcsjcard",Away="zhigame" },
        new PayInfo { Premiun_Key="premiun_zhigame_kqcard",PayName="神州行(ZY)",PayCode="kqcard",PayKey="zhigamekqcard",Away="zhigame" },
        new PayInfo { Premiun_Key="premiun_zhigame_jcykt",PayName="骏网卡支付(ZY)",PayCode="jcykt",PayKey="zhigamejcykt",Away="zhigame" },
        new PayInfo { Premiun_Key="premiun_zhigame_hlzf",PayName="固话手机(ZY)",PayCode="hlzf",PayKey="zhigamehlzf",Away="zhigame" },
        //265G
        new PayInfo { Premiun_Key="premiun_g265_tianhong",PayName="天宏一卡通(G)",PayCode="TIANHONG",PayKey="g265tianhong",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_tianxia",PayName="天下一卡通(G)",PayCode="TIANXIA",PayKey="g265xianxia",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_zongyou",PayName="纵游一卡通(G)",PayCode="ZONGYOU",PayKey="g265zongyou",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_dianxin",PayName="电信卡(G)",PayCode="TELECOM",PayKey="g265dianxin",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_sohu",PayName="搜狐卡(G)",PayCode="SOHU",PayKey="g265sohu",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_wanmei",PayName="完美卡(G)",PayCode="WANMEI",PayKey="g265wanmei",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_wangyi",PayName="网易卡(G)",PayCode="NETEASE",PayKey="g265wangyi",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_yibaoe",PayName="易宝e卡(G)",PayCode="YPCARD",PayKey="g265yibaoe",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_jiuyou",PayName="久游卡(G)",PayCode="JIUYOU",PayKey="g265jiuyou",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_liantong",PayName="联通卡(G)",PayCode="UNICOM",PayKey="g265liantong",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_qqbika",PayName="Q币卡(G)",PayCode="QQCARD",PayKey="g265qqbika",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_zhengtu",PayName="征途卡(G)",PayCode="ZHENGTU",PayKey="g265zhengtu",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_shengzhouxing",PayName="神州行(G)",PayCode="SZX",PayKey="g265shengzhouxing",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_shengda",PayName="盛大卡(G)",PayCode="SNDACARD",PayKey="g265shengda",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_junwang",PayName="骏网卡(G)",PayCode="JUNNET",PayKey="g265junwang",Away="g265" },
  
        new PayInfo { Premiun_Key="premiun_g265_alipay",PayName="支付宝(G)",PayCode="1",PayKey="g265alipay",Away="g265" },
        new PayInfo { Premiun_Key="premiun_g265_bank",PayName="网上银行(G)",PayCode="-987",PayKey="g265bank",Away="g265" },
       
        new PayInfo { Premiun_Key="premiun_g265_weixin",PayName="微信支付",PayCode="10",PayKey="g265weixin",Away="g265" },
        
        //威逸
        new PayInfo{Premiun_Key="premiun_wan95_bank",PayName="网上银行(wan95)",PayCode="sdopay",PayKey="wan95bank",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_alipay",PayName="支付宝(wan95)",PayCode="alipay",PayKey="alipay",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_shenzhou1",PayName="移动充值卡(wan95)",PayCode="75",PayKey="shenzhou1",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_shenzhou2",PayName="联通充值卡(wan95)",PayCode="76",PayKey="shenzhou2",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_shenzhou3",PayName="电信充值卡(wan95)",PayCode="77",PayKey="shenzhou3",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_jcard",PayName="骏网一卡通(wan95)",PayCode="60",PayKey="jcard",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_shengpay",PayName="盛付通卡(wan95)",PayCode="42",PayKey="shengpay",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_qbi",PayName="腾讯Q币卡充值(wan95)",PayCode="66",PayKey="qbi",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_zhengtu",PayName="征途卡充值(wan95)",PayCode="61",PayKey="zhengtu",Away="wan95"},
        new PayInfo{Premiun_Key="premiun_wan95_shengda",PayName="盛大游戏卡充值(wan95)",PayCode="03",PayKey="shengda",Away="wan95"},     
        
        //3737k
        new PayInfo{Premiun_Key="premiun_3737k_bank",PayName="网上银行(3737k)",PayCode="3737kbank",PayKey="3737kbank",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_alipay",PayName="支付宝(3737k)",PayCode="alipay",PayKey="3737kalipay",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_weixin",PayName="微信(3737k)",PayCode="weixin",PayKey="3737kweixin",Away="3737k"},        
        new PayInfo{Premiun_Key="premiun_3737k_yidong",PayName="移动充值卡(3737k)",PayCode="75",PayKey="3737kyidong",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_dianxin",PayName="联通全国卡(3737k)",PayCode="76",PayKey="3737kliantong",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_shengday",PayName="电信全国卡(3737k)",PayCode="77",PayKey="3737kdianxin",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_shengday",PayName="盛大一卡通(3737k)",PayCode="03",PayKey="3737kshengday",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_shengdah",PayName="盛大互动娱乐卡(3737k)",PayCode="31",PayKey="3737kshengdah",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_shengfutong",PayName="盛付通娱乐一卡通(3737k)",PayCode="42",PayKey="3737kshengfutong",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_junwang",PayName="骏网一卡通(3737k)",PayCode="60",PayKey="3737kjunwang",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_zhengtu",PayName="征途一卡通(3737k)",PayCode="61",PayKey="3737kzhengtu",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_wanmei",PayName="完美一卡通(3737k)",PayCode="62",PayKey="3737kwanmei",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_wangyi",PayName="网易一卡通(3737k)",PayCode="63",PayKey="3737kwangyi",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_souhu",PayName="搜狐一卡通(3737k)",PayCode="64",PayKey="3737ksouhu",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_zongyou",PayName="纵游一卡通(3737k)",PayCode="65",PayKey="3737kzongyou",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_qb",PayName="腾讯Q币卡(3737k)",PayCode="66",PayKey="3737kqb",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_tianhong",PayName="天宏一卡通(3737k)",PayCode="67",PayKey="3737ktianhong",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_jiuyou",PayName="久游一卡通(3737k)",PayCode="68",PayKey="3737kjiuyou",Away="3737k"},
        new PayInfo{Premiun_Key="premiun_3737k_tianxia",PayName="天下一卡通(3737k)",PayCode="73",PayKey="3737ktianxia",Away="3737k"},
       
        //5911
        new PayInfo{Premiun_Key="premiun_5911_alipay",PayName="支付宝(5911)",PayCode="1",PayKey="5911alipay",Away="5911"},        
        new PayInfo{Premiun_Key="premiun_5911_senPay",PayName="盛付通网银(5911)",PayCode="22",PayKey="5911senPay",Away="5911"},
        new PayInfo{Premiun_Key="premiun_5911_YeePaybank",PayName="易宝网银(5911)",PayCode="2",PayKey="5911YeePaybank",Away="5911"},
       
        new PayInfo{Premiun_Key="premiun_5911_SZX-NET",PayName="移动卡（5911盛付通）移动",PayCode="19",PayKey="5911SZX-NET",Away="5911"},
        new PayInfo{Premiun_Key="premiun_5911_UNICOM-NET",PayName="联通卡（5911盛付通）",PayCode="20",PayKey="5911UNICOM-NET",Away="5911"},
        new PayInfo{Premiun_Key="premiun_5911_TELECOM-NET",PayName="电信卡（5911盛付通）",PayCode="21",PayKey="5911TELECOM-NET",Away="5911"},
        new PayInfo{Premiun_Key="premiun_5911_JUNNET-NET",PayName="骏网卡（5911盛付通）",PayCode="3",PayKey="5911JUNNET-NET",Away="5911"},
        new PayInfo{Premiun_Key="premiun_5911_SNDACARD-NET",PayName="盛大卡（5911盛付通）",PayCode="4",PayKey="5911SNDACARD-NET",Away="5911"},
       
        //新9166游戏平台
        new PayInfo{Premiun_Key="premiun_9166_alipay",PayName="支付宝(9166)",PayCode="alipay",PayKey="9166alipay",Away="9166"},
        new PayInfo{Premiun_Key="premiun_9166_yeepay",PayName="网上银行(易宝)",PayCode="yeepay",PayKey="9166yeepay",Away="9166"},
        new PayInfo{Premiun_Key="premiun_9166_JUNNET-NET",PayName="骏网一卡通",PayCode="JUNNET",PayKey="9166JUNNET",Away="9166"},
        new PayInfo{Premiun_Key="premiun_9166_szx",PayName="神州行支付",PayCode="szx",PayKey="9166szx",Away="9166"},
        new PayInfo{Premiun_Key="premiun_9166_unicom",PayName="联通卡支付",PayCode="unicom",PayKey="9166unicom",Away="9166"},
       
        new PayInfo{Premiun_Key="premiun_9166_sndacard",PayName="盛大卡支付",PayCode="sndacard",PayKey="9166sndacard",Away="9166"},
        new PayInfo{Premiun_Key="premiun_9166_telecom",PayName="电信卡支付",PayCode="sndacard",PayKey="9166telecom",Away="9166"},
        new PayInfo{Premiun_Key="premiun_9166_netease",PayName="网易卡支付",PayCode="netease",PayKey="9166netease",Away="9166"},
        //傲世游戏
        new PayInfo{Premiun_Key="premiun_aoshiGame_pay",PayName="傲世易宝充值",PayCode="yeepay",PayKey="aoshiGamePay",Away="aoshiGameYeePay"},
        new PayInfo{Premiun_Key="premiun_aoshiGame_alipay",PayName="傲世支付宝充值",PayCode="alipay",PayKey="aoshiGamealiPay",Away="aoshiGameAliPay"},
        //奕宇
        new PayInfo{Premiun_Key="premiun_yeyou35_yidongka",PayName="移动卡(Y)",PayCode="SZX-NET",PayKey="yeyou35yidongka",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_liantongka",PayName="联通卡(Y)",PayCode="UNICOM-NET",PayKey="yeyou35liantongka",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_dianxinka",PayName="电信卡(Y)",PayCode="TELECOM-NET",PayKey="yeyou35dianxinka",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_alibank",PayName="支付宝网银(Y)",PayCode="Alipay_Bank",PayKey="yeyou35alibank",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_alipay",PayName="支付宝(Y)",PayCode="Alipay",PayKey="yeyou35alipay",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_qqbi",PayName="Q币卡(Y)",PayCode="QQCARD-NET",PayKey="yeyou35qqbi",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_wanmei",PayName="完美卡(Y)",PayCode="WANMEI-NET",PayKey="yeyou35wanmei",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_zhengtu",PayName="征途卡(Y)",PayCode="ZHENGTU-NET",PayKey="yeyou35zhengtu",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_wangyi",PayName="网易卡(Y)",PayCode="NETEASE-NET",PayKey="yeyou35wangyi",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_souhu",PayName="搜狐卡(Y)",PayCode="SOHU-NET",PayKey="yeyou35souhu",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_jiuyou",PayName="久游卡(Y)",PayCode="JIUYOU-NET",PayKey="yeyou35jiuyou",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_tianxia",PayName="天下一卡通(Y)",PayCode="TIANXIA-NET",PayKey="yeyou35tianxia",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_yibaoe",PayName="易宝e卡通(Y)",PayCode="YPCARD-NET",PayKey="yeyou35yibaoe",Away="yeyou35"},
        new PayInfo{Premiun_Key="premiun_yeyou35_zongyou",PayName="纵游卡(Y)",PayCode="ZONGYOU-NET",PayKey="yeyou35zongyou",Away="yeyou35"},
        //宝付科技
        new PayInfo{Premiun_Key="premiun_boof_pay",PayName="网银支付(宝付)",PayCode="",PayKey="boopayall",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_shengzhouxing",PayName="神州行(宝付)",PayCode="101",PayKey="boopayszx",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_liantongka",PayName="联通卡(宝付)",PayCode="102",PayKey="boopayliantong",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_dianxinka",PayName="电信卡(宝付)",PayCode="103",PayKey="boopaydianxinka",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_shengdaka",PayName="盛大卡(宝付)",PayCode="111",PayKey="boopayshengdaka",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_wanmeika",PayName="完美卡(宝付)",PayCode="112",PayKey="boopaywanmeika",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_zhengtuka",PayName="征途卡(宝付)",PayCode="114",PayKey="boopayzhengtuka",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_junwangka",PayName="骏网一卡通(宝付)",PayCode="115",PayKey="boopayjunwang",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_wangyika",PayName="网易卡(宝付)",PayCode="116",PayKey="boopaywangyika",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_bank",PayName="网银支付(宝付)",PayCode="-1",PayKey="boopaybank",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_bank1",PayName="网银支付(借)(宝付)",PayCode="-1",PayKey="boopaybank1",Away="boopay"},
        new PayInfo{Premiun_Key="premiun_boof_bank2",PayName="网银支付(贷)(宝付)",PayCode="-1",PayKey="boopaybank2",Away="boopay"},
        //卓游
        new PayInfo{Premiun_Key="premiun_zu76_alipay",PayName="支付宝(ZU)",PayCode="Alipay",PayKey="zu76alipay",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_alipaybank",PayName="支付宝网银(ZU)",PayCode="Alipay_Bank",PayKey="zu76alipaybank",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_qqcard",PayName="Q币卡(ZU)",PayCode="QQCARD-NET",PayKey="zu76qqcard",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_wanmeika",PayName="完美卡(ZU)",PayCode="WANMEI-NET",PayKey="zu76wanmeika",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_zhengtu",PayName="征途卡(ZU)",PayCode="ZHENGTU-NET",PayKey="zu76zhengtu",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_wangyika",PayName="网易卡(ZU)",PayCode="NETEASE-NET",PayKey="zu76wangyika",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_shouhuka",PayName="搜狐卡(ZU)",PayCode="SOHU-NET",PayKey="zu76shouhuka",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_jiuyouka",PayName="久游卡(ZU)",PayCode="JIUYOU-NET",PayKey="zu76jiuyouka",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_tianxia",PayName="天下一卡通(ZU)",PayCode="TIANXIA-NET",PayKey="zu76tianxia",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_aliyeepay",PayName="易宝e卡通(ZU)",PayCode="YPCARD-NET",PayKey="zu76aliyeepay",Away="zu76"},
        new PayInfo{Premiun_Key="premiun_zu76_zongyouka",PayName="纵游卡(ZU)",PayCode="ZONGYOU-NET",PayKey="zu76zongyouka",Away="zu76"},
        //H4三国
        new PayInfo{Premiun_Key="none",PayName="41416(h4)",PayCode="pay",PayKey="ty41416",Away="p41416"},
        //优乐悠游
        new PayInfo{Premiun_Key="premiun_wan945_alipay",PayName="支付宝",PayCode="z",PayKey="wan945alipay",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_bank",PayName="易宝网银",PayCode="y2",PayKey="wan945bank",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_yidong",PayName="移动卡",PayCode="y4",PayKey="wan945yidong",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_liantong",PayName="联通卡",PayCode="y9",PayKey="wan945liantong",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_dianxin",PayName="电信卡",PayCode="y10",PayKey="wan945dianxin",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_juwang",PayName="骏网一卡通",PayCode="y3",PayKey="wan945junwang",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_shengda",PayName="盛大卡",PayCode="y5",PayKey="wan945shengda",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_zhengtu",PayName="征途卡",PayCode="y12",PayKey="wan945zhengtu",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_sohu",PayName="搜狐卡",PayCode="y14",PayKey="wan945sohu",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_wanmei",PayName="完美卡",PayCode="y6",PayKey="wan945wanmei",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_wangyi",PayName="网易卡",PayCode="y7",PayKey="wan945wangyi",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_tianxia",PayName="天下一卡通",PayCode="y8",PayKey="wan945tianxia",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_tianhong",PayName="天宏一卡通",PayCode="y15",PayKey="wan945tianhong",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_jiuyou",PayName="久游卡",PayCode="y13",PayKey="wan945jiuyou",Away="wan945"},
        new PayInfo{Premiun_Key="premiun_wan945_qqbika",PayName="Q币卡",PayCode="y11",PayKey="wan945qqbika",Away="wan945"},
        //32wan
        new PayInfo{Premiun_Key="premiun_wan32_bank",PayName="银行卡(32wan)",PayCode="9",PayKey="wan32bank",Away="wan32"},
        new PayInfo{Premiun_Key="premiun_wan32_alipay",PayName="支付宝(32wan)",PayCode="2",PayKey="wan32alipay",Away="wan32"},
        new PayInfo{Premiun_Key="premiun_wan32_caifutong",PayName="财付通(32wan)",PayCode="3",PayKey="wan32caifutong",Away="wan32"},
        new PayInfo{Premiun_Key="premiun_wan32_weixin",PayName="微信(32wan)",PayCode="15",PayKey="wan32weixin",Away="wan32"},
        new PayInfo{Premiun_Key="premiun_wan32_shenzhouxing",PayName="神州行(32wan)",PayCode="10",PayKey="wan32shenzhouxing",Away="wan32"},
        new PayInfo{Premiun_Key="premiun_wan32_liantong",PayName="联通卡(32wan)",PayCode="11",PayKey="wan32liantong",Away="wan32"},
        new PayInfo{Premiun_Key="premiun_wan32_dianxin",PayName="电信卡(32wan)",PayCode="12",PayKey="wan32dianxin",Away="wan32"},
        new PayInfo{Premiun_Key="premiun_wan32_junwang",PayName="骏网卡(32wan)",PayCode="13",PayKey="wan32junwang",Away="wan32"},
        //v1
        new PayInfo{Premiun_Key="premiun_v1_weixin",PayName="微信支付",PayCode="9",PayKey="v1weixin",Away="g.v1"},
        new PayInfo{Premiun_Key="premiun_v1_alipay",PayName="支付宝",PayCode="17",PayKey="v1alipay",Away="g.v1"},
        new PayInfo{Premiun_Key="premiun_v1_alipaybank",PayName="支付宝网银充值",PayCode="6",PayKey="v1alipaybank",Away="g.v1"},
        new PayInfo{Premiun_Key="premiun_v1_yeepay",PayName="易宝网银支付",PayCode="2",PayKey="v1yeepaybank",Away="g.v1"},
        new PayInfo{Premiun_Key="premiun_v1_shenzhouxing",PayName="神州行充值卡",PayCode="3",PayKey="v1shenzhouxing",Away="g.v1"},
        new PayInfo{Premiun_Key="premiun_v1_liantong",PayName="中国联通充值卡",PayCode="4",PayKey="v1liantong",Away="g.v1"},
        new PayInfo{Premiun_Key="premiun_v1_dianxin",PayName="中国电信充值卡",PayCode="5",PayKey="v1dianxin",Away="g.v1"},
        new PayInfo{Premiun_Key="premiun_v1_shenfutongbank",PayName="盛付通网银支付",PayCode="18",PayKey="v1shenfutongbank",Away="g.v1"},
       
        //酷1818
        new PayInfo{Premiun_Key="premiun_ku1818_alipay",PayName="支付宝",PayCode="1",PayKey="ku1818zfb",Away="ku1818"},
        new PayInfo{Premiun_Key="premiun_ku1818_bank",PayName="支付宝网银",PayCode="2",PayKey="ku1818zfbwy",Away="ku1818"},
        new PayInfo{Premiun_Key="premiun_ku1818_weixin",PayName="微信接口",PayCode="3",PayKey="ku1818wx",Away="ku1818"},
        //175pt
        new PayInfo{Premiun_Key="premiun_175pt_bank",PayName="网上银行",PayCode="heepay",PayKey="175ptwsyh",Away="175pt"},
        new PayInfo{Premiun_Key="premiun_175pt_weixin",PayName="微信接口",PayCode="wxpay",PayKey="175ptwx",Away="175pt"},
        new PayInfo{Premiun_Key="premiun_175pt_tentpay",PayName="网上银行",PayCode="tentpay",PayKey="175ptcf",Away="175pt"},
        //蓝宠bi
        new PayInfo{Premiun_Key="premiun_Lc_yeepay",PayName="网上银行支付(易宝)",PayCode="yeepay",PayKey="Lcyeepay",Away="lanchong"},
        new PayInfo{Premiun_Key="premiun_Lc_alipay",PayName="支付宝",PayCode="alipay",PayKey="Lcalipay",Away="lanchong"},
        new PayInfo{Premiun_Key="premiun_Lc_JUNNET",PayName="骏网一卡通",PayCode="JUNNET",PayKey="LcJUNNET",Away="lanchong"},
        new PayInfo{Premiun_Key="premiun_Lc_szx",PayName="神州行支付",PayCode="szx",PayKey="Lcszx",Away="lanchong"},
        new PayInfo{Premiun_Key="premiun_Lc_unicom",PayName="联通卡支付",PayCode="unicom",PayKey="Lcunicom",Away="lanchong"},
        new PayInfo{Premiun_Key="premiun_Lc_sndacard",PayName="盛大卡支付",PayCode="sndacard",PayKey="Lcsndacard",Away="lanchong"},
        new PayInfo{Premiun_Key="premiun_Lc_telecom",PayName="电信卡支付",PayCode="telecom",PayKey="Lctelecom",Away="lanchong"},
        new PayInfo{Premiun_Key="premiun_Lc_netease",PayName="网易卡支付",PayCode="netease",PayKey="Lcnetease",Away="lanchong"},
        //game06小蜜蜂
        new PayInfo{Premiun_Key="premiun_game06_alipay",PayName="支付宝",PayCode="alipay",PayKey="game06alipay",Away="game06(小蜜蜂)"},
        new PayInfo{Premiun_Key="premiun_game06_PayBank",PayName="网银",PayCode="99bill_rmb",PayKey="game06paybank",Away="game06(小蜜蜂)"},
        //广州游宝
        new PayInfo{Premiun_Key="premiun_gb_alipay",PayCode="ALIPAY_directPay",PayKey="tygbalipay",PayName="支付宝(S)",Away="gbspay"},
        new PayInfo{Premiun_Key="premiun_gb_bank",PayCode="-1",PayKey="tygbbank",PayName="网银支付(S)",Away="gbspay"},
        //聚好玩
        new PayInfo{Premiun_Key="premiun_jhw_budan",PayName="补单（聚好玩）",PayCode="",PayKey="jhwbudan",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_WANGYIN",PayName="网银（聚好玩）",PayCode="WANGYIN",PayKey="jhwWANGYIN",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_alipay",PayName="支付宝（聚好玩）",PayCode="alipay",PayKey="jhwalipay",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_SZX",PayName="中国移动（聚好玩）",PayCode="SZX",PayKey="jhwSZX",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_UNICOM",PayName="中国联通（聚好玩）",PayCode="UNICOM",PayKey="jhwUNICOM",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_TELECOM",PayName="中国电信（聚好玩）",PayCode="TELECOM",PayKey="jhwTELECOM",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_JUNNET",PayName="骏网一卡通（聚好玩）",PayCode="JUNNET",PayKey="jhwJUNNET",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_SNDACARD",PayName="盛大一卡通（聚好玩）",PayCode="SNDACARD",PayKey="jhwSNDACARD",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_ZHENGTU",PayName="征途一卡通（聚好玩）",PayCode="ZHENGTU",PayKey="jhwZHENGTU",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_QQCARD",PayName="Q币充值卡（聚好玩）",PayCode="QQCARD",PayKey="jhwQQCARD",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_JIUYOU",PayName="久游一卡通（聚好玩）",PayCode="JIUYOU",PayKey="jhwJIUYOU",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_NETEASE",PayName="网易一卡通（聚好玩）",PayCode="NETEASE",PayKey="jhwNETEASE",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_WANMEI",PayName="完美一卡通（聚好玩）",PayCode="WANMEI",PayKey="jhwWANMEI",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_SOHU",PayName="搜狐一卡通（聚好玩）",PayCode="SOHU",PayKey="jhwSOHU",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_ZONGYOU",PayName="纵游一卡通（聚好玩）",PayCode="ZONGYOU",PayKey="jhwZONGYOU",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_TIANXIA",PayName="天下一卡通（聚好玩）",PayCode="TIANXIA",PayKey="jhwTIANXIA",Away="聚好玩"},
        new PayInfo{Premiun_Key="premiun_jhw_TIANHONG",PayName="天宏一卡通（聚好玩）",PayCode="TIANHONG",PayKey="jhwTIANHONG",Away="聚好玩"},
        //游戏王国
        new PayInfo{Premiun_Key="premiun_yxwg_bank",PayName="D3易宝网银（游戏王国）",PayCode="",PayKey="yxwgbank",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_alipay",PayName="D3支付宝（游戏王国）",PayCode="ALIPAY",PayKey="yxwgalipay",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_SZX-NET",PayName="D3易宝移动（游戏王国）",PayCode="SZX-NET",PayKey="yxwgSZX-NET",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_UNICOM-NET",PayName="D3易宝联通（游戏王国）",PayCode="UNICOM-NET",PayKey="yxwgUNICOM-NET",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_TELECOM-NET",PayName="D3易宝电信（游戏王国）",PayCode="TELECOM-NET",PayKey="yxwgTELECOM-NET",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_TIANXIA",PayName="D3易宝天下（游戏王国）",PayCode="TIANXIA",PayKey="yxwgTIANXIA",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_ZONGYOU",PayName="D3易宝纵游（游戏王国）",PayCode="ZONGYOU",PayKey="yxwgZONGYOU",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_TIANHONG",PayName="D3易宝天宏（游戏王国）",PayCode="TIANHONG",PayKey="yxwgTIANHONG",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_JUNNET-NET",PayName="D3易宝骏网（游戏王国）",PayCode="JUNNET-NET",PayKey="yxwgJUNNET-NET",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_SNDACARD-NET",PayName="D3易宝盛大（游戏王国）",PayCode="SNDACARD-NET",PayKey="yxwgSNDACARD-NET",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_ZHENGTU-NET",PayName="D3易宝征途（游戏王国）",PayCode="ZHENGTU-NET",PayKey="yxwgZHENGTU-NET",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_WANMEI",PayName="D3易宝完美（游戏王国）",PayCode="WANMEI",PayKey="yxwgWANMEI",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_NETEASE",PayName="D3易宝网易（游戏王国）",PayCode="NETEASE",PayKey="yxwgNETEASE",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_SOHU",PayName="D3易宝搜狐（游戏王国）",PayCode="SOHU",PayKey="yxwgSOHU",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_JIUYOU",PayName="D3易宝久游（游戏王国）",PayCode="JIUYOU",PayKey="yxwgJIUYOU",Away="游戏王国"},
        new PayInfo{Premiun_Key="premiun_yxwg_QQCARD-NET",PayName="D3易宝Q币（游戏王国）",PayCode="QQCARD-NET",PayKey="yxwgQQCARD-NET",Away="游戏王国"},
        //1k2k混服
        new PayInfo{Premiun_Key="premiun_ykrk_yeepaybank",PayName="易宝网银（1k2k混服）",PayCode="",PayKey="ykrkyeepaybank",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_alipay",PayName="支付宝（1k2k混服）",PayCode="ALIPAY",PayKey="ykrkalipay",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_QQCARD-NET",PayName="易宝Q币（1k2k混服）",PayCode="QQCARD-NET",PayKey="ykrkQQCARD-NET",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_JIUYOU",PayName="易宝久游（1k2k混服）",PayCode="JIUYOU",PayKey="ykrkJIUYOU",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_SOHU",PayName="易宝搜狐（1k2k混服）",PayCode="SOHU",PayKey="ykrkSOHU",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_NETEASE",PayName="易宝网易（1k2k混服）",PayCode="NETEASE",PayKey="ykrkNETEASE",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_WANMEI",PayName="易宝完美（1k2k混服）",PayCode="WANMEI",PayKey="ykrkWANMEI",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_ZHENGTU-NET",PayName="易宝征途（1k2k混服）",PayCode="ZHENGTU-NET",PayKey="ykrkZHENGTU-NET",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_TIANHONG",PayName="易宝天宏（1k2k混服）",PayCode="TIANHONG",PayKey="ykrkTIANHONG",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_SNDACARD-NET",PayName="易宝盛大（1k2k混服）",PayCode="SNDACARD-NET",PayKey="ykrkSNDACARD-NET",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_JUNNET-NET",PayName="易宝骏网（1k2k混服）",PayCode="JUNNET-NET",PayKey="ykrkJUNNET-NET",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_ZONGYOU",PayName="易宝纵游（1k2k混服）",PayCode="ZONGYOU",PayKey="ykrkZONGYOU",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_TIANXIA",PayName="易宝天下（1k2k混服）",PayCode="TIANXIA",PayKey="ykrkTIANXIA",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_TELECOM-NET",PayName="易宝电信（1k2k混服）",PayCode="TELECOM-NET",PayKey="ykrkTELECOM-NET",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_UNICOM-NET",PayName="易宝联通（1k2k混服）",PayCode="UNICOM-NET",PayKey="ykrkUNICOM-NET",Away="1k2k混服"},
        new PayInfo{Premiun_Key="premiun_ykrk_SZX-NET",PayName="易宝移动（1k2k混服）",PayCode="SZX-NET",PayKey="ykrkSZX-NET",Away="1k2k混服"}
        };
        #endregion

        #region 充值方式配置Model
        /// <summary>
        /// Holder for the five strings that describe one recharge method, filled through object
        /// initializers in the table above. GetPayType hands out the table's own instances, not
        /// copies. A caller that assigns a property on a returned entry therefore changes it for
        /// every later lookup in the process. Only the not-found placeholder is built fresh on each
        /// call, so changes to it go nowhere.
        /// </summary>
        public class PayInfo
        {
            /// <summary>
            /// Backing store for PayKey. It stays null until assigned. GetPayType calls ToUpper on
            /// it for every entry it passes, so an entry added to pm without a PayKey would make
            /// lookups throw once the scan reaches it.
            /// </summary>
            string bf;
            /// <summary>
            /// Backing store for PayName, the display text. Some table entries set it to an empty
            /// string, and nothing in this class reads it.
            /// </summary>
            string bg;
            /// <summary>
            /// Backing store for PayCode. In the table it holds numeric strings, letter codes such
            /// as QQCARD or PT001, or values like -1 and -999 that one channel reuses for all of
            /// its entries.
            /// </summary>
            string bh;
            /// <summary>
            /// Backing store for Away, the channel value that groups entries. The not-found
            /// placeholder from GetPayType sets it to none, and no table entry uses that value.
            /// </summary>
            string bi;
            /// <summary>
            /// Backing store for Premiun_Key. GetPayBit takes a key parameter k that it reads as a
            /// setting name, and the stationpay entry's Premiun_Key is the same sys_station_btog
            /// string GetPayBit tests for.
            /// </summary>
            string bj;

            /// <summary>
            /// 充值方式Key
            /// </summary>		
            public string PayKey
            {
                get { return bf; }
                // No trimming or validation happens on assignment. Exactly what is stored here is
                // what GetPayType upper-cases and compares, so stray spaces would stop a match.
                set { bf = value; }
            }
            /// <summary>
            /// 充值方式名称
            /// </summary>		
            public string PayName
            {
                get { return bg; }
                set { bg = value; }
            }
            /// <summary>
            /// 充值方式code
            /// </summary>		
            public string PayCode
            {
                get { return bh; }
                set { bh = value; }
            }
            /// <summary>
            /// 充值方式渠道
            /// </summary>		
            public string Away
            {
                get { return bi; }
                set { bi = value; }
            }
            /// <summary>
            /// 充值方式价格
            /// </summary>		
            public string Premiun_Key
            {
                // Despite the summary above, every table entry stores a text identifier here
                // (premiun_ strings, sys_station_btog, none or -none-), never a number. Several
                // entries share one value: premiun_ufo_76, premiun_yeepay_bank, premiun_sen_PT005
                // and premiun_3737k_shengday.
                get { return bj; }
                set { bj = value; }
            }

        }
        #endregion

        /// <summary>
        /// 获取付款比例
        /// </summary>
        /// <param name="k">app[]</param>
        /// <param name="uid">用户名</param>
        /// <param name="gameid">gameid</param>
        /// <returns></returns>
        public string GetPayBit(string k, string uid, string gameid)
        {
            // Builds the result from up to four factors: a user-level percentage, a per-key
            // percentage, the game's BitMoney and a multiplier m. paybit starts at 100, which
            // becomes a factor of 1.00 after the decimal division below. It stays at 100 when the
            // account or its level record is not found. The sys_station_btog path returns before
            // paybit is used, so level settings never affect that result.
            var paybit = 100;
            xy_live item = new xy_live { Live = 0 };
            var acc = new com.ixvavia.business.View.Account.Account();
            // uid is passed straight through to Account.GetUserByAccount. What counts as a match,
            // and whether a null or empty uid is accepted, is decided there.
            xy_users user = acc.GetUserByAccount(uid);
            // A null user skips the level lookup entirely and leaves paybit at 100.
            if (user != null)
            {
                var vip = new VIP(); ;
                // item is reassigned here. Its Live = 0 initial value is replaced by whatever
                // GetUserLive returns, and that can be null, which the check below handles.
                item = vip.GetUserLive(user.ID);
                if (item != null)
                {
                    // The setting name is built from the level number, so each level needs its own
                    // entry. For example, Live 3 reads live_outoff_3 and Live 0 reads
                    // live_outoff_0.
                    var b = app.Setting("live_outoff_" + item.Live);
                    // A missing or empty level setting is replaced by the text 100 before
                    // conversion. An unconfigured level therefore behaves as if live_outoff_N were
                    // set to 100.
                    if (string.IsNullOrEmpty(b))
                    {
                        b = "100";
                    }
                    // The converted value, with 100 as the fallback argument, becomes the level
                    // percentage used as factor A below.
                    paybit = XY.ToInt(b, 100);
                }
            }
            string itembit = "";
            // For sys_station_btog the per-key percentage is fixed at 100 instead of read from
            // settings. Every other k is used directly as a setting name, so the caller must pass
            // a name that exists in the settings store.
            if ("sys_station_btog" == k)
            {
                itembit = "100";
            }
            else
            {
                itembit = app.Setting(k);
            }
            // g is the per-key percentage, converted with 100 as the fallback argument. It only
            // affects the result on the non-station path.
            var g = XY.ToInt(itembit, 100);
            // G starts at 1, so when no game is found the product below is multiplied by 1 and is
            // left unchanged. On the station path a missing game makes the result 1 divided by the
            // station setting.
            decimal G = 1;
            // gameid is converted and looked up by ID. When GetGameByID returns null, G keeps its
            // starting value of 1.
            var game = new Game().GetGameByID(XY.ToInt(gameid));
            if (game != null)
            {
                G = game.BitMoney;
            }
            // m defaults to 1 and is replaced only when gameid is exactly the text undefined. The
            // == comparison is ordinal and case-sensitive, so Undefined or a padded value keeps m
            // at 1.
            int m = 1;
            if ("undefined" == gameid)
            {
                // Reads the sys_station_mtob setting with 1 as the fallback argument. This
                // multiplier enters only the non-station product.
                m = XY.ToInt(app.Setting("sys_station_mtob"), 1);
            }
            // The (decimal) cast makes this decimal division. Without it, paybit / 100 would be
            // integer division, and a level percentage of 95 would become 0 instead of 0.95.
            decimal A = paybit / (decimal)100;
            // The same cast keeps the key percentage fractional. For example, a setting of 80
            // becomes 0.80.
            decimal B = g / (decimal)100;
            decimal C = G;
            // The station key returns here, without A, B or m. Its result is the game's BitMoney
            // divided by the sys_station_btog setting. For example, BitMoney 10 and a setting of 4
            // give 2.5.
            if ("sys_station_btog" == k)
            {
                // Format {0} prints the decimal with no fixed number of places, so 10 / 3 prints
                // all of the decimal's digits. If the converted setting is 0 (its fallback
                // argument is 0), decimal division throws DivideByZeroException and the exception
                // leaves this method.
                return string.Format("{0}", G / XY.ToInt(app.Setting("sys_station_btog"), 0));
            }
            else
            {
                // The product is printed with six fixed decimals. For example, level 95, key
                // setting 80, BitMoney 10 and m 1 give 0.95 × 0.80 × 10 × 1 = 7.6, returned as
                // 7.600000. string.Format uses the current culture here, so the decimal separator
                // follows that culture.
                return string.Format("{0:f6}", A * B * C * m);
            }
        }
        /// <summary>
        /// 根据充值key获取充值key对象
        /// </summary>
        /// <param name="_k"></param>
        /// <returns>充值方式配置Model</returns>
        public static PayInfo GetPayType(string _k)
        {
            // Linear scan of pm in table order, so lookup time grows with the table. The first
            // match wins. Later duplicates, such as the second ufo_76 entry or the wan95 entry
            // whose PayKey is alipay, can never be returned by this method.
            foreach (var item in pm)
            {
                // Both sides are upper-cased under the current culture, which makes matching
                // case-insensitive, so ALIPAY and alipay find the same entry. A null _k throws
                // NullReferenceException on the first comparison, because the table is never
                // empty.
                if (item.PayKey.ToUpper() == _k.ToUpper())
                {
                    // Returns the shared table instance itself. Any change the caller makes to it
                    // stays in pm for later calls.
                    return item;
                }
            }
            // A miss returns a new placeholder each time, with PayKey and Away set to none and
            // PayName set to 未知充值方式. No table entry uses none as its PayKey, so comparing the
            // result's PayKey to none reliably detects a miss.
            return new PayInfo() { PayKey = "none", PayName = "未知充值方式", PayCode = "", Away = "none", Premiun_Key = "" };
        }

        #region 支付方式匹配
        /// <summary>
        /// 秀先键值匹配
        /// </summary>
        /// <param name="_k"></param>
        /// <returns></returns>
        public static string GetXiuXian(string _k)
        {
            // Each result equals the PayCode of the xiuxian1073 table entry for the same method.
            // For example, junet gives 7, like 1073junet. The case labels are not the table's
            // PayKeys, so passing 1073junet itself matches nothing and falls to the default.
            // Matching is exact and case-sensitive.
            switch (_k)
            {
                case "junet":
                    return "7";
                // yeeseng gives 9, the same PayCode as the 1073shengda entry.
                case "yeeseng":
                    return "9";
                case "wanmei":
                    return "12";
                case "netease":
                    return "14";
                // alipay here gives 1, the PayCode of the 1073aipay entry, not anything stored on
                // the table's own alipay entry.
                case "alipay":
                    return "1";
                // bankbank gives 17, the same value the default returns. A bank request and an
                // unrecognised key therefore produce the same result, and callers cannot tell them
                // apart from the return value.
                case "bankbank":
                    return "17";
                // yeeszx, yeeunicom and yeetelecom below give 21, 24 and 25, matching the PayCodes
                // of 1073szx, 1073liantong and 1073dianxin.
                case "yeeszx":
                    return "21";
                case "yeeunicom":
                    return "24";
                case "tianxia":
                    return "11";
                case "yeetelecom":
                    return "25";
                // Any key not listed returns 17, including keys that differ only in case. A null
                // key also returns 17, because in a C# switch a null string matches no case label
                // and goes to default.
                default:
                    return "17";
            }
        }

        /// <summary>
        /// 获取秀先银行key
        /// </summary>
        /// <param name="_k"></param>
        /// <returns></returns>
        public static string GetXiuXianBank(string _k)
        {
            // Several spellings of one bank are folded onto one canonical string: a three-digit
            // number, one or more short codes, and the full code itself. Matching is exact and
            // case-sensitive, so lower-case input is not recognised. In every group except one,
            // the canonical result is itself a case label, so passing a result back in returns it
            // unchanged.
            switch (_k)
            {
                // 001, ICBC, ICBCB2C and ICBC-NET-B2C all give ICBC-NET-B2C.
                case "001":
                case "ICBC":
                case "ICBCB2C":
                case "ICBC-NET-B2C":
                    return "ICBC-NET-B2C";
                // CMB and CMBC, further down, are separate labels with different results. A switch
                // compares whole strings, so one code being a prefix of another has no effect.
                case "002":
                case "CMB":
                case "CMBCHINA-NET-B2C":
                    return "CMBCHINA-NET-B2C";
                case "005":
                case "ABC":
                case "ABC-NET-B2C":
                    return "ABC-NET-B2C";
                case "003":
                case "CCB":
                case "CCB-NET-B2C":
                    return "CCB-NET-B2C";
                // BCCB-NET-B2C has no number or short code as an alias. Only its own full spelling
                // reaches this result.
                case "BCCB-NET-B2C":
                    return "BCCB-NET-B2C";
                case "006":
                case "COMM":
                case "BOCO-NET-B2C":
                    return "BOCO-NET-B2C";
                case "011":
                case "CIB":
                case "CIB-NET-B2C":
                    return "CIB-NET-B2C";
                // NJCB has a short code but no three-digit number, so no numeric input yields
                // NJCB-NET-B2C.
                case "NJCB":
                case "NJCB-NET-B2C":
                    return "NJCB-NET-B2C";
                case "013":
                case "CMBC":
                case "CMBC-NET-B2C":
                    return "CMBC-NET-B2C";
                case "010":
                // The CEB group accepts two short spellings, CEB and CEBBANK, along with the
                // number 010 and the full code.
                case "CEB":
                case "CEBBANK":
                case "CEB-NET-B2C":
                    return "CEB-NET-B2C";
                case "004":
                case "BOC":
                case "BOCB2C":
                case "BOC-NET-B2C":
                    return "BOC-NET-B2C";
                // This group has three aliases and none of them is numeric. Its result,
                // PINGANBANK-NET, is the only one here without the -NET-B2C ending, so code that
                // builds or parses bank strings by that suffix must allow for it.
                case "SZPAB":
                case "SPABANK":
                case "PINGANBANK-NET":
                    return "PINGANBANK-NET";
                // NBCB and NBBANK both map to NBCB-NET-B2C. There is no numeric code for this
                // bank.
                case "NBCB":
                case "NBBANK":
                case "NBCB-NET-B2C":
                    return "NBCB-NET-B2C";
                // 009 and CITIC give ECITIC-NET-B2C, whose text does not start with either alias.
                case "009":
                case "CITIC":
                case "ECITIC-NET-B2C":
                    return "ECITIC-NET-B2C";
                // In this group the result GDB-NET-B2C is not itself a case label; the label
                // SDB-NET-B2C maps to it instead. Feeding GDB-NET-B2C back into this method
                // therefore returns the default 1, unlike every other group.
                case "008":
                case "GDB":
                case "SDB-NET-B2C":
                    return "GDB-NET-B2C";
                // 020, PSBC, PSBC-DEBIT and POST-NET-B2C all give POST-NET-B2C.
                case "020":
                case "PSBC":
                case "PSBC-DEBIT":
                case "POST-NET-B2C":
                    return "POST-NET-B2C";
                // Unlisted codes, lower-case spellings, numbers such as 007 and 012 that have no
                // case, and null all return 1. That value matches none of the bank strings above,
                // so callers can compare the result with 1 to detect an unrecognised bank.
                default:
                    return "1";
            }
        }
        #endregion
    }
}
