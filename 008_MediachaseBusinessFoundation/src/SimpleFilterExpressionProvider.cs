/*
 * Supplies a fixed set of filter choices and keeps saved filters in memory. Saved filters are held
 * in a single static collection. The place and key arguments are ignored, so every instance, place
 * and key in the process reads and replaces the same filters. GetNewElements offers fields,
 * including an "Items" node of type MethodBlock. Asking again with that node as parent returns its
 * sub-fields. GetElementConditions then picks the operators for whichever node was chosen, looking
 * only at the node's Key.
 */
using System.Web.UI;

namespace Mediachase.BusinessFoundation
{
	public class SimpleFilterExpressionProvider : FilterExpressionProvider
	{
		#region .ctor()
		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleFilterExpressionProvider"/> class.
		/// </summary>
		public SimpleFilterExpressionProvider()
			: base()
		{
		}
		#endregion .ctor()

		#region Methods
		/// <summary>
		/// Loads the filters.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="expressionKey">The expression key.</param>
		public override FilterExpressionNodeCollection LoadFilters(string expressionPlace, string expressionKey)
		{
			// Returns the same static instance that SaveFilters last stored, not a copy, so a
			// change made by one caller is seen by all.
			return _collection;
		}

		/// <summary>
		/// Saves the filters.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="expressionKey">The expression key.</param>
		/// <param name="filters">The filters.</param>
		public override void SaveFilters(string expressionPlace, string expressionKey, FilterExpressionNodeCollection filters)
		{
			// Replaces the shared reference, so the filters last saved from any place or key win.
			_collection = filters;
		}

		/// <summary>
		/// Gets the new elements.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="parent">The parent.</param>
		public override FilterExpressionNodeCollection GetNewElements(string expressionPlace, FilterExpressionNode parent)
		{
			FilterExpressionNodeCollection collection = new FilterExpressionNodeCollection();
			// A null parent, or any parent that is not a MethodBlock, gets the top-level list.
			if (parent != null && parent.NodeType == FilterExpressionNodeType.MethodBlock)
			{
				// These keys repeat Key1 to Key3 from the top-level list. Because conditions are
				// chosen by key, "Price" (Key2) gets the same four operators as "Description".
				collection.Add(new FilterExpressionNode("Key1", "Id"));
				collection.Add(new FilterExpressionNode("Key2", "Price"));
				collection.Add(new FilterExpressionNode("Key3", "Count"));
			}
			else
			{
				collection.Add(new FilterExpressionNode("Key1", "Title"));
				collection.Add(new FilterExpressionNode("Key2", "Description"));
				collection.Add(new FilterExpressionNode("Key3", "Created"));
				collection.Add(new FilterExpressionNode("Key4", "Person"));

				FilterExpressionNode items = new FilterExpressionNode("Items", "Items");
				// Marking the node as a MethodBlock makes it a valid parent for the sub-field list
				// above.
				items.NodeType = FilterExpressionNodeType.MethodBlock;
				collection.Add(items);
			}
			return collection;
		}

		/// <summary>
		/// Gets the element conditions.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="node">The node.</param>
		public override ConditionElementCollection GetElementConditions(string expressionPlace, FilterExpressionNode node)
		{
			ConditionElementCollection collection = new ConditionElementCollection();
			// Only the node's Key is used, so node must not be null, and any key not listed yields
			// an empty collection. For example, a node with Key "Key3" gets four conditions,
			// Key3_1 through Key3_4, one of them Integer and three Text.
			switch (node.Key)
			{
				case "Key1":
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key1_1", "Equals(Text)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Integer, "Key1_2", "Equals(Int)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key1_3", "Start with(Text)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key1_4", "End with(Text)", string.Empty));
					break;
				case "Key2":
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key2_1", "Equals(Text)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Integer, "Key2_2", "Equals(Int)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key2_3", "Start with(Text)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key2_4", "End with(Text)", string.Empty));
					break;
				case "Key3":
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key3_1", "Equals(Text)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Integer, "Key3_2", "Equals(Int)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key3_3", "Start with(Text)", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Text, "Key3_4", "End with(Text)", string.Empty));
					break;
				case "Key4":
					// Select-type conditions carry their choice list in Items, which starts empty
					// here and is filled just below.
					ConditionElement ce1 = new ConditionElement(ConditionElementType.SingleSelect, "Key4_1", "Contains 1 value(SingleSelect)", string.Empty);
					ce1.Items = new ConditionSelectItemCollection();
					ce1.Items.Add(new ConditionSelectItem("1", "test for single", string.Empty));
					ce1.Items.Add(new ConditionSelectItem("2", "test 2 for single", string.Empty));
					collection.Add(ce1);

					ConditionElement ce2 = new ConditionElement(ConditionElementType.MultiSelect, "Key4_2", "Is one of(MultiSelect)", string.Empty);
					ce2.Items = new ConditionSelectItemCollection();
					ce2.Items.Add(new ConditionSelectItem("Key4_2_1", "Date for key4", string.Empty));
					ce2.Items.Add(new ConditionSelectItem("Key4_2_2", "Date for key4 2", string.Empty));
					collection.Add(ce2);
					break;
				case "Items":
					// These condition keys share the prefix Key_i_ rather than the node key
					// "Items".
					collection.Add(new ConditionElement(ConditionElementType.Integer, "Key_i_1", "Equals", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Integer, "Key_i_2", "Not Equals", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Integer, "Key_i_3", "Lesser then", string.Empty));
					collection.Add(new ConditionElement(ConditionElementType.Integer, "Key_i_4", "Greater then", string.Empty));
					break;
			}


			return collection;
		}

		/// <summary>
		/// Gets the element methods.
		/// </summary>
		/// <param name="expressionPlace">The expression place.</param>
		/// <param name="node">The node.</param>
		public override MethodElementCollection GetElementMethods(string expressionPlace, FilterExpressionNode node)
		{
			// The node and place are ignored: every call returns the same two methods, Sum and
			// Count, each naming a user control path for its editor.
			MethodElementCollection collection = new MethodElementCollection();

			MethodElement me = new MethodElement("Sum", "Sum", "Sum");
			me.CustomControlPath = "~/Controls/Sum.ascx";
			collection.Add(me);

			me = new MethodElement("Count", "Count", "Count");
			me.CustomControlPath = "~/Controls/Count.ascx";
			collection.Add(me);
			return collection;
		}
		#endregion
		/// <summary>
		/// Static and created once, so LoadFilters returns an empty collection until something is
		/// saved.
		/// </summary>
		private static FilterExpressionNodeCollection _collection = new FilterExpressionNodeCollection();
	}
}
