// Stand-in for Prism 4 (not served by any registry): reads the property name out of a
// "() => Property" expression for NotificationObject.RaisePropertyChanged.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Microsoft.Practices.Prism
{
    public static class PropertySupport
    {
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException(nameof(propertyExpression));
            var member = propertyExpression.Body as MemberExpression;
            var property = member == null ? null : member.Member as PropertyInfo;
            if (property == null)
                throw new ArgumentException("The expression does not name a property.", nameof(propertyExpression));
            return property.Name;
        }
    }
}
