/*
 * Reflection helpers over property-selector lambdas. They extract the PropertyInfo that a selector
 * names, and they build an equality predicate from a selector and a value.
 */
using System.Reflection;

namespace System.Linq.Expressions;

public static class ExpressionExtensions
{
    public static string GetPropertyName<TType, TProperty>(
        this Expression<Func<TType, TProperty>> propertySelector)
    {
        return propertySelector.GetProperty().Name;
    }

    public static PropertyInfo GetProperty<TType, TProperty>(this Expression<Func<TType, TProperty>> propertySelector)
    {
        // A selector such as x => (object)x.Id wraps the member access in a conversion
        // UnaryExpression, so the operand is unwrapped first. Anything that is not a member
        // access, or a member that is not a property, throws NotSupportedException.
        return ((propertySelector.Body is UnaryExpression unaryExpression ? unaryExpression.Operand : propertySelector.Body) as MemberExpression
               ?? throw new NotSupportedException($"Expression '{propertySelector}' is not supported."))
           .Member as PropertyInfo ?? throw new NotSupportedException($"Expression '{propertySelector}' must select a property.");
    }

    public static PropertyInfo[] GetProperties<TType, TProperty>(this Expression<Func<TType, TProperty>>[] propertySelectors)
    {
        return propertySelectors.Select(x => x.GetProperty()).ToArray();
    }

    public static Expression<Func<TEntity, bool>> ToPredicate<TEntity, TProperty>(
         this Expression<Func<TEntity, TProperty>> property, TProperty value)
    {
        var left = Expression.Convert(property.Body, property.Body.Type);
        var right = Expression.Constant(value);
        var body = Expression.Equal(left, right);

        // The selector's own parameter is reused so that the new lambda binds to the same
        // parameter that its body refers to.
        var param = property.Parameters[0];
        return Expression.Lambda<Func<TEntity, bool>>(body, param);
    }
}
