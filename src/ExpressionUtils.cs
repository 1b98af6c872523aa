/*
 * Returns the name of the member a lambda such as x => x.Prop selects, first unwrapping the
 * conversion node that appears when a value-type member is boxed to object.
 */
using System;
using System.Linq.Expressions;

namespace GaldeDex  {
    static class ExpressionUtils {
        internal static string GetPropertyName<TEntity>(Expression<Func<TEntity, object>> property)
        {
            var unaryExp = property.Body as UnaryExpression;
            if (unaryExp != null)
            {
                return ((MemberExpression)unaryExp.Operand).Member.Name;
            }

            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
