/*
 * Passes a station-balance order straight to StationCallBack.CallBack with the current request
 * context and order id. PayJump calls it when the pay key is stationpay.
 */
using com.ixvavia.business;
using com.ixvavia.business.CallBack;
using com.ixvavia.model;
using com.ixvavia.pays;
using com.ixvavia.database;
using System.Web;
using com.ixvavia.business.View.Account;
using com.ixvavia.common;
using com.ixvavia.games;

namespace com.ixvavia.modulecontrol
{
    class StationPayGame
    {
        internal void StationGame(HttpContext context,string order_id) {
            StationCallBack ss = new StationCallBack();
            ss.CallBack(context, order_id);
        }
    }
}
