/*
 * Holds one article row as serializable pass-through properties with no rules of their own. It
 * contains an integer key, title, body, source, author, URL, keyword and description strings, a
 * time, a comment count, a category number and three flags.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 文章表
    /// </summary>
    [Serializable]
    public partial class xy_article : IModelContext
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return this._title; }
            set { this._title = value; }
        }
        /// <summary>
        /// 文章内容
        /// </summary>
        public string Html
        {
            // The body is stored exactly as assigned; nothing here alters or truncates it.
            get { return this._html; }
            set { this._html = value; }
        }
        /// <summary>
        /// 来源
        /// </summary>
        public string Source
        {
            get { return this._source; }
            set { this._source = value; }
        }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime AddTime
        {
            get { return this._addTime; }
            set { this._addTime = value; }
        }
        /// <summary>
        /// 作者
        /// </summary>
        public string Author
        {
            get { return this._author; }
            set { this._author = value; }
        }
        /// <summary>
        /// 评论数
        /// </summary>
        public int Comments
        {
            // A plain int that is not counted from any data here, so it holds whatever was last
            // assigned.
            get { return this._comments; }
            set { this._comments = value; }
        }
        /// <summary>
        /// 转向URL
        /// </summary>
        public string ToUrl
        {
            // An empty or null value is stored as given, and nothing here chooses between ToUrl
            // and the body.
            get { return this._toUrl; }
            set { this._toUrl = value; }
        }
        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDelete
        {
            // IsDelete and IsShow are separate bools. Setting IsDelete to true does not clear
            // IsShow, so a reader selecting visible articles must check both.
            get { return this._isDelete; }
            set { this._isDelete = value; }
        }
        /// <summary>
        /// 是否顯示
        /// </summary>
        public bool IsShow
        {
            get { return this._isShow; }
            set { this._isShow = value; }
        }
        /// <summary>
        /// 类别
        /// </summary>
        public int Category
        {
            // An int with no range check, so any category number is kept.
            get { return this._Category; }
            set { this._Category = value; }
        }
        /// <summary>
        /// 是否推荐
        /// </summary>
        public bool IsRecommend
        {
            get { return this._IsRecommend; }
            set { this._IsRecommend = value; }
        }
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keywords
        {
            // Keywords is one string, not a list, so any separator convention belongs to callers.
            get { return this._Keywords; }
            set { this._Keywords = value; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return this._Description; }
            set { this._Description = value; }
        }

    }
}
