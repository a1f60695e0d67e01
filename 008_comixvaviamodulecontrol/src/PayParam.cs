/*
 * Maps short payment-method keys to descriptive records and to the code strings a payment request
 * needs. A single static table of PayInfo entries, grouped by their Away value, is built once when
 * the class is first used and is searched by GetPayType in declaration order, matching keys
 * regardless of letter case. GetXiuXian and GetXiuXianBank do not read the table; they are fixed
 * switch statements that turn a method key or a bank alias into a code string and fall back to a
 * default when nothing matches. None of the methods needs another to be called first, so they can
 * be used in any order.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

namespace com.ixvavia.modulecontrol
{
    /// <summary>
    /// Has only static members, so callers reach it through the class name. With no access modifier
    /// it is internal and visible only inside this assembly.
    /// </summary>
    class PayParam
    {

        /// <summary>
        /// Ordered lookup table, built once by the static initializer and shared by every caller in
        /// the app domain. PayKey is the value GetPayType matches, and Away is shared by all
        /// entries in one block, for example every entry after the 盛付通 heading carries "senpay".
        /// PayCode and Premiun_Key are not unique: "-1" appears in several groups and
        /// premiun_yeepay_bank sits on two entries, so only PayKey tells entries apart. Because the
        /// lookup stops at the first hit, an entry whose PayKey differed from an earlier one only
        /// by letter case would never be returned.
        /// </summary>
        static List<PayInfo> pm = new List<PayInfo>()
        {
            #region 平台币
            new PayInfo { PayCode = "stationpay", PayKey = "stationpay", PayName = "平台币(平台币)",Away="stationpay",Premiun_Key="sys_station_btog"},
            #endregion
            #region 易宝
            new PayInfo { Away = "yee_post", PayCode = "-999", PayKey = "yeepostpay", PayName = "信用卡(易宝)", Premiun_Key = "premiun_yeepost_pay" },
            new PayInfo { Away = "paypalpay", PayCode = "-999", PayKey = "paypalpay", PayName = "PayPal", Premiun_Key = "premiun_paypalpay_pay" },
            new PayInfo { Premiun_Key = "premiun_yeepay_bank", PayCode = "-1",PayKey="/pay",PayName="网上银行(易宝)",Away="yeepay"},
            new PayInfo { Premiun_Key = "premiun_yeepay_bank", PayCode = "-1",PayKey="yeebank",PayName="网上银行(易宝)",Away="yeepay"},
            new PayInfo { Premiun_Key = "premiun_yeepay_UNICOM", PayCode = "UNION", PayKey = "yeeunicom", PayName = "联通卡支付(易宝)", Away = "yeepay" },
            new PayInfo { Premiun_Key = "premiun_yeepay_TELECOM", PayCode = "TELECOM", PayKey = "yeetelecon", Away = "yeepay", PayName = "电信卡充值(易宝)" },
            new PayInfo { Premiun_Key = "premiun_yeepay_SZX", PayCode = "SZX", PayKey = "yeeszx", Away = "yeepay", PayName = "神州行充值卡(易宝)" },
            new PayInfo { Premiun_Key = "premiun_yeepay_QQCARD", PayCode = "QQCARD", PayKey = "yeeqqcard", Away = "yeepay", PayName = "Q币充值(易宝)" },
            new PayInfo { Premiun_Key = "premiun_yeepay_SNDACARD", PayCode = "SNDACARD", PayKey = "yeesndacard", Away = "yeepay", PayName = "盛大一卡通充值(易宝)" },
            new PayInfo { Premiun_Key = "premiun_yeepay_ZONGYOU", PayCode = "SENGDA", PayKey = "yeezongyou", Away = "yeepay", PayName = "纵游一卡通充值(易宝)" },
            new PayInfo { Premiun_Key = "premiun_yeepay_TIANXIA", PayCode = "TIANXIA", PayKey = "yeetianxia", Away = "yeepay", PayName = "天下一卡通充值(易宝)" },
            new PayInfo { Premiun_Key = "premiun_yeepay_TIANHONG", PayCode = "SENGDA", PayKey = "yeetianhong", Away = "yeepay", PayName = "天宏一卡通(易宝)" },
            new PayInfo { Premiun_Key = "premiun_yeepay_JUNNET", PayCode = "JUNNET",PayKey="yeejunnet",Away="yeepay",PayName="骏网一卡通(易宝)"},
            new PayInfo { Premiun_Key = "premiun_yeepay_WANMEI", PayCode = "WANMEI",PayKey="yeewanmei",Away="yeepay",PayName="完美充值卡(易宝)"},
            new PayInfo { Premiun_Key = "premiun_yeepay_NETEASE", PayCode = "NETEASE",PayKey="yeenetease",Away="yeepay",PayName="网易充值卡(易宝)"},
            new PayInfo { Premiun_Key = "premiun_yeepay_SOHU", PayCode = "SENGDA",PayKey="yeesohu",Away="yeepay",PayName="搜狐充值卡(易宝)"},
            new PayInfo { Premiun_Key = "premiun_yeepay_JIUYOU", PayCode = "SENGDA",PayKey="yeejiuyou",Away="yeepay",PayName="久游充值卡(易宝)"},
            new PayInfo { Premiun_Key = "-none-", PayCode = "YPCARD", PayKey = "ebao", Away = "yeepay", PayName = "易宝e卡通(易宝)" },
            #endregion


            #region 支付宝
            new PayInfo { Premiun_Key = "premiun_alipay_pay", PayCode = "alipay", PayKey = "alipay", PayName = "支付宝(支付宝)" ,Away="alipay"},
            #endregion

            #region 环迅支付
            new PayInfo { Premiun_Key = "premiun_huanxun_bank", PayCode = "-1", PayKey = "hxbank", Away = "huanxun", PayName = "网上银行(环迅支付)" },
            new PayInfo { Premiun_Key = "premiun_huanxun_credit", PayCode = "-1", PayKey = "hxcredit", Away = "huanxun", PayName = "信用卡支付(环迅支付)" },
            #endregion


            // 盛付通
            new PayInfo{Premiun_Key="premiun_sen_PT001",PayName="网上银行(盛付通)",PayCode="PT001",PayKey="pt001",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT002",PayName="余额支付(盛付通)",PayCode="PT002",PayKey="pt002",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT003",PayName="盛付通卡支付(盛付通)",PayCode="PT003",PayKey="pt003",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT004",PayName="一点充支付(盛付通)",PayCode="PT004",PayKey="pt004",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT005",PayName="手机充值卡支付(盛付通)",PayCode="PT005",PayKey="pt005",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT005",PayName="手机话费支付(盛付通)",PayCode="PT006",PayKey="pt006",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT007",PayName="固话支付(盛付通)",PayCode="PT007",PayKey="pt007",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT008",PayName="盛大卡支付(盛付通)",PayCode="PT008",PayKey="pt008",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT009",PayName="积分支付(盛付通)",PayCode="PT009",PayKey="pt009",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT010",PayName="银联快捷支付(盛付通)",PayCode="PT010",PayKey="pt010",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT011",PayName="线下支付(盛付通)",PayCode="PT011",PayKey="pt011",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT012",PayName="宽带支付(盛付通)",PayCode="PT012",PayKey="pt012",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT013",PayName="PPC预付卡支付(盛付通)",PayCode="PT013",PayKey="pt013",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT014",PayName="无磁无密支付(盛付通)",PayCode="PT014",PayKey="pt014",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT015",PayName="Pos线下银行卡(盛付通)",PayCode="PT015",PayKey="pt015",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT016",PayName="无卡支付(盛付通)",PayCode="PT016",PayKey="pt016",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT017",PayName="红包(盛付通)",PayCode="PT017",PayKey="pt017",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT018",PayName="盛大互动娱乐卡(盛付通)",PayCode="PT018",PayKey="pt018",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT019",PayName="银行卡委托代扣(盛付通)",PayCode="PT019",PayKey="pt019",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT020",PayName="盛付通娱乐一卡通(盛付通)",PayCode="PT020",PayKey="pt020",Away="senpay"},
            new PayInfo{Premiun_Key="premiun_sen_PT021",PayName="快捷支付(盛付通)",PayCode="PT021",PayKey="pt021",Away="senpay"},

            /************ 易付通明细 *************/
            new PayInfo {Premiun_Key="premiun_epay_bank", PayName="网上银行(易付通)",PayCode="-1",PayKey="epaybank",Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_junnet", PayName="骏网一卡通(易付通)",PayCode="JUNNET",PayKey="epayjunnet",Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_SNDACARD", PayName="盛大卡(易付通)",PayCode="SNDACARD",PayKey="epaysndacard",Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_SZX", PayName="神州行(易付通)",PayCode="SZX",PayKey="epayszx",Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_ZHENGTU", PayName="征途卡(易付通)",PayCode="ZHENGTU",PayKey="epayzhengtu",Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_qqcard", PayName="Q币卡(易付通)",PayCode="QQCARD",PayKey="epayqqcard",Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_UNICOM", PayName="联通卡(易付通)",PayCode="UNICOM",PayKey="epayunicom",Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_JIUYOU", PayName="久游卡(易付通)",PayCode="JIUYOU",PayKey="epayjiuyou",Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_YPCARD", PayName="易付通e卡通(易付通)",PayCode="YPCARD",PayKey="epayypcard" ,Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_NETEASE", PayName="网易卡(易付通)",PayCode="NETEASE",PayKey="epaynetease" ,Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_WANMEI", PayName="完美卡(易付通)",PayCode="WANMEI",PayKey="epaywanmei" ,Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_SOHU", PayName="搜狐卡(易付通)",PayCode="SOHU",PayKey="epaysohu" ,Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_TELECOM", PayName="电信卡(易付通)",PayCode="TELECOM",PayKey="epaytelecom" ,Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_ZONGYOU", PayName="纵游一卡通(易付通)",PayCode="ZONGYOU",PayKey="epayzongyou" ,Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_TIANXIA", PayName="天下一卡通(易付通)",PayCode="TIANXIA",PayKey="epaytianxia" ,Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_TIANHONG", PayName="天宏一卡通(易付通)",PayCode="TIANHONG",PayKey="epaytianhong" ,Away="epay"},
            new PayInfo {Premiun_Key="premiun_epay_EYUEYU", PayName="余额支付(易付通)",PayCode="EYUEYU",PayKey="epayeyueyu" ,Away="epay"},
            
            
            /**********汇付宝明细 ***********/
            new PayInfo {Premiun_Key="premiun_hfb_all", PayName="汇付宝支付(汇付宝全部方式)",PayCode="0",PayKey="hfball",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_hyye", PayName="会员余额(汇付宝)",PayCode="1",PayKey="hfbhyye",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_hyyegeren", PayName="个人会员余额(汇付宝)",PayCode="2",PayKey="hfbhyyegeren",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_hyyeshangjia", PayName="商家会员余额(汇付宝)",PayCode="3",PayKey="hfbhyyeshangjia",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_huiyuankalei", PayName="汇元卡类(汇付宝)",PayCode="7",PayKey="hfbhuiyuankalei",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_junkazhifu", PayName="骏卡支付(汇付宝)",PayCode="10",PayKey="hfbjunkazhifu",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_shoujika", PayName="手机卡支付(汇付宝)",PayCode="12",PayKey="hfbshoujika",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_shenzhouxing", PayName="神州行(汇付宝)",PayCode="13",PayKey="hfbshenzhouxing",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_liantongka", PayName="联通卡(汇付宝)",PayCode="14",PayKey="hfbliantongka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_dianxinka", PayName="电信卡(汇付宝)",PayCode="15",PayKey="hfbdianxinka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_wangshangyinhang", PayName="银行支付(汇付宝)",PayCode="-1",PayKey="hfbwangshangyinhang",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_shengdaka", PayName="盛大卡支付(汇付宝)",PayCode="35",PayKey="hfbshengdaka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_disanfangka", PayName="第三方卡支付(汇付宝)",PayCode="40",PayKey="hfbdisanfangka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_wangyika", PayName="网易一卡通(汇付宝)",PayCode="42",PayKey="hfbwangyika",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_zhengtuka", PayName="征途一卡通(汇付宝)",PayCode="43",PayKey="hfbzhengtuka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_wangmeika", PayName="完美一卡通(汇付宝)",PayCode="44",PayKey="hfbwangmeika",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_jinshanka", PayName="金山一卡通(汇付宝)",PayCode="45",PayKey="hfbjinshanka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_souhuka", PayName="搜狐一卡通(汇付宝)",PayCode="46",PayKey="hfbsouhuka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_jiuyouka", PayName="久游一卡通(汇付宝)",PayCode="47",PayKey="hfbjiuyouka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_leduka", PayName="乐都一卡通(汇付宝)",PayCode="48",PayKey="hfbleduka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_shengkeka", PayName="盛科一卡通(汇付宝)",PayCode="49",PayKey="hfbshengkeka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_zhongguangka", PayName="中广一卡通(汇付宝)",PayCode="50",PayKey="hfbzhongguangka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_qinlinka", PayName="麒麟一卡通(汇付宝)",PayCode="51",PayKey="hfbqinlinka",Away="huipay"},
            new PayInfo {Premiun_Key="premiun_hfb_menggongchangka", PayName="梦工厂网络(汇付宝)",PayCode="52",PayKey="hfbmenggongchangka",Away="huipay"},
            
            /***********  1073明细 ***************/
            new PayInfo{Premiun_Key="premiun_1073_alipay",PayName="支宝付(XG)",PayCode="1",PayKey="1073aipay",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_junet",PayName="骏网一卡通(XG)",PayCode="7",PayKey="1073junet",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_shengda",PayName="盛大卡(XG)",PayCode="9",PayKey="1073shengda",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_wanmei",PayName="完美卡(XG)",PayCode="12",PayKey="1073wanmei",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_netease",PayName="网易卡(XG)",PayCode="14",PayKey="1073wangyi",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_szx",PayName="神州行(XG)",PayCode="21",PayKey="1073szx",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_unicom",PayName="联通卡(XG)",PayCode="24",PayKey="1073liantong",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_dianxin",PayName="电信卡(XG)",PayCode="25",PayKey="1073dianxin",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_tianxia",PayName="天下一卡通(XG)",PayCode="11",PayKey="1073tianxia",Away="xiuxian1073"},
            new PayInfo{Premiun_Key="premiun_1073_bank",PayName="网银支付(XG)",PayCode="17",PayKey="1073bank",Away="xiuxian1073"},
            
            /**********  ZY明细   ************/   
            new PayInfo{Premiun_Key="premiun_zhigame_cft",PayName="财付通(ZY)",PayCode="cft",PayKey="zhigamecft",Away="zhigame"},
            new PayInfo{Premiun_Key="premiun_zhigame_jcyh",PayName="银行卡(ZY)",PayCode="jcyh",PayKey="zhigamejcyh",Away="zhigame"},
            new PayInfo{Premiun_Key="premiun_zhigame_yh",PayName="银行卡支付(ZY)",PayCode="yh",PayKey="zhigameyh",Away="zhigame"},
            new PayInfo{Premiun_Key="premiun_zhigame_zfb",PayName="支付宝(ZY)",PayCode="zfb",PayKey="zhigamezfb",Away="zhigame"},
            new PayInfo{Premiun_Key="premiun_zhigame_kqwy",PayName="快钱网银(ZY)",PayCode="kqwy",PayKey="zhigamekqwy",Away="zhigame"},
            new PayInfo{Premiun_Key="premiun_zhigame_jcsjcard",PayName="手机充值卡(ZY)",PayCode="jcsjcard",PayKey="zhigamejcsjcard",Away="zhigame"},
            new PayInfo{Premiun_Key="premiun_zhigame_kqcard",PayName="神州行(ZY)",PayCode="kqcard",PayKey="zhigamekqcard",Away="zhigame"},
            new PayInfo{Premiun_Key="premiun_zhigame_jcykt",PayName="骏网卡支付(ZY)",PayCode="jcykt",PayKey="zhigamejcykt",Away="zhigame"},
            new PayInfo{Premiun_Key="premiun_zhigame_hlzf",PayName="固话手机(ZY)",PayCode="hlzf",PayKey="zhigamehlzf",Away="zhigame"},
            
            
            /*********** G明细 ************/
            new PayInfo{Premiun_Key="premiun_g265_tianhong",PayName="天宏一卡通(G)",PayCode="TIANHONG",PayKey="g265tianhong",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_tianxia",PayName="天下一卡通(G)",PayCode="TIANXIA",PayKey="g265xianxia",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_zongyou",PayName="纵游一卡通(G)",PayCode="ZONGYOU",PayKey="g265zongyou",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_dianxin",PayName="电信卡(G)",PayCode="TELECOM",PayKey="g265dianxin",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_sohu",PayName="搜狐卡(G)",PayCode="SOHU",PayKey="g265sohu",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_wanmei",PayName="完美卡(G)",PayCode="WANMEI",PayKey="g265wanmei",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_wangyi",PayName="网易卡(G)",PayCode="NETEASE",PayKey="g265wangyi",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_yibaoe",PayName="易宝e卡(G)",PayCode="YPCARD",PayKey="g265yibaoe",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_jiuyou",PayName="久游卡(G)",PayCode="JIUYOU",PayKey="g265jiuyou",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_liantong",PayName="联通卡(G)",PayCode="UNICON",PayKey="g265liantong",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_qqbika",PayName="Q币卡(G)",PayCode="QQCARD",PayKey="g265qqbika",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_zhengtu",PayName="征途卡(G)",PayCode="ZHENGTU",PayKey="g265zhengtu",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_shengzhouxing",PayName="神州行(G)",PayCode="SZX",PayKey="g265shengzhouxing",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_shengda",PayName="盛大卡(G)",PayCode="SNDACARD",PayKey="g265shengda",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_junwang",PayName="骏网卡(G)",PayCode="JUNNET",PayKey="g265junwang",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_alipay",PayName="支付宝(G)",PayCode="1",PayKey="g265alipay",Away="g265"},
            new PayInfo{Premiun_Key="premiun_g265_bank",PayName="网上银行(G)",PayCode="-987",PayKey="g265bank",Away="g265"},
            
            /********* Yeyou35 明细 *********/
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
            
            /********* 宝付明细 *******/
            new PayInfo{Premiun_Key="premiun_boof_pay",PayName="宝付支付(宝付全部方式)",PayCode="",PayKey="boopayall",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_shengzhouxing",PayName="神州行(宝付)",PayCode="101",PayKey="boopayszx",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_liantongka",PayName="联通卡(宝付)",PayCode="1022",PayKey="boopayliantong",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_dianxinka",PayName="电信卡(宝付)",PayCode="1033",PayKey="boopaydianxinka",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_shengdaka",PayName="盛大卡(宝付)",PayCode="111",PayKey="boopayshengdaka",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_wanmeika",PayName="完美卡(宝付)",PayCode="112",PayKey="boopaywanmeika",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_zhengtuka",PayName="征途卡(宝付)",PayCode="114",PayKey="boopayzhengtuka",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_junwangka",PayName="骏网一卡通(宝付)",PayCode="115",PayKey="boopayjunwang",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_wangyika",PayName="网易卡(宝付)",PayCode="116",PayKey="boopaywangyika",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_bank",PayName="网银支付(宝付)",PayCode="-1",PayKey="boopaybank",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_bank1",PayName="网银支付(借)(宝付)",PayCode="-1",PayKey="boopaybank1",Away="boopay"},
            new PayInfo{Premiun_Key="premiun_boof_bank2",PayName="网银支付(贷)(宝付)",PayCode="-1",PayKey="boopaybank2",Away="boopay"},
            
        };

        /// <summary>
        /// Plain mutable record for one payment method. Every backing field starts null until its
        /// property is assigned, which matters for the fallback record GetPayType builds on a miss.
        /// </summary>
        internal class PayInfo
        {
            /// <summary>
            /// One backing field per property below, in the same order; none has an initializer.
            /// </summary>
            string key, name, code, away, premiun_key;
            internal string PayKey { get { return key; } set { key = value; } }
            internal string PayName { get { return name; } set { name = value; } }
            internal string PayCode { get { return code; } set { code = value; } }
            /// <summary>
            /// Holds the group name shared by every entry of one block in pm, such as "yeepay" or
            /// "epay".
            /// </summary>
            internal string Away { get { return away; } set { away = value; } }
            internal string Premiun_Key { get { return premiun_key; } set { premiun_key = value; } }
        }

        /// <summary>
        /// Resolves a key to its table entry by a linear scan that ignores letter case, and the
        /// first match wins. A hit returns the instance stored in pm, not a copy, so assigning its
        /// properties changes what every later lookup sees. A miss returns a freshly built record
        /// instead. Example: "YeeSZX" upper-cases to "YEESZX", which equals the upper-cased PayKey
        /// "yeeszx", so the entry with PayCode "SZX" and Away "yeepay" comes back.
        /// </summary>
        internal static PayInfo GetPayType(string _k)
        {
            // Walks pm in declaration order. When no PayKey matches, every entry is visited before
            // control falls through to the fallback.
            foreach (var e in pm)
            {
                // Both sides are upper-cased, so letter case is ignored. A null _k throws
                // NullReferenceException here on the first entry, because pm starts non-empty and
                // nothing in this class removes entries. ToUpper uses the current culture, applied
                // the same way to both sides.
                if (e.PayKey.ToUpper() == _k.ToUpper())
                {
                    // Returns at the first hit, so a later entry with an equal key is never
                    // reached.
                    return e;
                }
            }

            // Fallback for unknown keys: PayKey and Away are "none" and PayCode is empty, which
            // callers can test for. Premiun_Key is never assigned, so it is null here, unlike
            // every table entry. A new object is built on each miss, so changes to one fallback do
            // not carry over to the next.
            return new PayInfo { PayKey = "none", PayName = "未知充值方式", PayCode = "", Away = "none" };
        }

        /// <summary>
        /// Translates a method key into a code string through a fixed switch and never reads pm.
        /// The codes it returns are the same set used as PayCode by the table entries whose Away is
        /// "xiuxian1073", although the keys accepted here are not those entries' PayKeys. Any key
        /// without a matching label falls to the default.
        /// </summary>
        internal static string GetXiuXian(string _k)
        {
            // A C# switch on a string compares ordinally and is case-sensitive, so "yeeszx" gives
            // "21" while "YEESZX" falls to the default "17". A null _k matches no case label and
            // also reaches the default.
            switch (_k)
            {
                case "junet": // 骏网
                    return "7";
                // "yeeseng" is not a PayKey anywhere in pm, so a key taken from a GetPayType
                // result cannot produce "9" through this label.
                case "yeeseng": // 盛大
                    return "9";
                case "wanmei": // 完美
                    return "12";
                case "netease": // 网易
                    return "14";
                case "alipay": // 支付宝
                    return "1";
                // "bankbank" and the default both give "17", so the result alone cannot show
                // whether the key was recognised.
                case "bankbank": // 网行
                    return "17";
                // "yeeszx" and "yeeunicom" are spelled exactly like PayKeys of entries whose Away
                // is "yeepay", so those two PayKeys can be passed here unchanged and still match.
                case "yeeszx": // 神州行
                    return "21";
                case "yeeunicom": // 联通
                    return "24";
                case "tianxia": // 天下
                    return "11";
                case "yeetelecom": // 电信
                    return "25";
                default: // 默认为网行
                    return "17";
            }
        }

        /// <summary>
        /// Normalises a bank identifier into one canonical code string. Each bank accepts a group
        /// of aliases, such as a three-digit number, a short abbreviation, or the canonical code
        /// itself, and every alias in a group returns the same string. Example: "004", "BOC",
        /// "BOCB2C" and "BOC-NET-B2C" all return "BOC-NET-B2C". Anything without a label returns
        /// "1", including null and lower-case spellings such as "boc".
        /// </summary>
        internal static string GetXiuXianBank(string _k)
        {
            // Stacked case labels share one return, so adding an alias means adding one more label
            // above that bank's return. Labels must stay unique across the whole switch, or the
            // compiler rejects it.
            switch (_k)
            {
                // The three-digit aliases have gaps: "007" and "012" are not labels and return "1"
                // like any unknown input. Several banks have no numeric alias at all, so the
                // labels cannot be replaced by a numeric range check.
                case "001":
                case "ICBC":
                case "ICBCB2C":
                case "ICBC-NET-B2C":
                    return "ICBC-NET-B2C"; //"工商银行";
                case "002":
                case "CMB":
                case "CMBCHINA-NET-B2C":
                    return "CMBCHINA-NET-B2C"; //"招商银行";
                case "005":
                case "ABC":
                case "ABC-NET-B2C":
                    return "ABC-NET-B2C"; //"农业银行";
                case "003":
                case "CCB":
                case "CCB-NET-B2C":
                    return "CCB-NET-B2C"; //"建设银行";
                // This bank is reached only by its canonical code; no numeric or short alias leads
                // here.
                case "BCCB-NET-B2C":
                    return "BCCB-NET-B2C"; //"北京银行";
                case "006":
                case "COMM":
                case "BOCO-NET-B2C":
                    return "BOCO-NET-B2C"; //"交通银行";
                case "011":
                case "CIB":
                case "CIB-NET-B2C":
                    return "CIB-NET-B2C"; //"兴业银行";
                case "NJCB":
                case "NJCB-NET-B2C":
                    return "NJCB-NET-B2C"; //"南京银行";
                case "013":
                case "CMBC":
                case "CMBC-NET-B2C":
                    return "CMBC-NET-B2C"; //"中国民生银行";
                case "010":
                case "CEB":
                case "CEBBANK":
                case "CEB-NET-B2C":
                    return "CEB-NET-B2C"; //"中国光大银行";
                case "004":
                case "BOC":
                case "BOCB2C":
                case "BOC-NET-B2C":
                    return "BOC-NET-B2C"; //"中国银行";
                // None of the three aliases here is numeric. The returned string lacks the -B2C
                // suffix that the other bank codes carry, so callers cannot rely on that suffix to
                // recognise a bank result.
                case "SZPAB":
                case "SPABANK":
                case "PINGANBANK-NET":
                    return "PINGANBANK-NET"; //"平安银行";
                case "NBCB":
                case "NBBANK":
                case "NBCB-NET-B2C":
                    return "NBCB-NET-B2C"; //"宁波银行";
                case "009":
                case "CITIC":
                case "ECITIC-NET-B2C":
                    return "ECITIC-NET-B2C"; //"中信银行";
                case "008":
                case "GDB":
                case "SDB-NET-B2C":
                    return "GDB-NET-B2C"; //"深圳发展银行";
                case "020":
                case "PSBC":
                case "PSBC-DEBIT":
                case "POST-NET-B2C":
                    return "POST-NET-B2C"; //"中国邮政";
                // The fallback "1" has none of the shape of the bank codes above, and it equals
                // the value GetXiuXian returns for the key "alipay".
                default:
                    return "1"; //"支付宝";
            }
        }
    }
}
