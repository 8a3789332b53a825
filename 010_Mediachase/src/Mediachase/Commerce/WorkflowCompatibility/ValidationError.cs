/*
 * Models obsolete workflow validation results. ValidationError holds a fixed number, text and
 * warning flag, plus a settable property name and a user-data table created on demand.
 * ValidationErrorCollection groups such entries and reports whether any of them is an error or a
 * warning. A static factory builds the standard "not set" error for a property, and ToString
 * renders any entry as one line.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;

namespace Mediachase.Commerce.WorkflowCompatibility
{
    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public sealed class ValidationError
    {
        private readonly int errorNumber;
        private readonly string errorText;
        private readonly bool isWarning;
        /// <summary>
        /// Stays null until UserData is first read.
        /// </summary>
        private Hashtable userData;

        #region Constructors

        public ValidationError(string errorText, int errorNumber)
            : this(errorText, errorNumber, false, null)
        {
        }

        public ValidationError(string errorText, int errorNumber, bool isWarning)
            : this(errorText, errorNumber, isWarning, null)
        {
        }

        /// <summary>
        /// The shorter constructors chain here, defaulting isWarning to false and propertyName to
        /// null.
        /// </summary>
        public ValidationError(string errorText, int errorNumber, bool isWarning, string propertyName)
        {
            this.errorText = string.Empty;
            this.errorText = errorText;
            this.errorNumber = errorNumber;
            this.isWarning = isWarning;
            this.PropertyName = propertyName;
        }
        #endregion

        #region Public Properties

        public int ErrorNumber
        {
            get { return errorNumber; }
        }

        public string ErrorText
        {
            get { return errorText; }
        }

        public bool IsWarning
        {
            get { return isWarning; }
        }

        public string PropertyName { get; set; }

        /// <summary>
        /// Creates the table on first read and returns the same instance afterwards, so entries
        /// added through the returned dictionary persist.
        /// </summary>
        public IDictionary UserData
        {
            get
            {
                if (this.userData == null)
                    this.userData = new Hashtable();
                return userData;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// For example, "Name" yields the text "Property Name not set." with number 278, marked as
        /// an error rather than a warning.
        /// </summary>
        public static ValidationError GetNotSetValidationError(string propertyName)
        {
            ValidationError validationError = new ValidationError("Property " + propertyName + " not set.", 278);
            validationError.PropertyName = propertyName;
            return validationError;
        }

        public override string ToString()
        {
            // For example, a warning numbered 5 with text "Bad" formats as "warning 5: Bad". The
            // invariant culture keeps the output the same on every machine.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2}", this.isWarning ? "warning" : "error", this.errorNumber, this.errorText);
        }
        #endregion
    }

    [Obsolete("This class is no longer used. Will be removed in the next major version.")]
    public sealed class ValidationErrorCollection : Collection<ValidationError>
    {
        public bool HasErrors
        {
            get
            {
                // Null entries are skipped. A collection holding only warnings, or nothing at all,
                // reports false.
                return this.Any(e => e != null && !e.IsWarning);
            }
        }

        public bool HasWarnings
        {
            get
            {
                return this.Any(e => e != null && e.IsWarning);
            }
        }
    }
}
