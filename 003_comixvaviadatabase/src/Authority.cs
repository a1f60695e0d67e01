/*
 * Declares Authority as a subclass of General that adds no members of its own.
 */
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.database.Factory;

namespace com.ixvavia.database
{
    public class Authority : General
    {
    }
}
