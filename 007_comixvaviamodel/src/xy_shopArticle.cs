using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_ShopArticle 杂志文章
	/// </summary>
	[Serializable]
	public partial class xy_ShopArticle : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// Accessors forward to fields in another part of this partial class.
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}
		/// <summary>
		/// 正文
		/// </summary>
		public string Html
		{
			get { return _html; }
			set { _html = value; }
		}
		/// <summary>
		/// 新闻来源
		/// </summary>
		public string Source
		{
			get { return _source; }
			set { _source = value; }
		}
		/// <summary>
		/// 添加时间
		/// </summary>
		public DateTime AddTime
		{
			get { return _addTime; }
			set { _addTime = value; }
		}
		/// <summary>
		/// 作者
		/// </summary>
		public string Author
		{
			get { return _author; }
			set { _author = value; }
		}
		/// <summary>
		/// 评论数
		/// </summary>
		public int Comments
		{
			// A stored counter, not computed from comment rows, so it must be updated with them.
			get { return _comments; }
			set { _comments = value; }
		}
		/// <summary>
		/// 新闻来自哪个URL
		/// </summary>
		public string ToUrl
		{
			get { return _toUrl; }
			set { _toUrl = value; }
		}
		/// <summary>
		/// 是否已删除
		/// </summary>
		public bool IsDelete
		{
			// IsDelete and IsShow are independent; a listing must check both.
			get { return _isDelete; }
			set { _isDelete = value; }
		}
		/// <summary>
		/// 是否在前台显示
		/// </summary>
		public bool IsShow
		{
			get { return _isShow; }
			set { _isShow = value; }
		}
		/// <summary>
		/// 分类
		/// </summary>
		public int Category
		{
			// An int category id; nothing here ties it to a category table.
			get { return _Category; }
			set { _Category = value; }
		}
		/// <summary>
		/// 封面图片
		/// </summary>
		public string Image
		{
			get { return _Image; }
			set { _Image = value; }
		}
		#endregion Model
	}
}
