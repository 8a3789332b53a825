/*
 * Validates that a reference field holds either null, when AllowNull permits it, or a PrimaryKeyId
 * value.
 */
using System;
using Mediachase.BusinessFoundation.Data;

using System.Globalization;
namespace Mediachase.BusinessFoundation.Data
{
    public class ReferenceFieldValidator : BaseFieldValidator
    {
        /// <summary>
        /// Defaults to true, so a new validator accepts null until told otherwise.
        /// </summary>
        private bool _allowNull = true;

        public ReferenceFieldValidator() { }

        public bool AllowNull
        {
            get { return _allowNull; }
            set { _allowNull = value; }
        }

        /// <summary>
        /// Null fails only when AllowNull is false. A non-null value passes only if it is a
        /// PrimaryKeyId, so a Guid or an int is rejected with a message naming its runtime type.
        /// </summary>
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

            if (!(value is PrimaryKeyId))
            {
                ErrorMessage = String.Format(CultureInfo.InvariantCulture, "Wrong type '{1}'. '{0}' field expects PrimaryKeyId.", FieldName, value.GetType());
                return false;
            }

            return true;
        }
    }
}
