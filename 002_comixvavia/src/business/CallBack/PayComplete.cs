/*
 * Both callbacks send the order to a new CPSystem's PostOrder: OrderComplete after payment
 * succeeds, and StateComplete for an abnormal or cancelled order, which makes the call through
 * ICPSystem.
 */
using com.ixvavia.model;
using com.ixvavia.business.CPS;

namespace com.ixvavia.business.CallBack
{
   public  class PayComplete
    {
       /// <summary>
       /// 订单支付成功
       /// </summary>
       public void OrderComplete(xy_order order)
       {
           //推向CPS系统
          new CPSystem().PostOrder(order);
       }
       /// <summary>
       /// 订单异常或取消（不一定是支付成功,未知账户的一定成功了，人为介入的不一定支付成功）
       /// </summary>
       public void StateComplete(xy_order order)
       {
           ICPSystem sys=new CPSystem();
           //推向CPS系统
           sys.PostOrder(order);
       }
    }
}
