using System;
using System.ComponentModel;
using System.Globalization;

namespace Mediachase.Commerce.Shared
{
    /// <summary>
    /// Type converter for enumeration-like values (enums, or classes with named static members such as
    /// <see cref="Orders.OrderStatus"/>): a value is shown by its name, and a name is read back to the
    /// value of that name.
    /// </summary>
    public class ResourceEnumConverter : TypeConverter
    {
        private readonly Type _type;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceEnumConverter"/> class.
        /// </summary>
        /// <param name="type">The converted type.</param>
        public ResourceEnumConverter(Type type)
        {
            _type = type;
        }

        /// <inheritdoc />
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <inheritdoc />
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var name = value as string;
            if (name == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            if (_type.IsEnum)
            {
                return Enum.Parse(_type, name);
            }

            // Enumeration-like classes expose each value as a public static property of their own type.
            var property = _type.GetProperty(name.Trim(), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            if (property == null || property.PropertyType != _type)
            {
                throw new FormatException($"'{name}' is not a value of {_type.Name}.");
            }
            return property.GetValue(null);
        }
    }
}
