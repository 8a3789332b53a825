/*
 * Internal helpers. One maps a meta field to a type-name string: it checks for a multivalue enum,
 * then an enum, then a ManyObject reference, and otherwise uses the meta type's own name. The
 * other replaces the first {Class:Key} placeholder in a string with a global resource value, using
 * the class Global when no class is given.
 */
using System;

namespace Mediachase.BusinessFoundation
{
    internal class CHelper
    {
        #region GetMetaTypeName()
        /// <summary>
        /// Gets the type of the meta.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        internal static string GetMetaTypeName(Mediachase.BusinessFoundation.Data.Meta.Management.MetaField field)
        {
            string strDefaultType = "";

            // The first matching test wins, so a field that passes both enum checks yields
            // EnumMultiValue.
            if (field.IsMultivalueEnum)
            {
              strDefaultType = "EnumMultiValue";
            }
            else if( field.IsEnum)
              strDefaultType = "Enum";
            else if (field.GetMetaType().McDataType == Data.Meta.Management.McDataType.ManyObject)
              strDefaultType = "MultiReference";
            else
              strDefaultType = field.GetMetaType().Name;

            return strDefaultType;
        }
        #endregion
        #region GetResFileString

        internal static string GetResFileString(string ResFileKey)
        {
            string value = ResFileKey;
            // This narrows the input to the span from the first '{' to the first '}'. For example,
            // "Title: {Res:Name}!" becomes "{Res:Name}". If '}' comes before '{', the whole string
            // is kept and is returned unchanged unless it starts with '{' and ends with '}'.
            if (value.IndexOf("{") >= 0 && value.IndexOf("}") >= 0 && value.IndexOf("}") >= value.IndexOf("{"))
            {
                value = value.Substring(value.IndexOf("{"), value.IndexOf("}") - value.IndexOf("{") + 1);
            }

            string schema;
            string key;
            string returnString;
            if (value.StartsWith("{") && value.EndsWith("}"))
            {
                schema = value.Substring(1, value.Length - 2);
                key = "Global";
                // Without a colon, "{Name}" looks up Name in the Global class; with one,
                // "{Res:Name}" looks up Name in Res.
                if (schema.IndexOf(":") >= 0)
                {
                    key = schema.Substring(0, schema.IndexOf(":"));
                    schema = schema.Substring(schema.IndexOf(":") + 1);
                }

                // Any failure, including a null lookup result whose ToString throws, returns the
                // original string. Only the first placeholder is replaced.
                try
                {
                    schema = System.Web.HttpContext.GetGlobalResourceObject(key, schema).ToString();
                    returnString = ResFileKey.Replace(value, schema);
                }
                catch
                {
                    returnString = ResFileKey;
                }
            }
            else
            {
                return ResFileKey;
            }

            return returnString;

        }
        #endregion
    }
}
