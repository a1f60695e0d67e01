/*
 * Keeps one voting participant: the user ID, account and display name, a vote total, an image path
 * and a language string. Each property passes straight through to its private field, and the class
 * is marked Serializable so the binary serializer can copy those fields.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【vote_user】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理CP投票活动用户信息<br/>
    ///		生成时间：2012-11-17 12:45:04<br/>
    /// </remarks>
    [System.Serializable]
    public class vote_user : IModelContext
    {
        #region	模型安全代码
        int _ID;
        /// <summary>
        /// UId holds the user's numeric ID, separate from the row's own ID above it; the two start
        /// at 0 and are set independently.
        /// </summary>
        int _UId;
        string _Account;
        string _Name;
        /// <summary>
        /// Votes is a plain int with no increment method, so adding a vote means reading, adding
        /// and writing back in calling code; it starts at 0.
        /// </summary>
        int _Votes;
        string _img;
        string _langue;
        /// <summary>
        /// 构造函数
        /// </summary>
        public vote_user()
        {
        }
        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 用户UID
        /// </summary>
        public int UId
        {
            get { return _UId; }
            set { _UId = value; }
        }

        /// <summary>
        /// 个人中心Account
        /// </summary>
        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        /// <summary>
        /// 个人中心Name
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 投票数
        /// </summary>
        public int Votes
        {
            get { return _Votes; }
            set { _Votes = value; }
        }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string img
        {
            get { return _img; }
            set { _img = value; }
        }

        /// <summary>
        /// 所属语言
        /// </summary>
        public string langue
        {
            get { return _langue; }
            set { _langue = value; }
        }
        #endregion
    }
}
