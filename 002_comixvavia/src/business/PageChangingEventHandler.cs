namespace com.ixvavia.business
{
    /// <summary>页码变换事件 of pageE</summary>
    public delegate void PageChangingEventHandler(object sender, PageChangingEventArgs e);
}
