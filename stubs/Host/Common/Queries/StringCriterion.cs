// Stands in for the CMS host framework: a criterion on a text property.
using System;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class StringCriterion : CriterionBase
    {
        /// <summary>
        /// When set, the text must equal it (without regard to case, as in the database).
        /// </summary>
        public string Value
        {
            get { return GetParameterValue<string>("Value"); }
            set { SetParameterValue("Value", value); }
        }

        /// <summary>
        /// When set, the text must match one of its values.
        /// </summary>
        public StringInCriterion Includes
        {
            get { return GetParameterValue<StringInCriterion>("Includes"); }
            set { SetCriterion("Includes", value); }
        }

        internal bool IsMatch(string text)
        {
            text = text ?? string.Empty;
            if (Value != null && !string.Equals(text, Value, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return Includes == null || Includes.IsMatch(text);
        }
    }
}
