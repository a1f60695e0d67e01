/*
 * A thin business-layer wrapper: Complete passes the request parameters to the database
 * AotuComplete class and returns its list of strings.
 */
using System.Collections.Generic;
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections.Specialized;

namespace com.ixvavia.business.Control
{
   public sealed class AotuComplete
   {
       public IList<string> Complete(NameValueCollection para)
       {
           var aotu = new com.ixvavia.database.AotuComplete();
           return aotu.Complete(para);
       }
   }
}
