using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    [Serializable]
    public partial class xy_view_gamecard : IModelContext
    {
    }
}
