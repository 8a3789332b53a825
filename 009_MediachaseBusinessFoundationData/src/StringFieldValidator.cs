/*
 * Validates a string field value against the null setting, a maximum length and a regular
 * expression that must cover the whole value. The first failure is written into ErrorMessage using
 * the field's friendly name.
 */
using System;
using System.Text.RegularExpressions;

using Mediachase.BusinessFoundation.Data.Meta.Management;

using System.Globalization;
namespace Mediachase.BusinessFoundation.Data
{
    public class StringFieldValidator : BaseFieldValidator
    {
        /// <summary>
        /// int.MaxValue acts as no limit; EvaluateIsValid also skips the length test when MaxLength
        /// is zero or negative.
        /// </summary>
        private int _maxLength = int.MaxValue;
        private bool _allowNull = true;
        private String _regexPattern = String.Empty;

        public StringFieldValidator() { }

        public int MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        public bool AllowNull
        {
            get { return _allowNull; }
            set { _allowNull = value; }
        }

        public String RegexPattern
        {
            get { return _regexPattern; }
            set { _regexPattern = value; }
        }

        protected override bool EvaluateIsValid()
        {
            object value = GetValue();

            // The meta field is fetched only for its FriendlyName in error messages.
            MetaField field = GetObjectProperty().GetMetaType();

            if (value == null && !AllowNull)
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "The '{0}' field doesn't allow null.", field.FriendlyName);
                return false;
            }
            else if (value == null)
                return true;

            if (value.GetType() != typeof(String))
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "Wrong type '{1}'. '{0}' field expects string.", field.FriendlyName, value.GetType());
                return false;
            }

            string trueValue = (string)value;
            // An empty string passes before the length and regex tests, so a pattern such as \d+
            // never rejects an empty value.
            if (trueValue == String.Empty)
                return true;

            if (MaxLength > 0 && trueValue.Length > MaxLength)
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "The field value is too long '{2}'. Max length of the '{0}' field is equal {1}.", field.FriendlyName, MaxLength, trueValue.Length);
                return false;
            }


            if (RegexPattern != String.Empty)
            {
                Match m = Regex.Match(trueValue, RegexPattern);

                // Only the first match Regex finds is tested, and it must start at index 0 and
                // span the whole string. The pattern \d+ on "12a" finds "12", whose length of 2 is
                // not 3, so the value fails.
                if (!m.Success || m.Index != 0 || trueValue.Length != m.Length)
                {
                    ErrorMessage = String.Format(CultureInfo.InvariantCulture, "The property '{0}' value doesn't match regex pattern '{1}'.", field.FriendlyName, RegexPattern);
                    return false;
                }

            }

            return true;
        }

    }
}
