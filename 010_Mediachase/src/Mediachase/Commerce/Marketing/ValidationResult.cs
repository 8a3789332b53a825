using System;
namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Class ValidationResult.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class ValidationResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResult"/> class.
        /// </summary>
        public ValidationResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationResult"/> class.
        /// </summary>
        /// <param name="isValid">if set to <c>true</c> [is valid].</param>
        /// <param name="error">The error.</param>
        public ValidationResult(bool isValid, string error)
        {
            // The two arguments are stored as given and never checked against each other, so true
            // with an error text is accepted.
            _IsValid = isValid;
            _ValidationError = error;
        }

        /// <summary>
        /// With the parameterless constructor this stays false and the error stays null, so a fresh
        /// instance reports invalid until IsValid is set.
        /// </summary>
        private bool _IsValid;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid
        {
            get
            {
                return _IsValid;
            }
            set
            {
                _IsValid = value;
            }
        }

        private string _ValidationError;
        /// <summary>
        /// Gets or sets the validation error.
        /// </summary>
        /// <value>The validation error.</value>
        public string ValidationError
        {
            get
            {
                return _ValidationError;
            }
            set
            {
                _ValidationError = value;
            }
        }
    }
}
