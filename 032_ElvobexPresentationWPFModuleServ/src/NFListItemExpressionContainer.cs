/*
 * Holds a predicate over NFListItem in a serializable class with one settable Expression property.
 */
using System;
using System.Linq.Expressions;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.Services
{
    [Serializable]
    public class NFListItemExpressionContainer
    {
        public Expression<Func<NFListItem, bool>> Expression { get; set; }
          
    }
}
