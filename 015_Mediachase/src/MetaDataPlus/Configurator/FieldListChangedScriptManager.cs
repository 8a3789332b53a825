/*
 * Expands tags of the form [%=Name(params)=%] in a meta class's field-list-changed SQL script,
 * then runs the expanded script against the meta class's context. ProcessActiveTags scans the
 * script with one regex and copies the text between matches. It replaces each tag by dispatching
 * on the tag name to a generator that emits the class id, the table name, column lists, a keyword
 * LIKE predicate or text built from query rows. Identical tags are resolved once per pass, and the
 * foreach generator sends its output back through ProcessActiveTags, so its format text may hold
 * further tags.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Concurrent;
using System.Globalization;
using System.Data;
using Mediachase.MetaDataPlus.Common;

namespace Mediachase.MetaDataPlus.Configurator
{
	internal static class FieldListChangedScriptManager
	{
		/// <summary>
		/// Nothing is sent to the database when the stored script is null or empty, or when it
		/// expands to an empty string.
		/// </summary>
		public static void ExecuteFieldListChangedScript(MetaClass metaClass)
		{
			string script = metaClass.FieldListChangedSqlScript;
			if (!string.IsNullOrEmpty(script))
			{
				// Check and update active tags
				string updatedScript = ProcessActiveTags(metaClass, script);
				if (!string.IsNullOrEmpty(updatedScript))
				{					
					DBHelper.ExecuteScript(metaClass.Context, updatedScript);
				}
			}
		}

		/// <summary>
		/// Walks the matches in script order; currentActiveTagMatchingIndex always points at the
		/// first character not yet copied. For example, "SELECT [%=CurrentMetaClass(t)=%]" becomes
		/// "SELECT " followed by the table name, a space and "t", with nothing left to copy after
		/// it.
		/// </summary>
		public static string ProcessActiveTags(MetaClass metaClass, string script)
		{
			MatchCollection activeTags = _ActiveFieldRegex.Matches(script);
			StringBuilder sb = new StringBuilder(script.Length);
			int currentActiveTagMatchingIndex = 0;
			// The key is the full tag text compared without case, so [%=MetaFields(a)=%] and
			// [%=metafields(a)=%] share one result, while the same name with different parameters
			// is resolved separately. The cache lives only for this call, so a recursive call from
			// foreach starts empty.
			Dictionary<string, string> tagCaching = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (Match match in activeTags)
			{
				// Append script before regexp match

				int charsBeforeMatch = match.Index - currentActiveTagMatchingIndex;
				if (charsBeforeMatch > 0)
				{
					sb.Append(script, currentActiveTagMatchingIndex, charsBeforeMatch);
					currentActiveTagMatchingIndex += charsBeforeMatch;
				}

				// Get current active tag to process
				string activeTag = match.Value;

				// Check if tag has already been processed previousle
				// If so, extract saved value to avoid execution of similar processing on the SQL server

				string cachedActiveTagResult;
				if (!tagCaching.TryGetValue(activeTag, out cachedActiveTagResult))
				{
					// Get active tag name
					string activeTagName = match.Groups["Name"].Value;

					// Get parameters, if any
					List<string> activeTagParams = new List<string>();
					// Each parameter is either a double-quoted string with no inner quotes or a
					// run of word characters and '@'.
					if (match.Groups["Param"].Success)
					{
						foreach (Capture captureValue in match.Groups["Param"].Captures)
						{
							// Only the leading and trailing quote characters are removed, so a
							// quoted SQL query is passed on as its bare text.
							activeTagParams.Add(captureValue.Value.Trim(new[] { '"' }));
						}
					}

					// Process current active tag 
					cachedActiveTagResult = ProcessActiveTag(metaClass, activeTagName, activeTag, activeTagParams);
                    tagCaching.Add(activeTag, cachedActiveTagResult);
				}

				// Append processed active tag to script result
				sb.Append(cachedActiveTagResult);

				// Add length of active tag to current index of script
				currentActiveTagMatchingIndex += match.Length;
			}

			// If required, append remaining characters to the script result
			if (currentActiveTagMatchingIndex < script.Length)
			{
				// Copies the tail after the last tag; a script with no tags is copied whole.
				sb.Append(script, currentActiveTagMatchingIndex, script.Length - currentActiveTagMatchingIndex);
			}

			return sb.ToString();

		}
		#region Execution/Processing

		/// <summary>
		/// tagType is the Name group, and tagName holds the whole matched tag text. An unrecognised
		/// name yields an empty string, so the tag simply vanishes from the script.
		/// </summary>
		static string ProcessActiveTag(MetaClass metaClass, string tagType, string tagName, List<string> tagParameters)
		{
			string result;
			if (string.Equals(tagType, "currentmetaclassid", StringComparison.OrdinalIgnoreCase))
			{
				result = GetTagValueCurrentMetaClassId(metaClass, tagParameters);
			}
			else if (string.Equals(tagType, "currentmetaclass", StringComparison.OrdinalIgnoreCase))
			{
				result = GetTagValueCurrentMetaClass(metaClass, tagParameters);
			}
			else if (string.Equals(tagType, "metafields", StringComparison.OrdinalIgnoreCase))
			{
				result = GetTagValueMetaFields(metaClass, tagParameters);
			}
			else if (string.Equals(tagType, "usermetafields", StringComparison.OrdinalIgnoreCase))
			{
				result = GetTagValueUserMetaFields(metaClass, tagParameters);
			}
			else if (string.Equals(tagType, "systemmetafields", StringComparison.OrdinalIgnoreCase))
			{
				result = GetTagValueSystemMetaFields(metaClass, tagParameters);
			}
			else if (string.Equals(tagType, "searchbykeyword", StringComparison.OrdinalIgnoreCase))
			{
				result = GetTagValueSearchByKeyword(metaClass, tagParameters);
			}
			else if (string.Equals(tagType, "foreach", StringComparison.OrdinalIgnoreCase))
			{
				result = GetTagValueForEach(metaClass, tagParameters);
			}
			else
			{
				result = string.Empty;
			}

			return result;
		}

		static string GetTagValueCurrentMetaClassId(MetaClass metaClass, List<string> activeTagParams)
		{
			return metaClass.Id.ToString(CultureInfo.InvariantCulture);
		}

		static string GetTagValueCurrentMetaClass(MetaClass metaClass, List<string> activeTagParams)
		{
			string result;
			// An empty first parameter counts as no alias; with alias "t" the result is the table
			// name, a space and "t".
			string tableAlias = activeTagParams.Count > 0 && !string.IsNullOrEmpty(activeTagParams[0]) ? activeTagParams[0] : null;
			if (tableAlias != null)
			{
				result = string.Format("{0} {1}", metaClass.TableName, tableAlias);
			}
			else
			{
				result = metaClass.TableName;
			}
			return result;
		}

		static string GetTagValueMetaFields(MetaClass metaClass, List<string> activeTagParams)
		{
			return GetTagValueMetaFields(metaClass, activeTagParams, mc => mc.MetaFields.Cast<MetaField>());
		}

		static string GetTagValueUserMetaFields(MetaClass metaClass, List<string> activeTagParams)
		{
			return GetTagValueMetaFields(metaClass, activeTagParams, mc => mc.GetUserMetaFields());
		}

		static string GetTagValueSystemMetaFields(MetaClass metaClass, List<string> activeTagParams)
		{
			return GetTagValueMetaFields(metaClass, activeTagParams, mc => mc.GetSystemMetaFields());
		}

		static string GetTagValueSearchByKeyword(MetaClass metaClass, List<string> activeTagParams)
		{
			StringBuilder sb = new StringBuilder();

			// Parameters are the table alias, the keyword parameter and an optional other meta
			// class name, which defaults to the current class; omitted or empty values fall back
			// to MDPO and @Keyword.
			string tableAlias = activeTagParams.Count > 0 && !string.IsNullOrEmpty(activeTagParams[0]) ? activeTagParams[0] : "MDPO";
			string keywordParam = activeTagParams.Count > 1 && !string.IsNullOrEmpty(activeTagParams[1]) ? activeTagParams[1] : "@Keyword";
			string secondaryMetaClassName = activeTagParams.Count > 2 && !string.IsNullOrEmpty(activeTagParams[2]) ? activeTagParams[2] : null;

			MetaClass searchedMetaClass = secondaryMetaClassName == null ? metaClass : MetaClass.Load(metaClass.Context, secondaryMetaClassName);


			// If the named class cannot be loaded, no predicates are built and the always-false
			// fallback below is used.
			if (searchedMetaClass != null)
			{
				foreach (MetaField metaField in searchedMetaClass.MetaFields)
				{
					if (CheckMetaFieldAllowSearch(metaField))
					{
						if (sb.Length > 0)
						{
							sb.Append(" OR ");
						}
						// With alias "o" and searchable fields Name and Email this gives "o.[Name]
						// LIKE @Keyword OR o.[Email] LIKE @Keyword".
						sb.AppendFormat("{0}.[{1}] LIKE {2}", tableAlias, metaField.Name, keywordParam);
					}
				}
			}

			if (sb.Length == 0)
			{
				// An always-false predicate keeps a surrounding WHERE clause valid when no field
				// qualifies.
				sb.Append("1<>1");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Expects three parameters, in order: a SQL query, a separator and a composite format
		/// string. The List indexer throws if any is missing.
		/// </summary>
		static string GetTagValueForEach(MetaClass metaClass, List<string> activeTagParams)
		{
			StringBuilder sb = new StringBuilder();

			string sql = activeTagParams[0];
			string separator = activeTagParams[1];
			string format = activeTagParams[2];
			string result;

			using (IDataReader reader = DBHelper.ExecuteReader(metaClass.Context, CommandType.Text, sql).DataReader)
			{
				while (reader.Read())
				{
					// The separator goes between rows, each time on its own line, and never before
					// the first row.
					if (sb.Length != 0)
					{
						sb.Append("\r\n");
						sb.Append(separator);
						sb.Append("\r\n");
					}
					object[] values = new object[reader.FieldCount];
					reader.GetValues(values);
					// Column values fill {0}, {1} and so on in column order; the format is assumed
					// to use no more placeholders than the reader has columns.
					sb.AppendFormat(format, values);
				}
			}

			if (sb.Length == 0)
			{
				result = "1<>1";
			}
			else
			{
				// The joined text is expanded again, so the format may emit tags that are resolved
				// per row.
				result = ProcessActiveTags(metaClass, sb.ToString());
			}

			return result;
		}

		/// <summary>
		/// Shared by the three column-list tags; getFields decides which fields of the chosen class
		/// are listed. The first parameter is an optional alias prefix and the second an optional
		/// other meta class name.
		/// </summary>
		static string GetTagValueMetaFields(MetaClass metaClass, List<string> activeTagParams, Func<MetaClass, IEnumerable<MetaField>> getFields)
		{
			StringBuilder sb = new StringBuilder();

			string tableAlias = activeTagParams.Count > 0 && !string.IsNullOrEmpty(activeTagParams[0]) ? activeTagParams[0] : null;
			string secondaryMetaClassName = activeTagParams.Count > 1 && !string.IsNullOrEmpty(activeTagParams[1]) ? activeTagParams[1] : null;

			MetaClass searchedMetaClass = secondaryMetaClassName == null ? metaClass : MetaClass.Load(metaClass.Context, secondaryMetaClassName);
			foreach (MetaField metaField in getFields(searchedMetaClass))
			{
				if (sb.Length > 0)
				{
					sb.Append(", ");
				}

				if (tableAlias != null)
				{
					sb.AppendFormat("{0}.[{1}]", tableAlias, metaField.Name);
				}
				else
				{
					sb.AppendFormat("[{0}]", metaField.Name);
				}
			}

			if (sb.Length == 0)
			{
				// A placeholder column keeps a SELECT list syntactically valid when the class has
				// no matching fields.
				sb.Append("NULL as [Null]");
			}

			return sb.ToString();
		}
		#endregion

		#region Helpers

		/// <summary>
		/// A field is searchable only if SafeAllowSearch is set and its type is one of the
		/// character or string types, so a LIKE comparison makes sense.
		/// </summary>
		static bool CheckMetaFieldAllowSearch(MetaField metaField)
		{
			return metaField.SafeAllowSearch && (metaField.DataType == MetaDataType.Char || metaField.DataType == MetaDataType.NChar || metaField.DataType == MetaDataType.Text || metaField.DataType == MetaDataType.VarChar || metaField.DataType == MetaDataType.NVarChar || metaField.DataType == MetaDataType.Email || metaField.DataType == MetaDataType.ShortString || metaField.DataType == MetaDataType.LongHtmlString || metaField.DataType == MetaDataType.LongString || metaField.DataType == MetaDataType.URL);
		}

		#endregion

		#region Regexp for Resolving Script Active Tags

		const RegexOptions _ActiveFieldRegexOptions = RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline;
		/// <summary>
		/// Matches "[%=", a word-character name, an optional parenthesised and comma-separated
		/// parameter list, then "=%]". IgnoreCase lets tag names be written in any case, matching
		/// the case-insensitive dispatch above.
		/// </summary>
		static readonly Regex _ActiveFieldRegex = new Regex(@"\[%=(?<Name>\w+)(\(((\s*(?<Param>((\""[^\""]+\"")|([\w@]+)))\s*),?)*\))?=%\]", _ActiveFieldRegexOptions);

		#endregion
	}
}
