/*
 * Saves every posted form field as an application setting, except the one key named by the form's
 * own sys_all_payconfig value.
 */
using System.Web;
using com.ixvavia.common;
using System.Collections.Specialized;
using com.ixvavia.model;
using com.ixvavia.business;

namespace com.ixvavia.modulecontrol
{
    class PayAllConfig
    {

        internal void Config(NameValueCollection form)
        {
            var notkey = form["sys_all_payconfig"];
            foreach (var key in form.AllKeys)
            {
                if (key == notkey) continue;
                app.Setting(key, form[key]);
            }
        }
    }
}
