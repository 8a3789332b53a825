using System;
using System.ComponentModel;
using System.Data;
using System.Text.Json.Serialization;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Storage;
using Mediachase.BusinessFoundation.Data.Business;
using System.Linq;
using System.Collections.Generic;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Stores information about line items in an order.
	/// </summary>
	[Serializable]
	public class LineItemCollection : MetaStorageCollectionBase<LineItem>
	{
		private OrderForm _Parent;
		/// <summary>
		/// Both attributes are needed so that neither Newtonsoft.Json nor System.Text.Json writes
		/// the parent back-reference.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		[JsonIgnore]
		public OrderForm Parent
		{
			get
			{
				return _Parent;
			}
		}

		/// <summary>
		/// The items receive the form, and the collection records it for later adds.
		/// </summary>
		internal void SetParent(OrderForm form)
		{
			_Parent = form;
			foreach (LineItem li in this)
			{
				li.SetParent(form);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineItemCollection"/> class.
		/// </summary>
		/// <param name="parent">The form that will be the parent of this line item collection.</param>
		public LineItemCollection(OrderForm parent)
		{
			_Parent = parent;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LineItemCollection"/> class with an empty parent.
		/// </summary>
		public LineItemCollection()
		{
		}

		/// <summary>
		/// Adds a new line item to the collection.
		/// </summary>
		/// <param name="value">Line item class instance.</param>
		/// <returns>Index of the line item in the collection.</returns>
		public override int Add(LineItem value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			// The item takes this collection's parent before insertion. With the parameterless
			// constructor, that parent is null until SetParent is called.
			value.SetParent(_Parent);
			return base.Add(value);
		}

		/// <summary>
		/// Adds a new line item to the collection.
		/// </summary>
		/// <param name="value">Line item class instance.</param>
		/// <param name="lineItemRollup">true to rollup LineItems</param>
		/// <returns>Index of the line item in the collection.</returns>
		public virtual int Add(LineItem value, bool lineItemRollup)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			LineItem existingLineItem = null;
			foreach (LineItem lo in this)
			{
				// If this exact item is reached before any code match, its current index is
				// returned and the quantity is left unchanged.
				if (value == lo)
				{
					return IndexOf(value);
				}

				// Rollup matches on code and gift flag together, so a gift and a paid item with
				// the same code stay on separate lines. The code comparison is case-sensitive,
				// unlike in FindItemByCatalogEntryId.
				if (lo.Code == value.Code && lo.IsGift == value.IsGift)
				{
					existingLineItem = lo;
					break;
				}
			}

			// Without rollup, or when no line matches, the item is appended as a new line even if
			// its code is already present. With rollup, e.g. 2 + 3 gives one line of quantity 5.
			if (lineItemRollup && existingLineItem != null)
			{
				// add new line item quantity to the existing one.
				existingLineItem.Quantity = existingLineItem.Quantity + value.Quantity;
				return IndexOf(existingLineItem);
			}
			return Add(value);
		}

		/// <summary>
		/// Adds new <see cref="LineItem"/> to the collection.
		/// </summary>
		/// <returns>New line item instance with loaded meta-class for easy editing.</returns>
		public LineItem AddNew()
		{
			// Created through the configured class info, so the instance carries the line item
			// meta class. Add then attaches the parent.
			LineItem li = (LineItem)OrderContext.Current.LineItemClassInfo.CreateInstance();
			Add(li);
			return li;
		}

		/// <summary>
		/// Find LineItem object with specified id
		/// </summary>
		/// <param name="lineItemId">Line Item's id</param>
		/// <returns>LineItem object</returns>
		public LineItem FindItem(int lineItemId)
		{
			LineItem result = null;
			foreach (LineItem li in this)
			{
				// Returns the first match, or null when none matches.
				if (li.LineItemId == lineItemId)
				{
					result = li;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Find LineItem object with specified id
		/// </summary>
		/// <param name="catalogEntryId">Line Item CatalogEntry's id</param>
		/// <returns>LineItem object</returns>
		public LineItem FindItemByCatalogEntryId(string catalogEntryId)
		{
			LineItem result = null;
			foreach (LineItem li in this)
			{
				// Case-insensitive ordinal match on Code. Returns the first match, or null when
				// none matches.
				if (String.Compare(li.Code, catalogEntryId, StringComparison.OrdinalIgnoreCase) == 0)
				{
					result = li;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the deleted line items.
		/// </summary>
		/// <value>The deleted line items.</value>
		public IEnumerable<LineItem> DeletedLineItems
		{
			get
			{
				return DeletedList.Cast<LineItem>();
			}
		}

		/// <summary>
		/// Returns all LineItem object's IDs formatted with specified delimeter
		/// </summary>
		/// <param name="type">Type of format</param>
		/// <param name="separator">Separator</param>
		/// <returns>string</returns>
		public string GetFormattedString(int type, string separator)
		{
			string result = string.Empty;
			int count = Count;

			// 1 lists IDs, 2 codes, 3 display names, and any other type yields an empty string.
			// The separator goes only between items, e.g. IDs 4 and 7 with "; " give "4; 7".
			if (type == 1)		//LineItemIds
			{
				for (int i = 0; i < count; i++)
				{
					result += ((i < count - 1) ? this[i].LineItemId.ToString() + separator : this[i].LineItemId.ToString());
				}
			}
			else if (type == 2)	//CatalogEntryCodes
			{
				for (int i = 0; i < count; i++)
				{
					result += ((i < count - 1) ? this[i].Code + separator : this[i].Code);
				}
			}
			else if (type == 3)	//CatalogEntryNames
			{
				for (int i = 0; i < count; i++)
				{
					result += ((i < count - 1) ? this[i].DisplayName + separator : this[i].DisplayName);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			string delimeter = ",";
			string result = string.Empty;
			int count = Count;
			for (int i = 0; i < count; i++)
			{
				result += ((i < count - 1) ? this[i].LineItemId.ToString() + delimeter : this[i].LineItemId.ToString());
			}
			return result;
		}
	}
}
