/*
 * Declares SendNotice, whose Notice method accepts any object and has an empty body.
 */
using com.ixvavia.business.Control;
using com.ixvavia.engine;
using com.ixvavia.model;
using System.Web;
using System.Web.SessionState;
using System.Security.Cryptography.X509Certificates;


namespace com.ixvavia.business.CPS
{
    public class SendNotice
    {
        public void Notice(object note)
        {
        }
    }
}
