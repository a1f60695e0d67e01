namespace com.ixvavia.business.View.Sociaty
{
    /// <summary>
    /// 推广员落地页: the promoter centre's landing pages are made, listed and looked up exactly as
    /// the agents' (Append: /zdy/ pages, youxiurl / youxitankuang / youxixiazai).
    /// </summary>
    public class tg_Append : Append
    {
    }
}
