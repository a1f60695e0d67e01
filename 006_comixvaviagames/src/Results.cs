/*
 * Holds what Gateway produced: the status byte read back from the game side and the form HTML or
 * request URL. Error turns Code into a message through a fixed table covering codes 0 to 21 and
 * 33. Any other value, such as 22 or 255, yields the fallback text asking the game side to change
 * its return value.
 */
using System.Collections.Generic;
namespace com.ixvavia.games
{
    /// <summary>
    /// 接口返回的结果
    /// </summary>
    public class Results
    {
        /// <summary>
        /// 返回的编码
        /// </summary>
        private byte _code = 0;
        /// <summary>
        /// 返回的编码
        /// </summary>
        public byte Code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// 返回的错误描述
        /// </summary>
        public string Error
        {
            get
            {
                // Code 0 is both the default and the value Game requests leave. It maps to an
                // empty string, so Error is empty when nothing was read back.
                if (_eror.ContainsKey(_code))
                {
                    return _eror[_code];
                }
                return "未指定的返回值,请游戏方修改接口返回值";
            }
        }
        /// <summary>
        /// POST时为表单HTML,GET时为请求地址
        /// </summary>
        private string _html;
        /// <summary>
        /// POST时为表单HTML,GET时为请求地址
        /// </summary>
        public string Html
        {
            get { return _html; }
            set { _html = value; }
        }
        /// <summary>
        /// 对应游戏方提供的返回编码错误
        /// </summary>
        private Dictionary<byte, string> _eror = new Dictionary<byte, string>()
        {
            {0, ""},
            {1, "禁止该IP请求"},
            {2, "账号在游戏中没有角色"},
            {3, "游戏不存在"},
            {4, "服务器不存在"},
            {5, "游戏禁止接入"},
            {6, "服务器禁止接入"},
            {7, "游戏禁止充值"},
            {8, "服务器禁止充值"},
            {9, "账号未登陆过游戏"},
            {10, "合作商编号错误"},
            {11, "加密密匙错误,请游戏方修改!"},
            {12, "游戏ID错误"},
            {13, "服务器ID错误"},
            {14, "请求链接已超时,平台方需重新发起请求"},
            {15, "游戏服已正式开启,不能发起测试请求"},
            {16, "充值金额超出处理范围,小于零或者大于游戏方可处理最大值"},
            {17, "订单号重复,相同订单已经进入游戏方数据库"},
            {18, "新手卡暂时未发放"},
            {19, "新手卡发放完毕"},
            {20, "玩家角色未达到领取要求"},
            {21, "游戏不提供新手卡领取功能"},
            {33, "其他错误,请直接联系游戏方"}
        };
    }
}
