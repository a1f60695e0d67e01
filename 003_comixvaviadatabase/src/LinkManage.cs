/*
 * Declares no members; everything it offers is inherited from General.
 */
using com.ixvavia.DB.Interface;
namespace com.ixvavia.database
{
    public class LinkManage : General
    {

    }
}
