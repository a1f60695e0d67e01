/*
 * Declares an empty public class with no members or behavior.
 */
using System.Web;


namespace com.ixvavia.modulecontrol
{
    public class Sms
    {
    }
}
