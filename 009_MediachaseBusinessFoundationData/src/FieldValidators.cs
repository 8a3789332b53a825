using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data
{
    /// <summary>
    /// Base of the validators that accept one value type: null is accepted when AllowNull is set,
    /// a value of another type is rejected, and a value of the type goes to
    /// <see cref="EvaluateValue"/>.
    /// </summary>
    public abstract class TypedFieldValidator<T> : BaseFieldValidator
    {
        private bool _allowNull = true;

        public bool AllowNull
        {
            get { return _allowNull; }
            set { _allowNull = value; }
        }

        protected override bool EvaluateIsValid()
        {
            object value = GetValue();
            if (value == null && !AllowNull && !IsIdentityKey())
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "The '{0}' field doesn't allow null.", FieldName);
                return false;
            }
            else if (value == null)
                return true;

            // A key is held as a PrimaryKeyId; the field's type is checked against its inner Guid or int.
            if (value is PrimaryKeyId key)
                value = key.InnerType == PrimaryKeyIdValueType.Guid ? (Guid)key : (int)key;

            if (!(value is T))
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "Wrong type '{1}'. '{0}' field expects {2}.", FieldName, value.GetType(), typeof(T).Name);
                return false;
            }

            return EvaluateValue((T)value);
        }

        /// <summary>
        /// Whether the field is the primary key of its class, whose keys are given when an object is saved (an integer
        /// by the database, a Guid by the insert): a new object has no value in it until then.
        /// </summary>
        private bool IsIdentityKey()
        {
            MetaField field = GetObjectProperty().GetMetaType();
            return field.DataSource.InPrimaryKey;
        }

        /// <summary>
        /// Checks a value of the type; true by default.
        /// </summary>
        protected virtual bool EvaluateValue(T value)
        {
            return true;
        }

        /// <summary>
        /// Checks the value against the bounds given as invariant text; an empty bound is no bound.
        /// </summary>
        protected bool CheckRange(IComparable value, string minValue, string maxValue, Func<string, IComparable> parse)
        {
            if (!String.IsNullOrEmpty(minValue) && value.CompareTo(parse(minValue)) < 0)
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "The '{0}' field value is less than {1}.", FieldName, minValue);
                return false;
            }
            if (!String.IsNullOrEmpty(maxValue) && value.CompareTo(parse(maxValue)) > 0)
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "The '{0}' field value is greater than {1}.", FieldName, maxValue);
                return false;
            }
            return true;
        }
    }

    public class BooleanFieldValidator : TypedFieldValidator<bool>
    {
    }

    public class GuidFieldValidator : TypedFieldValidator<Guid>
    {
    }

    public class CurrencyFieldValidator : TypedFieldValidator<decimal>
    {
    }

    public class IntegerFieldValidator : TypedFieldValidator<int>
    {
        public string MinValue { get; set; }

        public string MaxValue { get; set; }

        protected override bool EvaluateValue(int value)
        {
            return CheckRange(value, MinValue, MaxValue, s => int.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    public class DoubleFieldValidator : TypedFieldValidator<double>
    {
        public string MinValue { get; set; }

        public string MaxValue { get; set; }

        protected override bool EvaluateValue(double value)
        {
            return CheckRange(value, MinValue, MaxValue, s => double.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    public class DecimalFieldValidator : TypedFieldValidator<decimal>
    {
        public string MinValue { get; set; }

        public string MaxValue { get; set; }

        protected override bool EvaluateValue(decimal value)
        {
            return CheckRange(value, MinValue, MaxValue, s => decimal.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// A card value is the name of the card meta class.
    /// </summary>
    public class CardFieldValidator : TypedFieldValidator<string>
    {
    }

    public class DateTimeFieldValidator : TypedFieldValidator<DateTime>
    {
        public string MinValue { get; set; }

        public string MaxValue { get; set; }

        protected override bool EvaluateValue(DateTime value)
        {
            return CheckRange(value, MinValue, MaxValue, s => DateTime.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// A single enum value is an int id of an item of the enum type; a multi-value one is an
    /// int[] of them.
    /// </summary>
    public class EnumFieldValidator : BaseFieldValidator
    {
        private bool _allowNull = true;

        public bool AllowNull
        {
            get { return _allowNull; }
            set { _allowNull = value; }
        }

        public string EnumTypeName { get; set; }

        public bool IsMultivalue { get; set; }

        protected override bool EvaluateIsValid()
        {
            object value = GetValue();
            if (value == null && !AllowNull)
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "The '{0}' field doesn't allow null.", FieldName);
                return false;
            }
            else if (value == null)
                return true;

            if (IsMultivalue ? !(value is int[]) : !(value is int))
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "Wrong type '{1}'. '{0}' field expects {2}.", FieldName, value.GetType(), IsMultivalue ? "int[]" : "int");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// A file value is a <see cref="Mediachase.BusinessFoundation.Data.Meta.FileInfo"/>; its name
    /// must match ValidationExpression when one is set.
    /// </summary>
    public class FileFieldValidator : TypedFieldValidator<Mediachase.BusinessFoundation.Data.Meta.FileInfo>
    {
        public string ValidationExpression { get; set; }

        protected override bool EvaluateValue(Mediachase.BusinessFoundation.Data.Meta.FileInfo value)
        {
            if (!String.IsNullOrEmpty(ValidationExpression) && !Regex.IsMatch(value.Name ?? String.Empty, ValidationExpression))
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "The file name '{1}' of the '{0}' field doesn't match '{2}'.", FieldName, value.Name, ValidationExpression);
                return false;
            }
            return true;
        }
    }
}
