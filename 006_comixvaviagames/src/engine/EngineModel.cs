using System;
using System.Collections.Generic;
namespace com.ixvavia.games.engine
{
    /// <summary>
    /// 游戏接口引擎
    /// </summary>
    [Serializable]
    public class EngineModel
    {
        /// <summary>
        /// 备用配置字段1
        /// </summary>
        public string Additional { get; set; }

        /// <summary>
        /// 备用配置字段2
        /// </summary>
        public string Additional2 { get; set; }

        /// <summary>
        /// 作者
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// 完整源码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// 用于提供接口服务的授权域名
        /// </summary>
        public List<string> Domain { get; set; }

        /// <summary>
        /// 加密的密钥
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 接口的名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 接口的版本号
        /// </summary>
        public string Ver { get; set; }

        /// <summary>
        /// 作者联系方式
        /// </summary>
        public string X2 { get; set; }
    }
}
