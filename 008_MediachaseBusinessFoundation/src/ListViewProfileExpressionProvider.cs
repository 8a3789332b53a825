/*
 * Translates the filters of a stored list view profile into the expression-node tree edited by the
 * filter UI, and back again, and describes which fields and conditions that UI may offer.
 * LoadFilters and SaveFilters both split the expression place with ReadInnerKeys and load the
 * profile for the class, view and place. They then run the recursive ConvertElementToNode or
 * ConvertNodeToElement pair over the tree of And/Or blocks and leaf conditions. Each leaf node
 * carries a key of the form "Class:fieldPath", and GetMetaFieldName reads back the part after the
 * colon; dotted paths walk aggregation fields into nested classes. GetElementConditions builds the
 * condition catalog for each data type. FindConditionElement picks one of its entries when
 * loading, and ConvertNodeToElement maps that entry's key back to a filter element type or
 * template when saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation.Core.Business;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Expression Provider for ListViewProfiles.
	/// </summary>
	public class ListViewProfileExpressionProvider : FilterExpressionProvider
	{
		#region Consts
		/// <summary>
		/// The is true.
		/// </summary>
		protected const string Boolean_IsTrue = "IsTrue";

		/// <summary>
		/// The is false.
		/// </summary>
		protected const string Boolean_IsFalse = "IsFalse";

		/// <summary>
		/// Today.
		/// </summary>
		protected const string DateTime_Today = "Today";

		/// <summary>
		/// Yesterday.
		/// </summary>
		protected const string DateTime_Yesterday = "Yesterday";

		/// <summary>
		/// This week.
		/// </summary>
		protected const string DateTime_ThisWeek = "ThisWeek";

		/// <summary>
		/// Last week.
		/// </summary>
		protected const string DateTime_LastWeek = "LastWeek";

		/// <summary>
		/// This month.
		/// </summary>
		protected const string DateTime_ThisMonth = "ThisMonth";

		/// <summary>
		/// Last month.
		/// </summary>
		protected const string DateTime_LastMonth = "LastMonth";

		/// <summary>
		/// This year.
		/// </summary>
		protected const string DateTime_ThisYear = "ThisYear";

		/// <summary>
		/// Last year.
		/// </summary>
		protected const string DateTime_LastYear = "LastYear";
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ListViewProfileExpressionProvider"/> class.
		/// </summary>
		public ListViewProfileExpressionProvider()
		{
		}

		#region GetNodeKey
		/// <summary>
		/// Gets the node key.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		/// <param name="metaField">The meta field.</param>
		/// <returns></returns>
		protected string GetNodeKey(string prefix, MetaField metaField)
		{
			// Delegates to the string overload using the field's own meta class. A field reached
			// through an aggregation therefore gets the aggregated class name before the colon,
			// not the root class name.
			if (metaField == null)
				throw new ArgumentNullException("metaField");

			return GetNodeKey(prefix, metaField.Name, metaField.MetaClass.Name);
		}

		/// <summary>
		/// Gets the node key.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		/// <param name="metaFieldName">Name of the meta field.</param>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns></returns>
		protected string GetNodeKey(string prefix, string metaFieldName, string metaClassName)
		{
			// Joins class, colon, prefix and field name: class "Contact", prefix "Address." and
			// field "City" give "Contact:Address.City". Nothing escapes a colon inside the names,
			// and only the segment after the first colon is read back.
			return metaClassName + ":" + prefix + metaFieldName;
		}

		/// <summary>
		/// Gets the name of the meta field.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns></returns>
		protected string GetMetaFieldName(FilterExpressionNode node)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			// Returns the second colon-separated segment, so "Contact:Address.City" yields
			// "Address.City". A key without a colon makes index 1 out of range and throws
			// IndexOutOfRangeException.
			return node.Key.Split(':')[1];
		}

		#endregion

		#region ConvertElementToNode
		/// <summary>
		/// Converts the element to node.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="elements">The elements.</param>
		/// <returns></returns>
		protected virtual FilterExpressionNodeCollection ConvertElementToNode(MetaClass metaClass, FilterElementCollection elements)
		{
			// Converts each top-level element in order; blocks recurse through the single-element
			// overload, so the returned collection mirrors the shape of the stored tree.
			FilterExpressionNodeCollection groups = new FilterExpressionNodeCollection();
			foreach (FilterElement element in elements)
			{
				groups.Add(ConvertElementToNode(metaClass, element));
			}
			return groups;
		}

		/// <summary>
		/// Converts the element to node.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="element">The element.</param>
		/// <returns></returns>
		protected virtual FilterExpressionNode ConvertElementToNode(MetaClass metaClass, FilterElement element)
		{
			FilterExpressionNode node = null;

			switch (element.Type)
			{
				// Block elements become block nodes keyed by the element's Uid string. Children
				// are converted with the same meta class, because a block does not change the
				// field context.
				case FilterElementType.OrBlock:
					node = new FilterExpressionNode(FilterExpressionNodeType.OrBlock, element.Uid.ToString());

					if (element.HasChildElements)
						node.ChildNodes.AddRange(this.ConvertElementToNode(metaClass, element.ChildElements));
					break;
				case FilterElementType.AndBlock:
					node = new FilterExpressionNode(FilterExpressionNodeType.AndBlock, element.Uid.ToString());

					if (element.HasChildElements)
						node.ChildNodes.AddRange(this.ConvertElementToNode(metaClass, element.ChildElements));
					break;
				// Any element that is not a block is a leaf. Its field is resolved from the Source
				// path, which may be dotted, a matching condition is chosen, and the node keeps
				// the element's raw Value.
				default:
					MetaField metaField = GetMetaFieldByName(metaClass, element.Source);
					// Throws ArgumentException when no catalog entry for the field fits the
					// element, so an element stored with an operator the catalog lacks cannot be
					// loaded.
					ConditionElement condition = FindConditionElement(metaField, element);

					// The key uses the root meta class name and an empty prefix, because Source
					// already holds the full dotted path from the root.
					node = new FilterExpressionNode(
						GetNodeKey(string.Empty, element.Source, metaClass.Name),
						GetMetaFieldFriendlyName(metaClass, element.Source),
						condition,
						element.Value);

					// An interval replaces the single value with a two-item array of start and
					// end, typed by the runtime type of the start value. For example, int start 1
					// and end 5 become an int[] {1, 5}. A null start would fail on GetType.
					if (element is IntervalFilterElement)
					{
						IntervalFilterElement ife = (IntervalFilterElement)element;
						ArrayList values = new ArrayList();
						values.Add(ife.StartOfInterval);
						values.Add(ife.EndOfInterval);
						node.Value = values.ToArray(ife.StartOfInterval.GetType());
					}

					// Reference fields carry the target class name as a node attribute, matching
					// the attribute GetNewElements puts on reference fields.
					if (metaField.IsReference)
					{
						node.Attributes = new NameValueCollection();
						node.Attributes.Add("ReferenceToMetaClassName", metaField.ReferenceToMetaClassName);
					}
					break;
			}
			return node;
		}

		/// <summary>
		/// Gets the meta field friendly name.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns></returns>
		private string GetMetaFieldFriendlyName(MetaClass metaClass, string fieldName)
		{
			// Builds the localized display name for a field path by joining each segment's
			// localized friendly name with dots. Paths follow the same rules as in
			// GetMetaFieldByName.
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			if (string.IsNullOrEmpty(fieldName))
				throw new ArgumentNullException("fieldName");

			// For example, "Address.City" localizes the root field Address, then steps into its
			// aggregated class and appends "." plus City's localized name.
			if (fieldName.Contains("."))
			{
				StringBuilder sb = new StringBuilder();
				string[] fieldNames = fieldName.Split('.');
				MetaField metaField = metaClass.Fields[fieldNames[0]];
				sb.Append(GlobalResource.GetString(metaField.FriendlyName));
				for (int i = 1; i < fieldNames.Length; i++)
				{
					// Every segment except the last must be an aggregation field; otherwise an
					// ArgumentException is thrown, carrying only the parameter name as its
					// message.
					if (metaField != null && metaField.IsAggregation)
					{
						metaField = metaField.AggregationToMetaClass.Fields[fieldNames[i]];
						sb.Append('.');
						sb.Append(GlobalResource.GetString(metaField.FriendlyName));
					}
					else
					{
						throw new ArgumentException("fieldName");
					}
				}
				return sb.ToString();
			}
			else
			{
				// A plain name looks up the field directly on the class and returns its localized
				// friendly name.
				return GlobalResource.GetString(metaClass.Fields[fieldName].FriendlyName);
			}
		}
		#endregion

		#region FindConditionElement
		/// <summary>
		/// Finds the condition element.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <param name="element">The element.</param>
		/// <returns></returns>
		protected virtual ConditionElement FindConditionElement(MetaField field, FilterElement element)
		{
			// The specialised matches run first, in a fixed order: boolean, then date templates,
			// then intervals. Only when all of them return null is the element type name matched
			// against the condition keys.
			ConditionElement condition;

			// The lookup uses the same catalog the UI offers, so the result is always one of its
			// entries, or else an exception is thrown.
			ConditionElementCollection conditions = GetElementConditions(field);

			// boolean
			condition = FindBooleanConditionElement(field, element, conditions);
			if (condition != null)
				return condition;

			// datetime
			condition = FindDateTimeConditonElement(field, element, conditions);
			if (condition != null)
				return condition;

			// between
			condition = FindBetweenConditionElement(element, conditions);
			if (condition != null)
				return condition;

			// Generic fallback: default condition keys are FilterElementType names, so an Equal
			// element matches the condition keyed "Equal".
			foreach (ConditionElement item in conditions)
			{
				if (item.Key == element.Type.ToString())
					return item;
			}

			throw new ArgumentException("Cannot find ConditionElement for '" + field.Name + "' field.");
		}

		/// <summary>
		/// Maps any interval element to the catalog's IsBetween entry when the field's type offers
		/// one, whatever the interval values are. Date templates have already been caught earlier
		/// in FindConditionElement.
		/// </summary>
		private ConditionElement FindBetweenConditionElement(FilterElement element, ConditionElementCollection conditions)
		{
			if (element is IntervalFilterElement)
			{
				foreach (ConditionElement condition in conditions)
				{
					if (condition.Key == FilterElementType.IsBetween.ToString())
						return condition;
				}
			}

			// Null tells the caller to try the next strategy. Elements that are not intervals, and
			// types without IsBetween, end here.
			return null;
		}

		/// <summary>
		/// Finds the date time conditon element.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <param name="element">The element.</param>
		/// <param name="conditions">The conditions.</param>
		/// <returns></returns>
		protected ConditionElement FindDateTimeConditonElement(MetaField field, FilterElement element, ConditionElementCollection conditions)
		{
			// Only interval elements on DateTime fields with template values qualify; plain date
			// intervals fall through to the between lookup.
			if (field.GetMetaType().McDataType == McDataType.DateTime && element is IntervalFilterElement)
			{
				if (element.ValueIsTemplate)
				{
					// Template intervals hold strings such as "{DateTime:LastWeekStart}", as
					// written by ConvertNodeToElement, so the start is cast to string. A start
					// that is not a string throws InvalidCastException.
					string startValue = (string)((IntervalFilterElement)element).StartOfInterval;
					// The first period name found in the start string wins. For
					// "{DateTime:ThisMonthStart}" only ThisMonth matches, and the catalog entry
					// with that key is returned.
					foreach (string dateCondition in new string[] { DateTime_Today, DateTime_Yesterday, DateTime_ThisWeek, DateTime_LastWeek, DateTime_ThisMonth, DateTime_LastMonth, DateTime_ThisYear, DateTime_LastYear })
					{
						if (startValue.Contains(dateCondition))
						{
							foreach (ConditionElement condition in conditions)
							{
								if (condition.Key == dateCondition)
									return condition;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Finds the boolean condition element.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <param name="element">The element.</param>
		/// <param name="conditions">The conditions.</param>
		/// <returns></returns>
		protected ConditionElement FindBooleanConditionElement(MetaField field, FilterElement element, ConditionElementCollection conditions)
		{
			// On boolean fields, equality filters map to a catalog entry chosen by position from
			// the bool value. This relies on GetElementConditions adding IsTrue at index 0 and
			// IsFalse at index 1. A Value that is not a bool throws InvalidCastException on the
			// cast.
			if (field.GetMetaType().McDataType == McDataType.Boolean && element.Type == FilterElementType.Equal)
			{
				if ((bool)element.Value)
					return conditions[0];
				else
					return conditions[1];
			}

			return null;
		}
		#endregion

		#region ConvertNodeToElement
		/// <summary>
		/// Converts the node to element.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="nodes">The nodes.</param>
		/// <returns></returns>
		protected virtual FilterElementCollection ConvertNodeToElement(MetaClass metaClass, FilterExpressionNodeCollection nodes)
		{
			// Mirrors the element-to-node pass: nodes convert in order and blocks recurse.
			FilterElementCollection elements = new FilterElementCollection();
			foreach (FilterExpressionNode node in nodes)
			{
				elements.Add(ConvertNodeToElement(metaClass, node));
			}

			return elements;
		}

		/// <summary>
		/// Converts the node to element.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="node">The node.</param>
		/// <returns></returns>
		protected virtual FilterElement ConvertNodeToElement(MetaClass metaClass, FilterExpressionNode node)
		{
			FilterElement element = null;

			switch (node.NodeType)
			{
				// Or and And nodes become block elements holding their converted children; the
				// node key is not carried over.
				case FilterExpressionNodeType.OrBlock:
					{
						element = new OrBlockFilterElement();
						if (node.HasChildNodes)
						{
							element.ChildElements.AddRange(ConvertNodeToElement(metaClass, node.ChildNodes));
						}
					}
					break;
				case FilterExpressionNodeType.AndBlock:
					{
						element = new AndBlockFilterElement();
						if (node.HasChildNodes)
						{
							element.ChildElements.AddRange(ConvertNodeToElement(metaClass, node.ChildNodes));
						}
					}
					break;
				// Leaf nodes are decoded from the chosen condition's key, and the field path comes
				// from the node key through GetMetaFieldName.
				default:
					// IsTrue and IsFalse become Equal filters with a bool value, the form
					// FindBooleanConditionElement expects on the next load.
					if (node.Condition.Key == Boolean_IsTrue)
					{
						element = new FilterElement(GetMetaFieldName(node), FilterElementType.Equal, true);
					}
					else if (node.Condition.Key == Boolean_IsFalse)
					{
						element = new FilterElement(GetMetaFieldName(node), FilterElementType.Equal, false);
					}
					else if (node.Condition.Key == DateTime_Today ||
						node.Condition.Key == DateTime_Yesterday ||
						node.Condition.Key == DateTime_ThisWeek ||
						node.Condition.Key == DateTime_LastWeek ||
						node.Condition.Key == DateTime_ThisMonth ||
						node.Condition.Key == DateTime_LastMonth ||
						node.Condition.Key == DateTime_ThisYear ||
						node.Condition.Key == DateTime_LastYear)
					{
						// Relative date conditions become template intervals. The doubled braces
						// in the format produce literal braces, so LastWeek gives start
						// "{DateTime:LastWeekStart}" and end "{DateTime:LastWeekEnd}", which
						// FindDateTimeConditonElement recognises on the next load.
						element = new IntervalFilterElement(
							GetMetaFieldName(node),
							string.Format("{{DateTime:{0}Start}}", node.Condition.Key),
							string.Format("{{DateTime:{0}End}}", node.Condition.Key)
							);
						// Marking the value as a template is what lets the date check in
						// FindDateTimeConditonElement apply to this element when it is loaded
						// again.
						element.ValueIsTemplate = true;
					}
					else if (node.Condition.Key == FilterElementType.IsBetween.ToString())
					{
						// IsBetween expects the node value to be a collection whose first two
						// items are start and end, as ConvertElementToNode produces for intervals.
						// With fewer than two items, the indexing throws.
						ArrayList values = new ArrayList((ICollection)node.Value);
						element = new IntervalFilterElement(
							GetMetaFieldName(node),
							values[0],
							values[1]
							);
					}
					else if (node.Value is string && WildcardUtil.PatternMatch((string)node.Value, "*{*:*}*"))
					{
						// String values matching the wildcard pattern of a braced, colon-separated
						// token are kept as templates. The condition key is parsed
						// case-insensitively into the operator, and a key that names no
						// FilterElementType member throws ArgumentException.
						element = new FilterElement(GetMetaFieldName(node), (FilterElementType)Enum.Parse(typeof(FilterElementType), node.Condition.Key, true), node.Value);
						element.ValueIsTemplate = true;
					}
					else
					{
						// Every remaining condition keeps the node value unchanged and uses the
						// parsed operator.
						element = new FilterElement(GetMetaFieldName(node), (FilterElementType)Enum.Parse(typeof(FilterElementType), node.Condition.Key, true), node.Value);
					}
					break;
			}

			return element;
		}

		/// <summary>
		/// Reads the inner keys.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="expressionKey">The expression key.</param>
		/// <param name="className">Name of the class.</param>
		/// <param name="placeName">Name of the place.</param>
		/// <param name="viewName">Name of the view.</param>
		protected void ReadInnerKeys(string expressionPlace, string expressionKey, out string className, out string placeName, out string viewName)
		{
			// Splits the expression place into its id and type parts with MetaViewGroupUtil; the
			// view name is simply the expression key.
			className = MetaViewGroupUtil.GetIdFromUniqueKey(expressionPlace);
			placeName = MetaViewGroupUtil.GetMetaTypeFromUniqueKey(expressionPlace);
			// The "Not_Available_Type" marker becomes an empty place name, and profiles are then
			// loaded and saved under that empty place.
			if (placeName == "Not_Available_Type")
				placeName = string.Empty;
			viewName = expressionKey;
		}
		#endregion

		#region GetElementConditions
		/// <summary>
		/// Gets the element conditions.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <returns></returns>
		protected virtual ConditionElementCollection GetElementConditions(MetaField field)
		{
			// Builds the list of conditions offered for a field, chosen by its data type. It then
			// adds null checks for nullable fields and localizes every name.
			ConditionElementCollection conditions = new ConditionElementCollection();

			switch (field.GetMetaType().McDataType)
			{
				case McDataType.Boolean:
					{
						// Order matters here: FindBooleanConditionElement takes index 0 as true
						// and index 1 as false.
						conditions.Add(new ConditionElement(ConditionElementType.Custom, Boolean_IsTrue, "Is true", string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Custom, Boolean_IsFalse, "Is false", string.Empty));
					}
					break;
				case McDataType.Decimal:
					{
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.Equal.ToString(), "Equals"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotEqual.ToString(), "Does not equal"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.GreaterThan.ToString(), "Is greater than"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.GreaterThanOrEqual.ToString(), "Is greater than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.LessThan.ToString(), "Is less than"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.LessThanOrEqual.ToString(), "Is less than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.IsBetween.ToString(), "Is between"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.In.ToString(), "Is any of"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotIn.ToString(), "Is none of"));
					}
					break;
				// DateTime first lists eight relative-period conditions keyed by the DateTime_
				// constants, then the ordinary comparisons; it offers no In or NotIn.
				case McDataType.DateTime:
					{
						conditions.Add(new ConditionElement(ConditionElementType.Custom, DateTime_Today, DateTime_Today, string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Custom, DateTime_Yesterday, DateTime_Yesterday, string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Custom, DateTime_ThisWeek, "This week", string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Custom, DateTime_LastWeek, "Last week", string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Custom, DateTime_ThisMonth, "This month", string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Custom, DateTime_LastMonth, "Last month", string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Custom, DateTime_ThisYear, "This year", string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Custom, DateTime_LastYear, "Last year", string.Empty));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.Equal.ToString(), "Equals"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotEqual.ToString(), "Does not equal"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.GreaterThan.ToString(), "Is greater than"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.GreaterThanOrEqual.ToString(), "Is greater than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.LessThan.ToString(), "Is less than"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.LessThanOrEqual.ToString(), "Is less than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.IsBetween.ToString(), "Is between"));
					}
					break;
				case McDataType.Money:
					{
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.Equal.ToString(), "Equals"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotEqual.ToString(), "Does not equal"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.GreaterThan.ToString(), "Is greater than"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.GreaterThanOrEqual.ToString(), "Is greater than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.LessThan.ToString(), "Is less than"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.LessThanOrEqual.ToString(), "Is less than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.IsBetween.ToString(), "Is between"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.In.ToString(), "Is any of"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotIn.ToString(), "Is none of"));
					}
					break;
				case McDataType.Float:
					{
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.Equal.ToString(), "Equals"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotEqual.ToString(), "Does not equal"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.GreaterThan.ToString(), "Is greater than"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.GreaterThanOrEqual.ToString(), "Is greater than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.LessThan.ToString(), "Is less than"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.LessThanOrEqual.ToString(), "Is less than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.IsBetween.ToString(), "Is between"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.In.ToString(), "Is any of"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotIn.ToString(), "Is none of"));
					}
					break;
				case McDataType.Enum:
					{
						// One item list, built from the enum's items, is shared by all four enum
						// conditions.
						ConditionSelectItemCollection items = GetEnumSelectItems(field.GetMetaType());

						conditions.Add(new ConditionElement(ConditionElementType.Select, FilterElementType.Equal.ToString(), "Equals"));
						conditions.Add(new ConditionElement(ConditionElementType.Select, FilterElementType.NotEqual.ToString(), "Does not equal"));
						conditions.Add(new ConditionElement(ConditionElementType.Select_Multiple, FilterElementType.In.ToString(), "Is any of"));
						conditions.Add(new ConditionElement(ConditionElementType.Select_Multiple, FilterElementType.NotIn.ToString(), "Is none of"));

						foreach (ConditionElement ce in conditions)
							ce.Items = items;
					}
					break;
				case McDataType.Integer:
					{
						// Integer fields use the Integer condition type for the six comparisons,
						// while between and the set conditions use the default type.
						conditions.Add(new ConditionElement(ConditionElementType.Integer, FilterElementType.Equal.ToString(), "Equals"));
						conditions.Add(new ConditionElement(ConditionElementType.Integer, FilterElementType.NotEqual.ToString(), "Does not equal"));
						conditions.Add(new ConditionElement(ConditionElementType.Integer, FilterElementType.GreaterThan.ToString(), "Is greater than"));
						conditions.Add(new ConditionElement(ConditionElementType.Integer, FilterElementType.GreaterThanOrEqual.ToString(), "Is greater than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Integer, FilterElementType.LessThan.ToString(), "Is less than"));
						conditions.Add(new ConditionElement(ConditionElementType.Integer, FilterElementType.LessThanOrEqual.ToString(), "Is less than or equal to"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.IsBetween.ToString(), "Is between"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.In.ToString(), "Is any of"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotIn.ToString(), "Is none of"));
					}
					break;
				case McDataType.Reference:
					{
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.Equal.ToString(), "Equals"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotEqual.ToString(), "Does not equal"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.In.ToString(), "Is any of"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotIn.ToString(), "Is none of"));
					}
					break;
				case McDataType.BitMask:
					{
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.Equal.ToString(), "Equals"));
						conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotEqual.ToString(), "Does not equal"));
					}
					break;
				case McDataType.String:
					{
						// Fields whose LongText attribute is true (the default is false) get only
						// the text-matching conditions. Equal, NotEqual, In and NotIn are added
						// only for ordinary strings.
						bool longText = field.Attributes.GetValue<bool>("LongText", false);
						if (!longText)
						{
							conditions.Add(new ConditionElement(ConditionElementType.Text, FilterElementType.Equal.ToString(), "Equals"));
							conditions.Add(new ConditionElement(ConditionElementType.Text, FilterElementType.NotEqual.ToString(), "Does not equal"));
						}
						conditions.Add(new ConditionElement(ConditionElementType.Text, FilterElementType.Contains.ToString(), "Contains"));
						conditions.Add(new ConditionElement(ConditionElementType.Text, FilterElementType.NotContains.ToString(), "Does not contain"));
						conditions.Add(new ConditionElement(ConditionElementType.Text, FilterElementType.StartsWith.ToString(), "Begins with"));
						conditions.Add(new ConditionElement(ConditionElementType.Text, FilterElementType.EndsWith.ToString(), "Ends with"));
						conditions.Add(new ConditionElement(ConditionElementType.Text, FilterElementType.Like.ToString(), "Is like"));
						conditions.Add(new ConditionElement(ConditionElementType.Text, FilterElementType.NotLike.ToString(), "Is not like"));
						if (!longText)
						{
							conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.In.ToString(), "Is any of"));
							conditions.Add(new ConditionElement(ConditionElementType.Default, FilterElementType.NotIn.ToString(), "Is none of"));
						}
					}
					break;
				// Data types not listed here add nothing, so such a field gets either no
				// conditions or just the two null checks.
				default:
					break;
			}

			// Nullable fields of any type get IsNull and IsNotNull appended after the
			// type-specific entries, so these never shift the boolean entries at indexes 0 and 1.
			if (field.IsNullable)
			{
				conditions.Add(new ConditionElement(ConditionElementType.Custom, "IsNull", "Is null", string.Empty));
				conditions.Add(new ConditionElement(ConditionElementType.Custom, "IsNotNull", "Is not null", string.Empty));
			}

			foreach (ConditionElement item in conditions)
			{
				// Replaces each English name given to the constructor with a resource lookup; the
				// key "Equal" is looked up as "{GlobalMetaInfo:Equal}".
				item.Name = GlobalResource.GetString("{GlobalMetaInfo:" + item.Key + "}");

				if (item.Type == ConditionElementType.Custom)
				{
					// A Custom condition whose key does not parse, case-sensitively, as a
					// FilterElementType gets an empty control path and skips resolution.
					try
					{
						FilterElementType elType = (FilterElementType)Enum.Parse(typeof(FilterElementType), item.Key);
					}
					catch
					{
						// This is custom condition, so set path and keep going
						item.CustomControlPath = string.Empty;
						continue;
					}

					string typeName = GetMetaTypeName(field);
					// Keys starting with "Not" drop that prefix, so the negated and positive
					// operations resolve the same control; a key "NotLike" would resolve as
					// "Like".
					string operation = item.Key.StartsWith("Not") ? item.Key.Substring("Not".Length) : item.Key;
					// The control path is resolved from the type name, the "Filter" purpose,
					// class, field and operation. A null result leaves CustomControlPath as it
					// was.
					ResolvedPath path = ControlPathResolver.Current.Resolve(typeName, "Filter", field.MetaClass.Name, field.Name, operation);
					if (path != null)
						item.CustomControlPath = path.Path;

					// When the catalog holds only the two null checks, meaning the type added no
					// entries, the resolved path is cleared again.
					if (field.IsNullable && conditions.Count == 2)
					{
						item.CustomControlPath = string.Empty;
					}
				}
			}

			return conditions;
		}

		/// <summary>
		/// Each enum item becomes a select item whose value is the item's Handle as a string and
		/// whose text is its localized name.
		/// </summary>
		private ConditionSelectItemCollection GetEnumSelectItems(MetaFieldType metaFieldType)
		{
			ConditionSelectItemCollection selectItems = new ConditionSelectItemCollection();

			foreach (MetaEnumItem enumItem in MetaEnum.GetItems(metaFieldType))
			{
				selectItems.Add(new ConditionSelectItem(enumItem.Handle.ToString(), GlobalResource.GetString(enumItem.Name), string.Empty));
			}

			return selectItems;
		}

		/// <summary>
		/// Maps a field to the type name used for control-path resolution. Multi-value enums are
		/// checked before plain enums, so they win when both flags are set; other types fall back
		/// to the meta type's own name.
		/// </summary>
		private string GetMetaTypeName(MetaField field)
		{
			string typeName = "";
			if (field.IsMultivalueEnum)
				typeName = "EnumMultiValue";
			else if (field.IsEnum)
				typeName = "Enum";
			else if (field.GetMetaType().McDataType == McDataType.MultiReference) //multivalue referance
				typeName = "MultiReference";
			else
				typeName = field.GetMetaType().Name;
			return typeName;
		}
		#endregion

		#region LoadFilters
		/// <summary>
		/// Loads the filters.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="expressionKey">The expression key.</param>
		/// <returns></returns>
		public override FilterExpressionNodeCollection LoadFilters(string expressionPlace, string expressionKey)
		{
			// Returns an empty collection, not null, when no profile exists for the class, view
			// and place.
			string className, placeName, viewName;
			ReadInnerKeys(expressionPlace, expressionKey, out className, out placeName, out viewName);

			// The meta class is fetched so the conversion can resolve each stored field path
			// against it.
			MetaClass metaClass = DataContext.Current.GetMetaClass(className);
			ListViewProfile profile = ListViewProfile.Load(className, viewName, placeName);
			if (profile == null)
				return new FilterExpressionNodeCollection();

			return ConvertElementToNode(metaClass, profile.Filters);
		}
		#endregion

		#region SaveFilters
		/// <summary>
		/// Saves the filters.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="expressionKey">The expression key.</param>
		/// <param name="filters">The filters.</param>
		public override void SaveFilters(string expressionPlace, string expressionKey, FilterExpressionNodeCollection filters)
		{
			string className, placeName, viewName;
			ReadInnerKeys(expressionPlace, expressionKey, out className, out placeName, out viewName);

			MetaClass metaClass = DataContext.Current.GetMetaClass(className);
			ListViewProfile profile = ListViewProfile.Load(className, viewName, placeName);
			// A view with no stored profile has nothing to save the filters into.
			if (profile == null)
				return;

			// Replaces the profile's whole filter tree with the converted nodes; the previous
			// filters are not merged in.
			profile.Filters = ConvertNodeToElement(metaClass, filters);

			// System and custom profiles are written through separate save methods, both under the
			// current user, whose id must unbox to a Guid.
			if (profile.IsSystem)
				ListViewProfile.SaveSystemProfile(className, placeName, (Guid)DataContext.Current.CurrentUserId, profile);
			else
				ListViewProfile.SaveCustomProfile(className, placeName, (Guid)DataContext.Current.CurrentUserId, profile);
		}
		#endregion

		#region GetNewElements
		/// <summary>
		/// Gets the new elements.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="parent">The parent.</param>
		/// <returns></returns>
		public override FilterExpressionNodeCollection GetNewElements(string expressionPlace, FilterExpressionNode parent)
		{
			string className, placeName, viewName;
			// Only the class and place parts matter here; the view name comes out empty and is not
			// used.
			ReadInnerKeys(expressionPlace, string.Empty, out className, out placeName, out viewName);

			List<FilterExpressionNode> collection = new List<FilterExpressionNode>();

			MetaClass metaClass = DataContext.Current.GetMetaClass(className);
			// Starts at the root class with empty key and name prefixes; each aggregation adds its
			// own prefixes during recursion.
			GetNewElements(collection, metaClass, string.Empty, string.Empty);

			// sort
			collection.Sort(delegate (FilterExpressionNode x, FilterExpressionNode y)
			{
				// Sorts the flat list by display name with string.CompareTo, so nested fields such
				// as "Address.City" sort among top-level names by their full prefixed text.
				return x.Name.CompareTo(y.Name);
			}
			);

			return new FilterExpressionNodeCollection(collection.ToArray());
		}

		/// <summary>
		/// Appends one leaf node per searchable field to the shared list. It descends into
		/// aggregated classes instead of adding the aggregation fields themselves.
		/// </summary>
		private void GetNewElements(List<FilterExpressionNode> collection, MetaClass metaClass, string keyPrefix, string namePrefix)
		{
			foreach (MetaField field in metaClass.Fields)
			{
				// Exclude aggregation fields that are used for aggregations from search
				if (!field.Attributes.ContainsKey("IsAggregation") && !field.IsBackReference && field.Name != "CreatorId" && field.Name != "ModifierId")
				{
					if (!field.IsAggregation)
					{
						// The key uses the field's own class and the accumulated dotted prefix.
						// For a City field in class X, reached through Address, the key is
						// "X:Address.City".
						FilterExpressionNode node = new FilterExpressionNode(
							GetNodeKey(keyPrefix, field),
							namePrefix + GlobalResource.GetString(field.FriendlyName));
						if (field.IsReference)
						{
							// Reference fields get the localized Reference resource text appended
							// in parentheses, plus the target class attribute.
							node.Name = node.Name + " (" + GlobalResource.GetString("{GlobalMetaInfo:Reference}") + ")";
							node.Attributes = new NameValueCollection();
							node.Attributes.Add("ReferenceToMetaClassName", field.ReferenceToMetaClassName);
						}
						collection.Add(node);
					}
					else
					{
						// Aggregation fields are not offered themselves. Instead their class's
						// fields are added, using the field name and the localized friendly name,
						// each followed by a dot, as prefixes.
						GetNewElements(
							collection,
							field.AggregationToMetaClass,
							keyPrefix + field.Name + ".",
							namePrefix + GlobalResource.GetString(field.FriendlyName) + ".");
					}
				}
			}
		}
		#endregion

		#region GetElementConditions
		/// <summary>
		/// Gets the element conditions.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="node">The node.</param>
		/// <returns></returns>
		public override ConditionElementCollection GetElementConditions(string expressionPlace, FilterExpressionNode node)
		{
			// Only leaf nodes have conditions; blocks get an empty collection.
			if (node.NodeType == FilterExpressionNodeType.Node)
			{
				string className, placeName, viewName;
				ReadInnerKeys(expressionPlace, string.Empty, out className, out placeName, out viewName);

				string fieldName = GetMetaFieldName(node);
				// The field is resolved from the place's root class. So the dotted path after the
				// colon decides which field is used, not the class name before the colon.
				MetaField field = GetMetaFieldByName(DataContext.Current.GetMetaClass(className), fieldName);

				return GetElementConditions(field);
			}
			else
			{
				return new ConditionElementCollection();
			}
		}

		/// <summary>
		/// Walks a dotted path through aggregation fields; every segment except the last must be an
		/// aggregation, or ArgumentException is thrown. For "Address.City" it returns the City
		/// field of the class that Address aggregates.
		/// </summary>
		private MetaField GetMetaFieldByName(MetaClass metaClass, string fieldName)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			if (string.IsNullOrEmpty(fieldName))
				throw new ArgumentNullException("fieldName");

			if (fieldName.Contains("."))
			{
				string[] names = fieldName.Split('.');
				MetaField metaField = metaClass.Fields[names[0]];
				for (int i = 1; i < names.Length; i++)
				{
					if (metaField != null && metaField.IsAggregation)
					{
						metaField = metaField.AggregationToMetaClass.Fields[names[i]];
					}
					else
					{
						throw new ArgumentException("fieldName");
					}
				}
				return metaField;
			}
			else
			{
				// A name without a dot is looked up directly on the given class.
				return metaClass.Fields[fieldName];
			}
		}
		#endregion

		#region GetElementMethods
		/// <summary>
		/// Gets the element methods.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="node">The node.</param>
		/// <returns></returns>
		public override MethodElementCollection GetElementMethods(string expressionPlace, FilterExpressionNode node)
		{
			// No methods are offered for any node; the returned collection is always empty.
			return new MethodElementCollection();
		}
		#endregion

	}
}
