/*
 * Holds an editable copy of one payment method row and its child rows, and writes edits back. The
 * constructor reads the row's columns and its parameter, shipping restriction and market rows into
 * plain lists. Callers change properties or lists, then call SaveChanges. SaveChanges reloads the
 * method, works on a copy of the DTO and inserts or updates the main row. It then brings each
 * child table in line with its list in two passes, deleting rows missing from the list and then
 * updating or adding, before handing the copy to PaymentManager.SavePayment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// PaymentMethodId is fixed at construction; every other column and each list can be edited
	/// before SaveChanges.
	/// </summary>
	public class PaymentMethod
	{
		public Guid PaymentMethodId { get; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string LanguageId { get; set; }
		public string SystemKeyword { get; set; }
		public bool IsActive { get; set; }
		public bool IsDefault { get; set; }
		public string ClassName { get; set; }
		public string PaymentImplementationClassName { get; set; }
		public bool SupportsRecurring { get; set; }
		public int Ordering { get; set; }

		/// <summary>
		/// The lists start empty and are filled by the constructor. SaveChanges treats each list as
		/// the full wanted set, so removing an item deletes its row.
		/// </summary>
		public List<PaymentMethodParameter> PaymentMethodParameter { get; set; } = new List<PaymentMethodParameter>();
		public List<ShippingPaymentRestriction> ShippingPaymentRestriction { get; set; } = new List<ShippingPaymentRestriction>();
		public List<MarketId> MarketId { get; set; } = new List<MarketId>();

		/// <summary>
		/// Snapshots the row: later edits to this object do not touch the row, since SaveChanges
		/// writes them into a fresh copy of a reloaded DTO.
		/// </summary>
		public PaymentMethod(PaymentMethodDto.PaymentMethodRow paymentMethodRow)
		{
			PaymentMethodId = paymentMethodRow.PaymentMethodId;
			Name = paymentMethodRow.Name;
			Description = paymentMethodRow.Description;
			LanguageId = paymentMethodRow.LanguageId;
			SystemKeyword = paymentMethodRow.SystemKeyword;
			IsActive = paymentMethodRow.IsActive;
			IsDefault = paymentMethodRow.IsDefault;
			ClassName = paymentMethodRow.ClassName;
			PaymentImplementationClassName = paymentMethodRow.PaymentImplementationClassName;
			SupportsRecurring = paymentMethodRow.SupportsRecurring;
			Ordering = paymentMethodRow.Ordering;

			SetPaymentParameters(paymentMethodRow);
			SetShippingPaymentRestrictions(paymentMethodRow);
			SetMarketIds(paymentMethodRow);
		}

		public void SaveChanges()
		{
			// Reloads the stored method by id rather than reusing the constructor's row, passing
			// true as the second argument. If the lookup returns null, nothing is written and no
			// error is raised.
			PaymentMethodDto paymentMethodDto = PaymentManager.GetPaymentMethod(PaymentMethodId, true);

			if (paymentMethodDto is not null)
			{
				// Changes go to a copy of the loaded DTO, and only the copy is saved.
				PaymentMethodDto copiedPaymentMethodDto = (PaymentMethodDto)paymentMethodDto.Copy();

				// No row for this id means an insert: the new row gets every column plus Created
				// and Modified set to the current UTC time. Otherwise the first row is updated and
				// Created and Modified keep their values.
				if (copiedPaymentMethodDto.PaymentMethod.Rows.Count == 0)
				{
					// Create
					PaymentMethodDto.PaymentMethodRow paymentMethodRow = copiedPaymentMethodDto.PaymentMethod.NewPaymentMethodRow();
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.PaymentMethodIdColumn] = PaymentMethodId;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.NameColumn] = Name;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.DescriptionColumn] = Description;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.LanguageIdColumn] = LanguageId;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.SystemKeywordColumn] = SystemKeyword;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.IsActiveColumn] = IsActive;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.IsDefaultColumn] = IsDefault;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.ClassNameColumn] = ClassName;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.PaymentImplementationClassNameColumn] = PaymentImplementationClassName;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.SupportsRecurringColumn] = SupportsRecurring;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.OrderingColumn] = Ordering;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.CreatedColumn] = DateTime.UtcNow;
					paymentMethodRow[copiedPaymentMethodDto.PaymentMethod.ModifiedColumn] = DateTime.UtcNow;
					copiedPaymentMethodDto.PaymentMethod.Rows.Add(paymentMethodRow);
				}
				else
				{
					// Update
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.NameColumn] = Name;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.DescriptionColumn] = Description;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.LanguageIdColumn] = LanguageId;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.SystemKeywordColumn] = SystemKeyword;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.IsActiveColumn] = IsActive;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.IsDefaultColumn] = IsDefault;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.ClassNameColumn] = ClassName;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.PaymentImplementationClassNameColumn] = PaymentImplementationClassName;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.SupportsRecurringColumn] = SupportsRecurring;
					copiedPaymentMethodDto.PaymentMethod.Rows[0][copiedPaymentMethodDto.PaymentMethod.OrderingColumn] = Ordering;
				}

				// These read child rows of PaymentMethod[0], so they run after the main row
				// exists; in the insert branch that is the row just added.
				SavePaymentParameters(copiedPaymentMethodDto);
				SaveShippingRestrictions(copiedPaymentMethodDto);
				SaveMarketIds(copiedPaymentMethodDto);

				// All changes in the copy are saved together in this one call.
				PaymentManager.SavePayment(copiedPaymentMethodDto);
			}
		}

		/// <summary>
		/// Copies each child parameter row's method id, name and value into the list; with no child
		/// rows the list stays empty.
		/// </summary>
		private void SetPaymentParameters(PaymentMethodDto.PaymentMethodRow paymentMethodRow)
		{
			PaymentMethodDto.PaymentMethodParameterRow[] paymentMethodParameterRows = paymentMethodRow.GetPaymentMethodParameterRows();

			if (paymentMethodParameterRows.Any())
			{
				for (int i = 0; i < paymentMethodParameterRows.Length; i++)
				{
					PaymentMethodParameter paymentMethodParameter = new PaymentMethodParameter();
					paymentMethodParameter.Parameter = paymentMethodParameterRows[i].Parameter;
					paymentMethodParameter.PaymentMethodId = paymentMethodParameterRows[i].PaymentMethodId;
					paymentMethodParameter.Value = paymentMethodParameterRows[i].Value;
					PaymentMethodParameter.Add(paymentMethodParameter);
				}
			}
		}

		private void SetShippingPaymentRestrictions(PaymentMethodDto.PaymentMethodRow paymentMethodRow)
		{
			PaymentMethodDto.ShippingPaymentRestrictionRow[] shippingPaymentRestrictionRows = paymentMethodRow.GetShippingPaymentRestrictionRows();

			if (shippingPaymentRestrictionRows.Any())
			{
				for (int i = 0; i < shippingPaymentRestrictionRows.Length; i++)
				{
					ShippingPaymentRestriction shippingPaymentRestriction = new ShippingPaymentRestriction();
					shippingPaymentRestriction.PaymentMethodId = shippingPaymentRestrictionRows[i].PaymentMethodId;
					shippingPaymentRestriction.ShippingMethodId = shippingPaymentRestrictionRows[i].ShippingMethodId;
					shippingPaymentRestriction.RestrictShippingMethods = shippingPaymentRestrictionRows[i].RestrictShippingMethods;
					ShippingPaymentRestriction.Add(shippingPaymentRestriction);
				}
			}
		}

		/// <summary>
		/// Each market row's string id is cast to MarketId.
		/// </summary>
		private void SetMarketIds(PaymentMethodDto.PaymentMethodRow paymentMethodRow)
		{
			PaymentMethodDto.MarketPaymentMethodsRow[] marketPaymentMethodsRows = paymentMethodRow.GetMarketPaymentMethodsRows();

			if (marketPaymentMethodsRows.Any())
			{
				for (int i = 0; i < marketPaymentMethodsRows.Length; i++)
				{
					MarketId.Add((MarketId)marketPaymentMethodsRows[i].MarketId);
				}
			}
		}

		/// <summary>
		/// Stores modified parameters to the dto
		/// </summary>
		/// <param name="paymentMethodDto"></param>
		private void SavePaymentParameters(PaymentMethodDto paymentMethodDto)
		{
			// Check if values has been deleted and delete the row
			PaymentMethodDto.PaymentMethodParameterRow[] paymentMethodParameterRows = paymentMethodDto.PaymentMethod[0].GetPaymentMethodParameterRows();

			// First pass: a row is kept only when some list item has the same method id and
			// parameter name, compared as strings ignoring case; every other row is marked
			// deleted.
			foreach (PaymentMethodDto.PaymentMethodParameterRow paymentMethodParameterRow in paymentMethodParameterRows)
			{
				// Check if param is already there
				bool found = false;
				foreach (PaymentMethodParameter paymentMethodParameter in PaymentMethodParameter)
				{
					if (string.Compare(paymentMethodParameter.PaymentMethodId.ToString(), paymentMethodParameterRow.PaymentMethodId.ToString(), true) == 0)
					{
						if (string.Compare(paymentMethodParameter.Parameter, paymentMethodParameterRow.Parameter, true) == 0)
						{
							found = true;
							break;
						}
					}
				}

				// If not found - mark the row for deletion
				if (found == false)
				{
					// Delete marks a row loaded from storage as deleted so the save removes it; a
					// row added but not yet saved is dropped at once.
					paymentMethodParameterRow.Delete();
				}
			}

			// Update updated rows and add new ones

			// Refetch the rows in case we deleted any
			paymentMethodParameterRows = paymentMethodDto.PaymentMethod[0].GetPaymentMethodParameterRows();
			// Second pass: each list item updates the matching row or, when none matches, adds a
			// row. Example: stored rows A and B with list items A and C end as A updated, B
			// deleted and C added.
			for (int j = 0; j < PaymentMethodParameter.Count; j++)
			{
				// Check if param is already there
				bool found = false;
				// The array was fetched before this loop, so rows added here are never matched. A
				// name listed twice therefore adds two rows, while an existing row matched twice
				// keeps the later Value.
				foreach (PaymentMethodDto.PaymentMethodParameterRow paymentMethodParameterRow in paymentMethodParameterRows)
				{
					if (string.Compare(PaymentMethodParameter[j].PaymentMethodId.ToString(), paymentMethodParameterRow.PaymentMethodId.ToString(), true) == 0)
					{
						if (string.Compare(PaymentMethodParameter[j].Parameter, paymentMethodParameterRow.Parameter, true) == 0)
						{
							// A null Value leaves an existing row's stored value unchanged, while
							// a new row takes the null as is.
							if (PaymentMethodParameter[j].Value != null)
							{
								paymentMethodParameterRow.Value = PaymentMethodParameter[j].Value;
							}
							found = true;
							break;
						}
					}
				}

				if (found == false)
				{
					// Create a new one
					PaymentMethodDto.PaymentMethodParameterRow newRow = paymentMethodDto.PaymentMethodParameter.NewPaymentMethodParameterRow();
					// New rows take this method's id, not the item's own PaymentMethodId.
					newRow.PaymentMethodId = PaymentMethodId;
					newRow.Parameter = PaymentMethodParameter[j].Parameter;
					newRow.Value = PaymentMethodParameter[j].Value;
					paymentMethodDto.PaymentMethodParameter.Rows.Add(newRow);
				}
			}
		}

		/// <summary>
		/// Stores modified shipping restrictions to the dto
		/// </summary>
		/// <param name="paymentMethodDto"></param>
		private void SaveShippingRestrictions(PaymentMethodDto paymentMethodDto)
		{
			// Check if values has been deleted and delete the row
			PaymentMethodDto.ShippingPaymentRestrictionRow[] shippingPaymentRestrictionRows = paymentMethodDto.PaymentMethod[0].GetShippingPaymentRestrictionRows();

			// Rows match only when shipping method id, payment method id and
			// RestrictShippingMethods all agree. Changing the flag on an item therefore deletes
			// the old row and adds a new one rather than updating it.
			foreach (PaymentMethodDto.ShippingPaymentRestrictionRow shippingPaymentRestrictionRow in shippingPaymentRestrictionRows)
			{
				// Check if param is already there
				bool found = false;
				foreach (ShippingPaymentRestriction shippingPaymentRestriction in ShippingPaymentRestriction)
				{
					if (string.Compare(shippingPaymentRestriction.ShippingMethodId.ToString(), shippingPaymentRestrictionRow.ShippingMethodId.ToString(), true) == 0)
					{
						if (string.Compare(shippingPaymentRestriction.PaymentMethodId.ToString(), shippingPaymentRestrictionRow.PaymentMethodId.ToString(), true) == 0)
						{
							if (string.Compare(shippingPaymentRestriction.RestrictShippingMethods.ToString(), shippingPaymentRestrictionRow.RestrictShippingMethods.ToString(), true) == 0)
							{
								found = true;
								break;
							}
						}
					}
				}

				// If not found - mark the row for deletion
				if (found == false)
				{
					// Marks the unmatched restriction row deleted, in the same way as in the
					// parameter pass.
					shippingPaymentRestrictionRow.Delete();
				}
			}

			// Update updated rows and add new ones

			// Refetch the rows in case we deleted any
			shippingPaymentRestrictionRows = paymentMethodDto.PaymentMethod[0].GetShippingPaymentRestrictionRows();
			// A matching row needs no update, because every stored field is part of the match.
			for (int j = 0; j < ShippingPaymentRestriction.Count; j++)
			{
				// Check if param is already there
				bool found = false;
				foreach (PaymentMethodDto.ShippingPaymentRestrictionRow shippingPaymentRestrictionRow in shippingPaymentRestrictionRows)
				{
					if (string.Compare(ShippingPaymentRestriction[j].PaymentMethodId.ToString(), shippingPaymentRestrictionRow.PaymentMethodId.ToString(), true) == 0)
					{
						if (string.Compare(ShippingPaymentRestriction[j].ShippingMethodId.ToString(), shippingPaymentRestrictionRow.ShippingMethodId.ToString(), true) == 0)
						{
							if (string.Compare(ShippingPaymentRestriction[j].RestrictShippingMethods.ToString(), shippingPaymentRestrictionRow.RestrictShippingMethods.ToString(), true) == 0)
							{
								found = true;
								break;
							}
						}
					}
				}

				if (found == false)
				{
					// Create a new one
					PaymentMethodDto.ShippingPaymentRestrictionRow newRow = paymentMethodDto.ShippingPaymentRestriction.NewShippingPaymentRestrictionRow();
					// New rows take this method's id, not the item's own PaymentMethodId.
					newRow.PaymentMethodId = PaymentMethodId;
					newRow.ShippingMethodId = ShippingPaymentRestriction[j].ShippingMethodId;
					newRow.RestrictShippingMethods = ShippingPaymentRestriction[j].RestrictShippingMethods;
					paymentMethodDto.ShippingPaymentRestriction.Rows.Add(newRow);
				}
			}
		}

		/// <summary>
		/// Stores modified market ids to the dto
		/// </summary>
		/// <param name="paymentMethodDto"></param>
		private void SaveMarketIds(PaymentMethodDto paymentMethodDto)
		{
			// Check if values has been deleted and delete the row
			PaymentMethodDto.MarketPaymentMethodsRow[] marketPaymentMethodsRows = paymentMethodDto.PaymentMethod[0].GetMarketPaymentMethodsRows();

			// Market rows are kept when the item's string form equals the row's market id,
			// ignoring case, and the row belongs to this method.
			foreach (PaymentMethodDto.MarketPaymentMethodsRow marketPaymentMethodsRow in marketPaymentMethodsRows)
			{
				// Check if param is already there
				bool found = false;
				foreach (MarketId marketId in MarketId)
				{
					if (string.Compare(marketId.ToString(), marketPaymentMethodsRow.MarketId, true) == 0)
					{
						if (string.Compare(PaymentMethodId.ToString(), marketPaymentMethodsRow.PaymentMethodId.ToString(), true) == 0)
						{
							found = true;
							break;
						}
					}
				}

				// If not found - mark the row for deletion
				if (found == false)
				{
					marketPaymentMethodsRow.Delete();
				}
			}

			// Update updated rows and add new ones

			// Refetch the rows in case we deleted any
			marketPaymentMethodsRows = paymentMethodDto.PaymentMethod[0].GetMarketPaymentMethodsRows();
			// As with parameters, rows added in this loop are not in the fetched array, so a
			// market listed twice adds two rows.
			for (int j = 0; j < MarketId.Count; j++)
			{
				// Check if param is already there
				bool found = false;
				foreach (PaymentMethodDto.MarketPaymentMethodsRow marketPaymentMethodsRow in marketPaymentMethodsRows)
				{
					// This pass compares through MarketId.Equals on a MarketId built from the row,
					// while the delete pass compares strings ignoring case.
					if (MarketId[j].Equals(new MarketId(marketPaymentMethodsRow.MarketId)))
					{
						if (string.Compare(PaymentMethodId.ToString(), marketPaymentMethodsRow.PaymentMethodId.ToString(), true) == 0)
						{
							found = true;
							break;
						}
					}
				}

				if (found == false)
				{
					// Create a new one
					PaymentMethodDto.MarketPaymentMethodsRow newRow = paymentMethodDto.MarketPaymentMethods.NewMarketPaymentMethodsRow();
					newRow.PaymentMethodId = PaymentMethodId;
					// The new row stores the MarketId's Value as its market id.
					newRow.MarketId = MarketId[j].Value;
					paymentMethodDto.MarketPaymentMethods.Rows.Add(newRow);
				}
			}
		}
	}
}
