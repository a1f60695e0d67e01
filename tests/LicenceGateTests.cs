using System.IO;
using System.Threading;
using System.Web;
using Xunit;

namespace BackEnd.Tests
{
    // L01: the admin shell's licence gate, Sysarex.Agreed.DO, on a real HttpContext.
    public class LicenceGateTests
    {
        static string Gate(string view)
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("master.aspx", "http://127.0.0.1/master.aspx", "view=" + view), new HttpResponse(output));
            try { Sysarex.Agreed.DO(context); }
            catch (ThreadAbortException) { Thread.ResetAbort(); }
            return HttpUtility.UrlDecode(output.ToString());
        }

        [Fact]
        public void BasicListPassesModuleOutsideLicenceAndUnknownViewAreAnsweredWithTheMessageForm()
        {
            Assert.Equal("", Gate("user_manage"));

            string module = Gate("bbs_news");
            Assert.Contains("master.aspx?view=message", module);
            Assert.Contains("您使用的授权不包含该模块,请重新申请!", module);

            string unknown = Gate("no_such_view");
            Assert.Contains("您使用的授权不包含该功能使用权限,请重新申请!", unknown);
        }
    }
}
