using System;
using Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.BusinessFoundation.Data
{
    /// <summary>
    /// Base of the validators of one field of a meta object. The object to validate is the
    /// object's property collection; <see cref="FieldName"/> names the property checked.
    /// </summary>
    public abstract class BaseFieldValidator : IFieldValidator
    {
        private string _fieldName = String.Empty;
        private string _errorMessage = String.Empty;
        private bool _isValid = true;
        private object _objectToValidate;

        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }

        public object ObjectToValidate
        {
            get { return _objectToValidate; }
            set { _objectToValidate = value; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        /// <summary>
        /// Checks the value; a valid value clears the error message.
        /// </summary>
        public void Validate()
        {
            ErrorMessage = String.Empty;
            IsValid = EvaluateIsValid();
        }

        /// <summary>
        /// Returns true if the value is valid; otherwise sets <see cref="ErrorMessage"/> and returns
        /// false.
        /// </summary>
        protected abstract bool EvaluateIsValid();

        /// <summary>
        /// Gets the property named by <see cref="FieldName"/>.
        /// </summary>
        protected MetaObjectProperty GetObjectProperty()
        {
            MetaObjectPropertyCollection properties = ObjectToValidate as MetaObjectPropertyCollection;
            if (properties == null)
                throw new InvalidOperationException("The object to validate is not a property collection.");

            MetaObjectProperty property = properties[FieldName];
            if (property == null)
                throw new InvalidOperationException("Unknown field name = " + FieldName);
            return property;
        }

        /// <summary>
        /// Gets the value of the property named by <see cref="FieldName"/>.
        /// </summary>
        protected object GetValue()
        {
            return GetObjectProperty().Value;
        }
    }
}
