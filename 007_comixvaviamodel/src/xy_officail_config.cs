/*
 * Holds one key/value setting for a third-party game service: an owner number, a key string and a
 * value string, each behind a plain read/write property. Nothing here prevents two entries with
 * the same OfficalId and RunKey, and this class neither groups nor looks them up.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_officail_config】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：游戏第三方授权配置<br/>
    ///		生成时间：2012-11-17 12:45:04<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_officail_config : IModelContext
    {
        #region	模型安全代码
        int _iD;
        int _officalId;
        /// <summary>
        /// RunKey and RunValue are both strings, so a numeric or boolean setting must be converted
        /// by the reader; null is accepted for either.
        /// </summary>
        string _runKey;
        string _runValue;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_officail_config()
        {
        }
        /// <summary>
        /// 自增编号
        /// </summary>
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// 第三方游戏服务编号
        /// </summary>
        public int OfficalId
        {
            get { return _officalId; }
            set { _officalId = value; }
        }

        /// <summary>
        /// 配置标识 例如：GameType
        /// </summary>
        public string RunKey
        {
            get { return _runKey; }
            set { _runKey = value; }
        }

        /// <summary>
        /// 配置值
        /// </summary>
        public string RunValue
        {
            get { return _runValue; }
            set { _runValue = value; }
        }
        #endregion
    }
}
