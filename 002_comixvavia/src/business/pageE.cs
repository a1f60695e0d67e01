/*
 * ASP.NET pager control that renders previous/next links and a window of page numbers inside a
 * div. Each link posts back with an argument built by GetPostBackEventReference.
 * RaisePostBackEvent parses that argument, clamps it, stores it in CurPage and raises PageChanging
 * so the page can reload its data. The page count is derived from RecordCount and PageSize. The
 * count from the last RecordCount assignment is kept in view state as BackPageTotal, so a typed
 * page number can be clamped on the next postback. Label texts are view-state properties with
 * built-in defaults.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace com.ixvavia.business {
    /// <summary>
    /// 对页码变换事件参数
    /// </summary>
    public sealed class PageChangingEventArgs : CancelEventArgs {
        private readonly int _pageIndex;
        /// <summary>
        /// Carries the target page, already clamped to at least 1 by RaisePostBackEvent.
        /// </summary>
        public PageChangingEventArgs(int pageIndex) {
            _pageIndex = pageIndex;
        }

        public int NewPageIndex {
            get { return _pageIndex; }
        }
    }

    /// <summary>
    /// 分页事件
    /// </summary>
    public class pageE : WebControl, IPostBackEventHandler {
        /// <summary>
        /// 当前总记录数
        /// </summary>
        private int _recordCount = 0;
        /// <summary>
        /// PageSize must stay positive, because both PageTotal and RecordCount divide by it.
        /// </summary>
        private int _pageSize = 15;
        private int _curPage = 1;
        /// <summary>
        /// Only a cache, recomputed on every PageTotal read.
        /// </summary>
        private int _pageTotal = 0;
        /// <summary>
        /// Created in CreateChildControls with TextBoxName as its id. RaisePostBackEvent reads that
        /// form field for a Skip request.
        /// </summary>
        private TextBox _pnumTextBox;

        [Description("页码变换事件")]
        [Category("Action")]
        public event PageChangingEventHandler PageChanging {
            // Handlers are kept in the control's Events list under _pageChangingKey rather than in
            // a delegate field.
            add { this.Events.AddHandler(_pageChangingKey, value); }
            remove { this.Events.RemoveHandler(_pageChangingKey, value); }
        }
        protected virtual void OnPageChanging(PageChangingEventArgs e) {
            PageChangingEventHandler handler = (PageChangingEventHandler)base.Events[_pageChangingKey];
            if (handler != null) {
                handler(this, e);
            }
        }

        [Category("Behavior")]
        [DefaultValue("")]
        [Bindable(true)]
        [Description("下一页")]
        public virtual string NextText {
            get {
                // A null view-state entry means the value was never set, so the default label is
                // returned. An explicitly set empty string is kept as is.
                string text = (string)this.ViewState["NextText"];
                return (text == null) ? "下一页" : text;
            }
            set {
                this.ViewState["NextText"] = value;
            }
        }


        [Category("Behavior")]
        [DefaultValue("")]
        [Description("上一页")]
        [Bindable(true)]
        public virtual string PreviousText {
            get {
                string text = (string)this.ViewState["PreviousText"];
                return (text == null) ? "上一页" : text;
            }
            set {
                this.ViewState["PreviousText"] = value;
            }
        }


        [Description("跳转到")]
        [Category("Behavior")]
        [DefaultValue("跳转到")]
        [Bindable(true)]
        public virtual string GoToText {
            get {
                string text = (string)this.ViewState["GoToText"];
                return (text == null) ? "跳转到" : text;
            }
            set {
                this.ViewState["GoToText"] = value;
            }
        }


        [DefaultValue("PageNumTextBox")]
        [Description("页码输入框的名称")]
        [Category("Behavior")]
        [Bindable(true)]
        public virtual string TextBoxName {
            get {
                string text = (string)this.ViewState["TextBoxName"];
                return (text == null) ? "PageNumTextBox" : text;
            }
            set {
                this.ViewState["TextBoxName"] = value;
            }
        }


        [Category("Behavior")]
        [DefaultValue("确定")]
        [Bindable(true)]
        [Description("确定")]
        public virtual string SkipButtonText {
            get {
                string text = (string)this.ViewState["SkipButtonText"];
                return (text == null) ? "确定" : text;
            }
            set {
                this.ViewState["SkipButtonText"] = value;
            }
        }

        #region 实现approach建立回调

        /// <summary>
        /// 上一次请求的页数
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(1)]
        [Description("上一次请求总页数")]
        [Bindable(true)]
        public virtual int BackPageTotal {
            // No default is stored, so RecordCount must have been assigned in this or an earlier
            // request before this is read. Otherwise the missing entry cannot be unboxed to int.
            get {
                return (int)this.ViewState["BackPageTotal"];
            }
            set {
                this.ViewState["BackPageTotal"] = value;
            }
        }

        /// <summary>
        /// A numeric argument is the page to show. TryParse yields 0 for anything else, and 0
        /// becomes 1. A Skip argument reads the typed number and clamps it to 1..BackPageTotal: for
        /// example, 40 with 12 pages gives 12. Numeric link arguments get no upper clamp.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument) {
            int cur_p = 1;
            int.TryParse(eventArgument, out cur_p);
            if (cur_p <= 0)
                cur_p = 1;
            if (eventArgument == "Skip") {
                string pagenum = this.Page.Request.Form[this.TextBoxName];
                int.TryParse(pagenum, out cur_p);
                if (cur_p < 1) {
                    cur_p = 1;
                }
                else if (cur_p > BackPageTotal) {
                    cur_p = BackPageTotal;
                }
            }
            // CurPage is set before the event fires so handlers see the new page. The control does
            // not rebind data itself.
            this.CurPage = cur_p;

            PageChangingEventArgs args = new PageChangingEventArgs(cur_p);
            OnPageChanging(args);
        }

        protected override void CreateChildControls() {
            // Clearing first keeps a repeated call from adding a second text box with the same id.
            this.Controls.Clear();
            _pnumTextBox = new TextBox();
            _pnumTextBox.ID = this.TextBoxName;
            _pnumTextBox.Width = 35;
            this.Controls.Add(_pnumTextBox);
        }

        private void writeLinkButton(HtmlTextWriter writer, string show, string cont) {
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:void(0);");
            // show is the postback argument parsed as the page in RaisePostBackEvent, while cont
            // is only the visible label.
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.Page.ClientScript.GetPostBackEventReference(this, show));
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write(cont);
            writer.RenderEndTag();

        }
        private void writeLinkButton(HtmlTextWriter writer, int curPage) {
            string linktext = string.Format("{0}", curPage.ToString());
            // The current page is wrapped in a span with class selected, but it stays a clickable
            // link.
            if (this.CurPage == curPage) {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "selected");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:void(0);");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.Page.ClientScript.GetPostBackEventReference(this, curPage.ToString()));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(linktext);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            else {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:void(0);");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.Page.ClientScript.GetPostBackEventReference(this, curPage.ToString()));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(linktext);
                writer.RenderEndTag();
            }
        }

        private void writeSpan(HtmlTextWriter writer, string cont) {
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.Write(cont);
            writer.RenderEndTag();
        }
        #endregion
        protected override void RenderContents(HtmlTextWriter writer) {

            // Nothing renders for one page, including RecordCount 0, since PageTotal is then 1.
            if (this.PageTotal > 1) {
                // p holds up to three pages before CurPage, CurPage itself and two after it, with
                // 0 meaning no page. Example: CurPage 6 of 10 gives {3,4,5,6,7,8}, and CurPage 1
                // of 10 gives {0,0,0,1,2,3}.
                int[] p = { 0, 0, 0, this.CurPage, 0, 0 };
                if (this.CurPage > 1) {
                    p[2] = this.CurPage - 1;
                }
                if (this.CurPage > 2) {
                    p[1] = this.CurPage - 2;
                }
                if (this.CurPage > 3) {
                    p[0] = this.CurPage - 3;
                }

                if (this.CurPage < this.PageTotal) {
                    p[4] = this.CurPage + 1;
                }
                if (this.CurPage < this.PageTotal - 1) {
                    p[5] = this.CurPage + 2;
                }

                if (this.CurPage > 1) {
                    this.writeLinkButton(writer, (this.CurPage - 1).ToString(), this.PreviousText);
                }
                // Page 1 gets its own link only when the window starts after it. An ellipsis is
                // added when a page lies between them: for example, p[0]=3 renders 1 ... 3.
                if (p[0] > 1) {
                    this.writeLinkButton(writer, 1);
                }
                if (p[0] > 2) {
                    this.writeSpan(writer, "...");
                }

                foreach (int num in p) {
                    if (num != 0) {
                        this.writeLinkButton(writer, num);
                    }
                }

                // The last page is appended when the window ends two or more pages before it (with
                // an ellipsis) or exactly one before it (without). Example with 10 pages: CurPage
                // 6 has p[5]=8 and shows "... 10", while CurPage 7 has p[5]=9 and shows 10
                // directly.
                if (p[5] != 0 && p[5] < this.PageTotal - 1) {
                    this.writeSpan(writer, "...");
                    this.writeLinkButton(writer, this.PageTotal);
                }
                if (p[5] != 0 && p[5] == this.PageTotal - 1) {
                    this.writeLinkButton(writer, this.PageTotal);

                }
                if (this.CurPage < this.PageTotal) {
                    this.writeLinkButton(writer, (this.CurPage + 1).ToString(), this.NextText);
                }
            }
        }


        /// <summary>
        /// Makes the control render as a div around the links.
        /// </summary>
        protected override System.Web.UI.HtmlTextWriterTag TagKey {
            get { return HtmlTextWriterTag.Div; }
        }
        /// <summary>
        /// 当前记录
        /// </summary>
        [Description("设置或获取记录总数")]
        [NotifyParentProperty(true)]
        [Category("控件数据")]
        public int RecordCount {
            get {
                return _recordCount;
            }
            set {
                _recordCount = value;
                // Uses the same ceiling division as PageTotal: 31 records at 15 per page gives
                // 30/15+1 = 3. It reads _pageSize at assignment time, so PageSize must be set
                // first for the stored count to match.
                BackPageTotal = (value - 1) / _pageSize + 1;
            }
        }
        /// <summary>
        /// 页大小
        /// </summary>
        [NotifyParentProperty(true)]
        [Category("控件数据")]
        [DefaultValue("15")]
        [Description("设置或获取每页记录数")]
        public int PageSize {
            get {
                return _pageSize;
            }
            set {
                _pageSize = value;
            }
        }
        /// <summary>
        /// 当前页
        /// </summary>
        [Description("设置或获取当前页码")]
        [NotifyParentProperty(true)]
        [Category("控件数据")]
        public int CurPage {
            get {
                return _curPage;
            }
            set {
                _curPage = value;
            }
        }
        /// <summary>
        /// 页码页
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("获取页码总数")]
        [Category("控件数据")]
        public int PageTotal {
            get {
                // Recomputed on every read. For 0 records it returns 1, because C# integer
                // division truncates -1/15 toward zero.
                _pageTotal = (_recordCount - 1) / _pageSize + 1;
                return _pageTotal;
            }
        }


        /// <summary>
        /// Shared key object that identifies the PageChanging handlers in the Events list.
        /// </summary>
        private static readonly object _pageChangingKey = new object();
    }
}
