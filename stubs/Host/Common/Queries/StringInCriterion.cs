// Stands in for the CMS host framework: a criterion that a text matches one of several values.
// The host turns it into a condition of its SQL query; here queries run over the in-memory stores,
// so the condition that GetQuery writes (an IN list, or LIKE tests joined with OR, as a derived
// criterion may write) is evaluated on the text itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class StringInCriterion : CriterionBase
    {
        private static readonly Regex Test = new Regex(@"\b(LIKE|IN)\s*\(?\s*((?:'(?:[^']|'')*'\s*,?\s*)+)", RegexOptions.IgnoreCase);
        private static readonly Regex Literal = new Regex(@"'((?:[^']|'')*)'");

        private readonly List<string> _values = new List<string>();

        public List<string> Values
        {
            get { return _values; }
        }

        /// <summary>
        /// The condition on the property: "(Name IN ('a','b'))", or empty when there are no values.
        /// </summary>
        public virtual string GetQuery(string propertyName)
        {
            if (Values == null || Values.Count == 0)
            {
                return string.Empty;
            }
            return string.Format(CultureInfo.InvariantCulture, "({0} IN ({1}))", propertyName, string.Join(",", Values.Select(FormatValue)));
        }

        /// <summary>
        /// The value as an SQL string literal.
        /// </summary>
        protected virtual string FormatValue(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        internal bool IsMatch(string text)
        {
            string path = ParentQuery != null ? ParentQuery.AssignedPropertyPath : AssignedPropertyPath;
            string condition = GetQuery(path);
            if (string.IsNullOrEmpty(condition))
            {
                return true;
            }

            foreach (Match test in Test.Matches(condition))
            {
                bool like = test.Groups[1].Value.Equals("LIKE", StringComparison.OrdinalIgnoreCase);
                foreach (Match literal in Literal.Matches(test.Groups[2].Value))
                {
                    string operand = literal.Groups[1].Value.Replace("''", "'");
                    if (like ? IsLike(text, operand) : string.Equals(text, operand, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// SQL LIKE: % stands for any run of characters, _ for one; case is ignored as in the database.
        /// </summary>
        private static bool IsLike(string text, string pattern)
        {
            string expression = "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(text, expression, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }
}
