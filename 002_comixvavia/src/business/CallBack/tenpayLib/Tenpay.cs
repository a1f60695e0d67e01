/*
 * Declares an empty class whose parameterless constructor does nothing.
 */
using System.Web;

namespace com.ixvavia.business.CallBack.tenpayLib
{
    public class Tenpay
    {
        public Tenpay()
        { 
        }
    }
}
