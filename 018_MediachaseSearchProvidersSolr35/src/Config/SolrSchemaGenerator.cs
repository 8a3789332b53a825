/*
 * Builds the schema.xml text for Solr field definitions and copyField directives from the catalog
 * metadata. GetCatalogEntryMetaFields walks the meta-class tree from "CatalogEntry" and yields
 * each metafield once. GenerateCatalogConfiguration keeps only fields that pass
 * IncludeFieldInConfig, groups them by lower-cased name, then writes field elements, a closing
 * fields tag and copyField elements, in that order. The static TypeMapping decides each field's
 * Solr type and multiValued flag. Same-named metafields that disagree on type or multiValued
 * produce an error comment instead of a field; disagreement on indexing or storing produces a
 * warning, and the union of the flags is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Search.Extensions;

namespace Mediachase.Search.Providers.Solr35.Config
{
	/// <summary>
	/// Provides methods to generate a Solr schema fields configuration from a Mediachase catalog metadata configuration.
	/// </summary>
	internal static class SolrSchemaGenerator
	{
		/// <summary>
		/// Mapping of Mediachase metadata types to Solr data types.
		/// </summary>
		static readonly Dictionary<MetaDataType, SolrType> TypeMapping;

		static SolrSchemaGenerator()
		{
			// Several metadata types share one SolrType instance; TokenizedName is null where a
			// type has no tokenized variant, so SolrTokenizeField falls back to Name.
			SolrType typeBoolean, typeInt, typeLong, typeFloat, typeDouble, typeDateTime, typeString,
				typeEmail, typeUrl, typeHtml, typeTarget;

			typeBoolean = new SolrType("boolean", null, false);
			typeInt = new SolrType("tint", null, false);
			typeLong = new SolrType("tlong", null, false);
			typeFloat = new SolrType("tfloat", null, false);
			typeDouble = new SolrType("tdouble", null, false);
			typeDateTime = new SolrType("tdate", null, false);
			typeString = new SolrType("string", "text", false);
			typeEmail = new SolrType("string_email", null, false);
			typeUrl = new SolrType("string_url", null, false);
			typeHtml = new SolrType("string", "text_html", false);
			// Same names as typeString but multiValued, so dictionary and enum multi-value fields
			// and StringDictionary become multi-valued Solr fields.
			typeTarget = new SolrType("string", "text", true);

			// Add throws on a repeated key, so each MetaDataType may appear only once; a type left
			// out here makes every Solr* predicate false, which drops fields of that type from the
			// output.
			TypeMapping = new Dictionary<MetaDataType, SolrType>();
			TypeMapping.Add(MetaDataType.BigInt, typeLong);
			TypeMapping.Add(MetaDataType.Bit, typeBoolean);
			TypeMapping.Add(MetaDataType.Char, typeString);
			TypeMapping.Add(MetaDataType.DateTime, typeDateTime);
			TypeMapping.Add(MetaDataType.Decimal, typeDouble);
			TypeMapping.Add(MetaDataType.Float, typeDouble);
			TypeMapping.Add(MetaDataType.Int, typeInt);
			TypeMapping.Add(MetaDataType.Money, typeDouble);
			TypeMapping.Add(MetaDataType.NChar, typeString);
			TypeMapping.Add(MetaDataType.NText, typeString);
			TypeMapping.Add(MetaDataType.NVarChar, typeString);
			TypeMapping.Add(MetaDataType.Real, typeFloat);
			TypeMapping.Add(MetaDataType.UniqueIdentifier, typeString);
			TypeMapping.Add(MetaDataType.SmallDateTime, typeDateTime);
			TypeMapping.Add(MetaDataType.SmallInt, typeInt);
			TypeMapping.Add(MetaDataType.SmallMoney, typeFloat);
			TypeMapping.Add(MetaDataType.Text, typeString);
			TypeMapping.Add(MetaDataType.TinyInt, typeInt);
			TypeMapping.Add(MetaDataType.VarChar, typeString);
			TypeMapping.Add(MetaDataType.Numeric, typeDouble);
			TypeMapping.Add(MetaDataType.Sysname, typeString);
			TypeMapping.Add(MetaDataType.Integer, typeInt);
			TypeMapping.Add(MetaDataType.Boolean, typeBoolean);
			TypeMapping.Add(MetaDataType.Date, typeDateTime);
			TypeMapping.Add(MetaDataType.Email, typeEmail);
			TypeMapping.Add(MetaDataType.URL, typeUrl);
			TypeMapping.Add(MetaDataType.ShortString, typeString);
			TypeMapping.Add(MetaDataType.LongString, typeString);
			TypeMapping.Add(MetaDataType.LongHtmlString, typeHtml);
			TypeMapping.Add(MetaDataType.DictionarySingleValue, typeString);
			TypeMapping.Add(MetaDataType.DictionaryMultiValue, typeTarget);
			TypeMapping.Add(MetaDataType.EnumSingleValue, typeString);
			TypeMapping.Add(MetaDataType.EnumMultiValue, typeTarget);
			TypeMapping.Add(MetaDataType.StringDictionary, typeTarget);
		}

		/// <summary>
		/// Generates the complete fields configuration for a Mediachase catalog metadata configuration.
		/// </summary>
		/// <param name="catalogContext">The Mediachase data context for the catalog metadata.</param>
		/// <returns>The fields configuration.</returns>
		public static string GenerateCatalogConfiguration(MetaDataContext catalogContext)
		{
			// Grouping by the lower-cased name merges, for example, "Color" on one class and
			// "color" on another into the single key "color". Enumerating the lazy field iterator
			// happens here, inside ToDictionary.
			Dictionary<string, List<MetaField>> fieldGroups = (
				from f in GetCatalogEntryMetaFields(catalogContext)
				where IncludeFieldInConfig(f)
				group f by f.Name.ToLowerInvariant() into grp
				select grp)
				.ToDictionary(grp => grp.Key, grp => grp.ToList());

			StringBuilder builder = new StringBuilder();

			builder.AppendLine("<!-- Begin Generated schema.xml Content -->");
			AppendFieldConfiguration(builder, fieldGroups);
			// Only the closing fields tag is written, so the generated text starts inside an
			// already opened fields element and ends with the copyField section after it.
			builder.AppendLine("  </fields>");
			AppendCopyFieldConfiguration(builder, fieldGroups);
			builder.AppendLine("<!-- End Generated schema.xml Content -->");

			return builder.ToString();
		}

		private static void AppendFieldConfiguration(StringBuilder builder, Dictionary<string, List<MetaField>> fieldGroups)
		{
			// Keys are sorted so the output order is stable; "displayname" gets no field element
			// here, but it is still considered for a copyField in AppendCopyFieldConfiguration.
			foreach (var fieldGroup in fieldGroups.OrderBy(kv => kv.Key).Where(kv => !string.Equals(kv.Key, "displayname", StringComparison.OrdinalIgnoreCase)))
			{
				string fieldName = fieldGroup.Key;
				// Each Distinct list has one entry when all same-named fields agree and two (true
				// and false) when they disagree.
				List<bool> indexValues = fieldGroup.Value.Select(f => SolrIndexField(f)).Distinct().ToList();
				List<bool> storeValues = fieldGroup.Value.Select(f => SolrStoreField(f)).Distinct().ToList();
				// The indexer cannot miss here, because IncludeFieldInConfig only lets through
				// fields whose DataType is in TypeMapping. Example: an Int field yields "tint", a
				// tokenized NVarChar field yields "text".
				List<string> fieldTypeValues = fieldGroup.Value.Select(f => SolrTokenizeField(f) ? TypeMapping[f.DataType].TokenizedName : TypeMapping[f.DataType].Name).Distinct().ToList();
				List<bool> multiValuedValues = fieldGroup.Value.Select(f => TypeMapping[f.DataType].MultiValued).Distinct().ToList();
				List<bool> searchableValues = fieldGroup.Value.Select(f => SolrIncludeInDefaultSearch(f)).Distinct().ToList();

				// A type or multiValued clash, such as "tint" on one class and "string" on
				// another, cannot be merged into one element.
				if (fieldTypeValues.Count > 1 || multiValuedValues.Count > 1)
				{
					// Error!
					AppendFieldConflictError(builder, fieldName, fieldTypeValues, indexValues, storeValues, multiValuedValues);
				}
				else
				{
					// Disagreement resolves toward true: one indexed and one unindexed field named
					// "size" give indexed = true.
					bool indexed = indexValues.Any(b => b);
					bool stored = storeValues.Any(b => b);

					if (indexValues.Count > 1 || storeValues.Count > 1)
					{
						// Warning!
						bool indexConflict = indexValues.Count > 1;
						bool storeConflict = storeValues.Count > 1;

						AppendFieldConflictWarning(builder, fieldName, indexConflict, storeConflict);
					}

					builder.Append("    ");
					// Single cannot throw, because the error branch took every group with more
					// than one type or multiValued value.
					AppendFieldElement(builder, fieldName, 
						fieldTypeValues.Single(), 
						indexed,
						stored,
						multiValuedValues.Single());
				}
			}

			// A catch-all dynamic field sends every field without its own element to the "ignored"
			// type.
			builder.AppendLine("    <dynamicField name=\"*\" type=\"ignored\"/>");
		}

		private static void AppendCopyFieldConfiguration(StringBuilder builder, Dictionary<string, List<MetaField>> fieldGroups)
		{
			// The "code" field is always copied into the default search field first, whatever the
			// metadata says.
			AppendCopyFieldElement(builder.Append("  "), "code");
			foreach (var fieldGroup in fieldGroups.OrderBy(kv => kv.Key))
			{
				string fieldName = fieldGroup.Key;
				List<bool> searchableValues = fieldGroup.Value.Select(f => SolrIncludeInDefaultSearch(f)).Distinct().ToList();

				// Mixed searchable flags only warn; any true value below still emits the
				// copyField.
				if (searchableValues.Count > 1)
				{
					// Warning
					AppendCopyFieldConflictWarning(builder, fieldName);
				}

				if (searchableValues.Any(b => b))
				{
					AppendCopyFieldElement(builder.Append("  "), fieldName);
				}
			}
		}

		private static void AppendFieldElement(StringBuilder builder,
			string fieldName,
			string fieldType,
			bool indexed,
			bool stored,
			bool multiValued)
		{
			// XElement.ToString renders a single element such as <field name="size" type="tint"
			// indexed="true" stored="false" multiValued="false" /> and escapes attribute values.
			XElement fieldElement = new XElement("field",
				new XAttribute("name", fieldName),
				new XAttribute("type", fieldType),
				new XAttribute("indexed", indexed ? "true" : "false"),
				new XAttribute("stored", stored ? "true" : "false"),
				new XAttribute("multiValued", multiValued ? "true" : "false"));

			builder.AppendLine(fieldElement.ToString());
		}

		private static void AppendCopyFieldElement(StringBuilder builder, string fieldName)
		{
			const string sourceAttr = "source";
			const string destAttr = "dest";
			const string tagName = "copyField";
			// Every searchable field is copied into the one "_content" destination.
			const string copyFieldDest = "_content";

			XElement fieldElement = new XElement(tagName,
				new XAttribute(sourceAttr, fieldName),
				new XAttribute(destAttr, copyFieldDest));

			builder.AppendLine(fieldElement.ToString());
		}

		private static void AppendFieldConflictError(StringBuilder builder, string fieldName,
			List<string> fieldTypeValues,
			List<bool> indexValues,
			List<bool> storeValues,
			List<bool> multiValuedValues)
		{
			// The error comment lists every combination of the conflicting values; two types with
			// single index, store and multiValued values give two candidate elements, each
			// followed by an empty line.
			builder.AppendFormat("    <!-- ERROR: There are multiple catalog entry metafields named '{0}' with conflicting indexing configuration.", fieldName).AppendLine()
				.AppendFormat("         Metafields named '{0}' will not be indexed or stored unless a matching field element is manually added.", fieldName).AppendLine();

			builder.AppendLine("        Possible configurations:");
			// Nested loops form the cartesian product of all four lists, sorted so false comes
			// before true.
			foreach (var typeName in fieldTypeValues.OrderBy(x=>x))
			{
				foreach (var isIndex in indexValues.OrderBy(x => x))
				{
					foreach (var isStored in storeValues.OrderBy(x => x))
					{
						foreach (var multiValued in multiValuedValues.OrderBy(x => x))
						{
							AppendFieldElement(builder.Append("        "), fieldName, typeName, isIndex, isStored, multiValued);
							builder.AppendLine();
						}
					}
				}
			}
			builder.AppendLine("    -->");
		}

		private static void AppendFieldConflictWarning(StringBuilder builder, string fieldName,
			bool indexConflict, bool storeConflict)
		{
			builder.AppendFormat("    <!-- WARNING: There are multiple catalog entry metafields named '{0}' with conflicting indexing configurations.", fieldName).AppendLine();
			// Only one explanatory line is written; the both-conflicts case is checked first so it
			// is not reported as an index-only conflict.
			if (indexConflict && storeConflict)
			{
				builder.AppendFormat("        The values of all metafields named '{0}' will be indexed and stored, even though some metafields with this name are configured not to be.", fieldName).AppendLine();
			}
			else if (indexConflict)
			{
				builder.AppendFormat("        The values of all metafields named '{0}' will be indexed, even though some metafields with this name are configured not to be.", fieldName).AppendLine();
			}
			else if (storeConflict)
			{
				builder.AppendFormat("        The values of all metafields named '{0}' will be stored, even though some metafields with this name are configured not to be.", fieldName).AppendLine();
			}
			builder.AppendLine("    -->");
		}

		private static void AppendCopyFieldConflictWarning(StringBuilder builder, string fieldName)
		{
			builder.AppendFormat("    <!-- WARNING: There are multiple catalog entry metafields named '{0}' with conflicting indexing configurations.", fieldName).AppendLine()
				.AppendFormat("        The values of all metafields named '{0}' will be added to the _content field, even though some metafields with this name are configured not to be.", fieldName)
				.AppendLine("    -->");
		}

		/// <summary>
		/// Immutable description of how one metadata type maps to Solr: plain type name, optional
		/// tokenized type name, and whether the field holds multiple values.
		/// </summary>
		private class SolrType
		{
			public string Name { get; private set; }
			public string TokenizedName { get; private set; }
			public bool MultiValued { get; private set; }
			public SolrType(string name, string tokenizedName, bool multiValued)
			{
				Name = name;
				TokenizedName = tokenizedName;
				MultiValued = multiValued;
			}
		}

		private static bool IncludeFieldInConfig(MetaField field)
		{
			// A field is emitted if it is indexed, stored or searchable; each of these already
			// requires a mapped DataType, so unmapped types never reach the grouping.
			return SolrIndexField(field) || SolrStoreField(field) || SolrIncludeInDefaultSearch(field);
		}

		private static bool SolrIndexField(MetaField field)
		{
			// Sortable fields are indexed even if not searchable, since Solr can sort only on
			// indexed fields.
			return (field.SafeAllowSearch || 
				field.IsIndexSortable()) &&
				TypeMapping.ContainsKey(field.DataType);
		}

		private static bool SolrStoreField(MetaField field)
		{
			return field.IsIndexStored() && TypeMapping.ContainsKey(field.DataType);
		}

		private static bool SolrTokenizeField(MetaField field)
		{
			SolrType solrType;
			// Short-circuits to false for types without a tokenized variant, so a tokenized Int
			// field still maps to "tint".
			return field.IsIndexTokenized() &&
				TypeMapping.TryGetValue(field.DataType, out solrType) &&
				solrType.TokenizedName != null;
		}

		private static bool SolrIncludeInDefaultSearch(MetaField field)
		{
			return field.IsIncludedInDefaultSearch() && TypeMapping.ContainsKey(field.DataType);
		}

		private static IEnumerable<MetaField> GetCatalogEntryMetaFields(MetaDataContext catalogContext)
		{
			// Do a breadth-first recursion through the class hierarchy under CatalogEntry, 
			// retrieving any metafields we encounter along the way.
			Queue<string> classNameQueue = new Queue<string>();
			// Both sets hold Ids: the class set stops a class reached by two paths from being
			// expanded twice, and the field set makes a metafield shared by several classes come
			// out once.
			HashSet<int> processedClasses = new HashSet<int>();
			HashSet<int> processedFields = new HashSet<int>();
			classNameQueue.Enqueue("CatalogEntry");

			while (classNameQueue.Count > 0)
			{
				string className = classNameQueue.Dequeue();
				// A name that does not load to a class is skipped rather than stopping the walk.
				MetaClass metaClass = MetaClass.Load(catalogContext, className);
				if (metaClass != null && !processedClasses.Contains(metaClass.Id))
				{
					processedClasses.Add(metaClass.Id);

					// Do the breadth-first recursion thing with child classes
					foreach (MetaClass childClass in metaClass.ChildClasses)
					{
						// Children are queued and processed after the current level, giving
						// breadth-first order; the class's own fields are yielded before any
						// child's.
						classNameQueue.Enqueue(childClass.Name);
					}

					// Find all MetaFields in the class and return them
					foreach (MetaField field in metaClass.MetaFields)
					{
						if (!processedFields.Contains(field.Id))
						{
							processedFields.Add(field.Id);
							// Yielding lazily means the traversal runs only while the caller
							// enumerates the results.
							yield return field;
						}
					}
				}
			}
		}
	}
}
