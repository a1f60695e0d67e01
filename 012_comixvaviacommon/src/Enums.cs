namespace com.ixvavia.common.Enums
{
    // The callers were written against more than one version of these enums, so some members
    // appear under two spellings; where two spellings name the same thing they share a value.

    /// <summary>
    /// 登录结果
    /// </summary>
    public enum UserLogin
    {
        Success, SUCCESS = Success,
        MemberEmpty, InvalidCredentials, InvalidNumberOfLogins, StopUsing, Examined, SpReg,
        Lock, No, Error, NotMail, Del, OverTime,
        LOCKED, ACTIVATION, ERROR_PAAS, NOT_USER, ERROR_CODE, ERROR_USER,
        AccountEmpty, AccountNotExist, UserFail, PasswordEmpty, PasswordError, UserErrorMax
    }

    /// <summary>
    /// 退出结果
    /// </summary>
    public enum UserLoginOut
    {
        Success, Failed
    }

    /// <summary>
    /// 支付网关 (names differing only in case are distinct gateways of different callers)
    /// </summary>
    public enum PayGateway
    {
        Alipay, alipay_Old, BUPT, Boofing, boofspot, Boss98, bestpay, Chinapay, cipayment, Dpglang,
        ePay, epay, epay_card, FuYou, G265, g265, Hf, Hui, huipay, huanxun, hummingbird, IPS, ips,
        KuaiQian, senpay, ShenPay, Ship, tmf, wan666, XiuXian, xiuxian1073, Yeepay, yeepay, yeepay_Re,
        YeeEpos, YeePost, YeYou35, yeyou35, YinFu, zhigame, Zhifu, ZhiHui, ZhongWei, Zu76
    }

    /// <summary>
    /// 订单类型 (stored as its number in xy_orderlog.PayType)
    /// </summary>
    public enum OrderType
    {
        OnLinePay, PxRecharge, StationPayGame, StationPayStation, 人民币充值, 充值, 添加在线订单, 人工补单
    }

    /// <summary>
    /// 回收站数据类型
    /// </summary>
    public enum Recycles
    {
        Games, Game = Games,
        Servers, Users, users = Users,
        Product, Products = Product,
        PCategory, pCategory = PCategory,
        POrder, PriceList, VitualSale,
        game = Servers, platform = Servers, VitualProductss = VitualSale
    }

    /// <summary>
    /// 回收站处理结果
    /// </summary>
    public enum RecyclesBack
    {
        Sole, Failed
    }

    /// <summary>
    /// 幻灯位置
    /// </summary>
    public enum SliderType
    {
        index, bbs, 积分商城幻灯
    }

    /// <summary>
    /// 游戏接口程序集的命令 (which member of the game interface code is run)
    /// </summary>
    public enum AssemblyCommand
    {
        OnPlay, GoPay, Create, GetCard
    }
}
