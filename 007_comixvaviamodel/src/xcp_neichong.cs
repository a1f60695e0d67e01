/*
 * Carries one coin-transfer entry: a user number, an account string, an amount, an arrival flag, a
 * spare string and a GUID string. Unlike the other models in this namespace it is not marked
 * Serializable, and it declares each private field right before its property instead of in one
 * block.
 */
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xcp_neichong】的类
    /// </summary>
    /// <remarks>
    ///     生成时间：2012-12-08 01:44:26<br/>
    /// </remarks>
    public class xcp_neichong: IModelContext
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public xcp_neichong()
        {
        }

        #region 模型安全代码

        private int _ID;

        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private int _CpUid;

        /// <summary>
        /// 用户编号
        /// </summary>
        public int CpUid
        {
            get { return _CpUid; }
            set { _CpUid = value; }
        }

        /// <summary>
        /// The field _sers backs the public property users, so code that reflects over field names
        /// sees _sers while property-based mappers see users.
        /// </summary>
        private string _sers;

        /// <summary>
        /// 稿费提取账号
        /// </summary>
        public string users
        {
            get { return _sers; }
            set { _sers = value; }
        }

        private decimal _money;

        /// <summary>
        /// 转金币数量
        /// </summary>
        public decimal money
        {
            get { return _money; }
            set { _money = value; }
        }

        /// <summary>
        /// endoff starts false; nothing here sets it when money changes.
        /// </summary>
        private bool _endoff;

        /// <summary>
        /// 金币是否已经到帐
        /// </summary>
        public bool endoff
        {
            get { return _endoff; }
            set { _endoff = value; }
        }

        private string _Etype;

        /// <summary>
        /// 备用字段
        /// </summary>
        public string Etype
        {
            get { return _Etype; }
            set { _Etype = value; }
        }

        /// <summary>
        /// Guidc is held as a string, so no format is enforced, and it is null until assigned.
        /// </summary>
        private string _Guidc;

        /// <summary>
        /// guid
        /// </summary>
        public string Guidc
        {
            get { return _Guidc; }
            set { _Guidc = value; }
        }

        #endregion
    }
}
