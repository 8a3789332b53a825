using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace Mediachase.Commerce.Orders.Internal
{
    /// <summary>
    /// Reads and writes a decimal discount property, named by an expression such as <c>x =&gt; x.EntryAmount</c>,
    /// on an order object that may or may not carry discount amounts. The compiled accessors are kept in
    /// the caller's cache, keyed by property name; a cache is replaced rather than changed when an
    /// accessor is added, so readers never see it half written.
    /// </summary>
    public static class DiscountExpressionHandler
    {
        private const int ScalePreciseNumber = 9;

        /// <summary>
        /// Gets the value of the property on the target.
        /// </summary>
        /// <returns>The value, or 0 when the target is null or does not carry the property, or when the
        /// expression does not name a property of <typeparamref name="T"/>.</returns>
        public static decimal TryGetDiscountValue<T>(object target, Expression<Func<T, decimal>> property, ref Dictionary<string, Func<T, decimal>> getters)
            where T : class
        {
            var item = target as T;
            var propertyInfo = GetProperty(property);
            if (item == null || propertyInfo == null || !propertyInfo.CanRead)
            {
                return decimal.Zero;
            }

            Func<T, decimal> getter;
            if (getters == null || !getters.TryGetValue(propertyInfo.Name, out getter))
            {
                getter = property.Compile();
                getters = Add(getters, propertyInfo.Name, getter);
            }

            return getter(item);
        }

        /// <summary>
        /// Sets the property on the target to the value rounded to 9 decimal places, midpoints away from
        /// zero. Nothing is done when the target is null or does not carry the property, or when the
        /// expression does not name a writable property of <typeparamref name="T"/>.
        /// </summary>
        public static void TrySetDiscountValue<T>(object target, Expression<Func<T, decimal>> property, decimal value, ref Dictionary<string, Action<T, decimal>> setters)
            where T : class
        {
            var item = target as T;
            var propertyInfo = GetProperty(property);
            if (item == null || propertyInfo == null || !propertyInfo.CanWrite)
            {
                return;
            }

            Action<T, decimal> setter;
            if (setters == null || !setters.TryGetValue(propertyInfo.Name, out setter))
            {
                var valueParameter = Expression.Parameter(typeof(decimal), "value");
                setter = Expression.Lambda<Action<T, decimal>>(
                    Expression.Assign(Expression.Property(property.Parameters[0], propertyInfo), valueParameter),
                    property.Parameters[0],
                    valueParameter).Compile();
                setters = Add(setters, propertyInfo.Name, setter);
            }

            setter(item, decimal.Round(value, ScalePreciseNumber, MidpointRounding.AwayFromZero));
        }

        private static PropertyInfo GetProperty<T>(Expression<Func<T, decimal>> property)
        {
            // Only a property read straight off the parameter counts, e.g. x => x.EntryAmount.
            var member = property?.Body as MemberExpression;
            return member != null && member.Expression == property.Parameters[0] ? member.Member as PropertyInfo : null;
        }

        private static Dictionary<string, TAccessor> Add<TAccessor>(Dictionary<string, TAccessor> cache, string name, TAccessor accessor)
        {
            var copy = cache == null ? new Dictionary<string, TAccessor>() : new Dictionary<string, TAccessor>(cache);
            copy[name] = accessor;
            return copy;
        }
    }
}
