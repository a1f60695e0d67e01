/*
 * EnginePage accepts the current HttpContext but ignores it, and returns the constant string "1"
 * on every call.
 */
using System.Web.UI.WebControls;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;
using com.ixvavia.model;
using com.ixvavia.database;

namespace com.ixvavia.business.Control
{
    public class CPEngine
    {
        public string EnginePage(HttpContext context)
        {
            return "1";
        }
    }
}
