/*
 * Shared base for order-group command handlers in the order management UI. IsEnable and Invoke
 * resolve an order group id and a customer id, let the subclass's GetOrderGroup load the group,
 * then pass it to IsCommandEnable or DoCommand. The order group id comes from the query string
 * 'id' first and the command argument second. Invoke also stores the sending CommandManager for
 * subclasses. The remaining helpers add, update and delete notes, set shipment addresses and
 * warehouse codes, and write system notes about added, changed, moved or returned items and new
 * payments; none of them saves the order.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Exceptions;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.MetaDataPlus;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Money = Mediachase.Commerce.Money;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.OrderGroupHandlers
{
	public abstract class OrderGroupCommandHandlerBase : CommandHandlerBase
	{
		/// <summary>
		/// Resolved through the service locator; subclasses use it to load and save order groups.
		/// </summary>
		protected Injected<IOrderRepository> OrderRepository;

		/// <summary>
		/// Command argument keys used by the handlers; IdParameterKey is read from the page query
		/// string instead.
		/// </summary>
		public const string IdParameterKey = "id";
		public const string ContainerIdParameterKey = "ContainerId";
		public const string OrderGroupIdParameterKey = "OrderGroupId";
		public const string ShipmentIdParameterKey = "ShipmentId";
		public const string LineItemIdParameterKey = "LineItemId";
		public const string CustomerIdParameterKey = "CustomerId";
		public const string OrderNoteIdParameterKey = "OrderNoteId";
		public const string OrderNoteTypeParameterKey = "OrderNoteType";
		public const string OrderNoteDetailParameterKey = "OrderNoteDetail";
		public const string OrderNoteTitleParameterKey = "OrderNoteTitle";
		public const string AddressNameParameterKey = "AddressName";

		/// <summary>
		/// Set only in Invoke, just before DoCommand runs.
		/// </summary>
		protected CommandManager CommandManager { get; set; }

		#region CommandHandlerBase

		/// <summary>
		/// The subclass check runs only after the base check passes. The order group is loaded on
		/// every enable check, so IsCommandEnable receives null whenever GetOrderGroup returns
		/// null.
		/// </summary>
		public override bool IsEnable(object sender, object element)
		{
			var enabled = base.IsEnable(sender, element);

			if (enabled)
			{
				var commandParameters = element as CommandParameters;
				PrincipalInfo.CurrentPrincipal.GetContactId();

				var orderGroup = GetOrderGroupFromCommandParameters(commandParameters);
				enabled = IsCommandEnable(orderGroup, commandParameters);
			}

			return enabled;
		}

		/// <summary>
		/// The order group is loaded again here, not reused from IsEnable.
		/// </summary>
		public override void Invoke(object sender, object element)
		{
			base.Invoke(sender, element);

			var commandParameters = element as CommandParameters;
			// A sender that is not a CommandManager leaves the property null.
			CommandManager = sender as CommandManager;

			var order = GetOrderGroupFromCommandParameters(commandParameters);
			DoCommand(order, commandParameters);
		}
		#endregion

		protected abstract bool IsCommandEnable(IOrderGroup order, CommandParameters commandParameters);

		protected abstract void DoCommand(IOrderGroup order, CommandParameters commandParameters);

		/// <summary>
		/// A note id of 0, the fallback for a missing argument, yields null without searching; an
		/// id not present on the order also yields null.
		/// </summary>
		protected virtual IOrderNote GetOrderNoteFromCommandParameters(IOrderGroup order, CommandParameters commandParameters)
		{
			IOrderNote orderNote = null;

			var noteId = CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, OrderNoteIdParameterKey, 0);
			if (noteId != 0)
			{
				orderNote = order.Notes.FirstOrDefault(x => x.OrderNoteId == noteId);
			}

			return orderNote;
		}

		/// <summary>
		/// Builds a user note from the command arguments and attributes it to the current contact;
		/// the caller still has to save the order.
		/// </summary>
		protected void AddNoteToOrder(IOrderGroup order, CommandParameters commandParameters)
		{
			var orderNote = order.CreateOrderNote();
			// New notes get an id below zero and below every existing id. Existing ids 5 and -2
			// give Min(-2, 0) - 1 = -3; ids 3 and 7 give Min(3, 0) - 1 = -1; no notes give -1.
			// Every existing note needs a non-null id, because .Value throws on null.
			orderNote.OrderNoteId = order.Notes.Any() ? Math.Min(order.Notes.Min(n => n.OrderNoteId.Value), 0) - 1 : -1;
			orderNote.Type = CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, OrderNoteTypeParameterKey, string.Empty);
			orderNote.Title = CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, OrderNoteTitleParameterKey, string.Empty);
			orderNote.Detail = CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, OrderNoteDetailParameterKey, string.Empty);
			orderNote.CustomerId = PrincipalInfo.CurrentPrincipal.GetContactId();
			orderNote.Created = DateTime.UtcNow;
			order.Notes.Add(orderNote);
		}

		/// <summary>
		/// System-note overload. The text is the OrderStrings global resource named by the pattern,
		/// formatted with the parameters; an unknown resource name adds no note.
		/// </summary>
		protected static void AddNoteToOrder(IOrderGroup order, string noteDetailsPatternName, params string[] parameters)
		{
			var noteTitlePattern = HttpContext.GetGlobalResourceObject("OrderStrings", noteDetailsPatternName) as string;
			if (noteTitlePattern == null)
			{
				return;
			}

			// Parameters fill the pattern's placeholders by position. A placeholder index beyond
			// the supplied parameters makes string.Format throw FormatException.
			string noteTitle = string.Format(noteTitlePattern, parameters);

			var orderNote = order.CreateOrderNote();
			orderNote.OrderNoteId = order.Notes.Any() ? Math.Min(order.Notes.Min(n => n.OrderNoteId.Value), 0) - 1 : -1;
			orderNote.CustomerId = PrincipalInfo.CurrentPrincipal.GetContactId();
			// IsOrderNoteCommandEnable returns false for System-typed notes, so note commands that
			// check it cannot act on these.
			orderNote.Type = OrderNoteTypes.System.ToString();
			orderNote.SetTruncateTitle(noteTitle);
			orderNote.Detail = noteTitle;
			orderNote.Created = DateTime.UtcNow;
			order.Notes.Add(orderNote);
		}

		/// <summary>
		/// An unknown note id leaves the order unchanged. Otherwise type, detail and title are all
		/// overwritten, with string.Empty as the fallback for each missing argument.
		/// </summary>
		protected void UpdateNoteInOrder(IOrderGroup order, CommandParameters commandParameters)
		{
			var orderNote = GetOrderNoteFromCommandParameters(order, commandParameters);
			if (orderNote == null)
			{
				return;
			}

			orderNote.Type = CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, OrderNoteTypeParameterKey, string.Empty);
			orderNote.Detail = CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, OrderNoteDetailParameterKey, string.Empty);
			orderNote.Title = CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, OrderNoteTitleParameterKey, string.Empty);
		}

		/// <summary>
		/// Removes the note matched by the note id argument; no match is a silent no-op.
		/// </summary>
		protected void DeleteNoteFromOrder(IOrderGroup order, CommandParameters commandParameters)
		{
			var orderNoteToDelete = GetOrderNoteFromCommandParameters(order, commandParameters);
			if (orderNoteToDelete == null)
			{
				return;
			}

			order.Notes.Remove(orderNoteToDelete);
		}

		/// <summary>
		/// Disabled for orders on hold. When the note id resolves to a note, it must be a
		/// non-system note created by the current contact. With no matching note the command stays
		/// enabled, as for adding a new note.
		/// </summary>
		protected bool IsOrderNoteCommandEnable(IOrderGroup order, CommandParameters commandParameters)
		{
			bool bRes = OrderStatusManager.GetOrderGroupStatus(order) != OrderStatus.OnHold;

			if (bRes)
			{
				var curNote = GetOrderNoteFromCommandParameters(order, commandParameters);
				if (curNote != null)
				{
					bRes = (curNote.Type != OrderNoteTypes.System.ToString());
					if (bRes)
					{
						bRes = curNote.CustomerId == PrincipalInfo.CurrentPrincipal.GetContactId();
					}
				}
			}

			return bRes;
		}

		/// <summary>
		/// An empty customer id argument falls back to the 'customerid' query string value before
		/// the subclass loads the group.
		/// </summary>
		private IOrderGroup GetOrderGroupFromCommandParameters(CommandParameters commandParameters)
		{
			var orderGroupId = GetOrderGroupIdFromCommandParameters(commandParameters);
			var customerId = GetCustomerIdFromCommandParameters(commandParameters);

			// hack to get customerId from query string
			if (customerId == Guid.Empty)
				customerId = ManagementHelper.GetGuidFromQueryString("customerid");

			return GetOrderGroup(orderGroupId, customerId);
		}

		protected abstract IOrderGroup GetOrderGroup(int orderGroupId, Guid? customerId);

		/// <summary>
		/// The query string 'id' wins, and the OrderGroupId argument is used only when that value
		/// is 0. For example, query id=42 with argument 7 gives 42.
		/// </summary>
		private static int GetOrderGroupIdFromCommandParameters(CommandParameters commandParameters)
		{
			var orderGroupId = ManagementHelper.GetIntFromQueryString(IdParameterKey);
			if (orderGroupId == 0)
			{
				orderGroupId = CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, OrderGroupIdParameterKey, 0);
			}
			return orderGroupId;
		}

		private static Guid GetCustomerIdFromCommandParameters(CommandParameters commandParameters)
		{
			return CommandHandlerHelper.GetValueFromCommandParameter(commandParameters, CustomerIdParameterKey, Guid.Empty);
		}

		/// <summary>
		/// Takes the first order address whose Name matches. With no match it throws
		/// InvalidOperationException and the shipment keeps its old address.
		/// </summary>
		protected void UpdateShippingAddress(OrderGroup order, IShipment shipment, string addressName)
		{
			var address = order.OrderAddresses.FirstOrDefault(a => a.Name == addressName);
			shipment.ShippingAddress = address ?? throw new InvalidOperationException("Shipping address doesn't exist in order addresses.");
		}

		/// <summary>
		/// Handoff shipping methods use the code of the handoff location tied to the shipping
		/// address id. Otherwise, or when that code is empty, the code comes from the shipment's
		/// fulfillment warehouse or, failing that, the default warehouse.
		/// </summary>
		protected static void UpdateShipmentLineItemsWarehouseCode(IShipment shipment)
		{
			string selectedWarehouseCode = string.Empty;
			if (ShippingManager.IsHandoffShippingMethod(shipment.ShippingMethodName))
			{
				selectedWarehouseCode = ShippingManager.GetHandoffLocationFromAddressName(shipment.ShippingAddress.Id).Code;
			}

			if (string.IsNullOrEmpty(selectedWarehouseCode))
			{
				var fulfillmentWarehouseResolver = ServiceLocator.Current.GetInstance<IFulfillmentWarehouseProcessor>();
				var warehouseRepository = ServiceLocator.Current.GetInstance<IWarehouseRepository>();
				
				var fullFillingWareHouse = fulfillmentWarehouseResolver.GetFulfillmentWarehouse(shipment);
				var defaultWareHouse = warehouseRepository.GetDefaultWarehouse();
				var warehouse = fullFillingWareHouse ?? defaultWareHouse;
	
				selectedWarehouseCode = warehouse.Code;	
			}
			
			shipment.WarehouseCode = selectedWarehouseCode;
		}

		/// <summary>
		/// For each shipment of each form, writes notes for changed line items and then moved ones.
		/// It then notes new payments and, for purchase orders, new return forms. Notes are only
		/// added in memory.
		/// </summary>
		protected static void WriteOrderChangeNotes(IOrderGroup order)
		{
			foreach (var shipment in order.Forms.SelectMany(x => x.Shipments))
			{
				WriteChangedLineItemNotes(order, shipment);
				WriteMovedLineItemNotes(order, shipment);
			}

			WriteChangedPaymentsNotes(order);

			var purchaseOrder = order as IPurchaseOrder;
			if (purchaseOrder != null)
			{
				WriteReturnedLineItemNotes(purchaseOrder);
			}
		}

		/// <summary>
		/// Only the concrete LineItem type is checked for ObjectState, so other implementations get
		/// no note. Added and deleted items are noted with their full quantity; modified items only
		/// when OldQuantity is non-zero, and then with the difference.
		/// </summary>
		private static void WriteChangedLineItemNotes(IOrderGroup order, IShipment shipment)
		{
			foreach (var lineItem in shipment.LineItems)
			{
				string notePatternParameter = null;

				var lineItemQuantity = lineItem.Quantity;

				var extendedLineItem = lineItem as Mediachase.Commerce.Orders.LineItem;
				if (extendedLineItem != null)
				{
					if (extendedLineItem.ObjectState == MetaObjectState.Added)
					{
						notePatternParameter = "OrderNote_AddNewLineItemPattern";
					}
					else if (extendedLineItem.ObjectState == MetaObjectState.Deleted)
					{
						notePatternParameter = "OrderNote_DeleteLineItemPattern";
					}
					else if (extendedLineItem.ObjectState == MetaObjectState.Modified && extendedLineItem.OldQuantity != decimal.Zero)
					{
						// Note about weird "if"-claueses below
						// Added/deleted line items are recognized by ObjectState property equals to Added/Deleted.
						// Line item which was not changed at all has ObjectState equal to Unchanged.
						// But somehow line items which was placed in the shipment from the inventory have ObjectState property
						// equals to Modified despite the fact that in fact they are unmodified (due to unknown EPi logic flaw).
						// Moreover line items that are changed (not added nor deleted) do have ObjectState property equals to Modifieed,
						// but such line items have OldQuantity nonequal to 0
						notePatternParameter = "OrderNote_ChangeLineItemPattern";
						// Quantity 5 with old quantity 3 notes 2, and a drop from 5 to 3 also
						// notes 2, since the difference is absolute.
						lineItemQuantity = Math.Abs(extendedLineItem.Quantity - extendedLineItem.OldQuantity);
						// Once noted, the change is not noted again: later changes are measured from this quantity.
						extendedLineItem.OldQuantity = extendedLineItem.Quantity;
					}
				}
				// A zero quantity suppresses the note, e.g. an added item of quantity 0, or a
				// modified item whose quantity equals its old quantity.
				if (notePatternParameter != null && lineItemQuantity != decimal.Zero)
				{
					// The shipment position is looked up among the first form's shipments and
					// shown 1-based; the note also carries the current order total.
					var shipmentNumber = order.GetFirstForm().Shipments.ToList().IndexOf(shipment);
					var orderTotal = order.GetTotal().ToString();

					AddNoteToOrder(
						order,
						notePatternParameter,
						lineItemQuantity.ToString("F2"),
						lineItem.DisplayName,
						(shipmentNumber + 1).ToString(),
						orderTotal);
				}
			}
		}

		/// <summary>
		/// Only Payment objects in the Added state get a note, with the payment type and the amount
		/// formatted in the order's currency; changed or removed payments are not noted.
		/// </summary>
		private static void WriteChangedPaymentsNotes(IOrderGroup order)
		{
			foreach (var payment in order.Forms.SelectMany(x => x.Payments))
			{
				string notePatternParameter = null;

				var extendedPayment = payment as Payment;
				if (extendedPayment != null && extendedPayment.ObjectState == MetaObjectState.Added)
				{
					notePatternParameter = "OrderNote_AddNewPaymentPattern";

					var paymentAmount = new Money(payment.Amount, new Currency(order.Currency)).ToString();

					AddNoteToOrder(order, notePatternParameter, payment.PaymentType.ToString(), paymentAmount);
				}
			}
		}

		/// <summary>
		/// Only return forms in the Added state are noted: one note per return line item, with its
		/// quantity, name, RMA number and return reason.
		/// </summary>
		private static void WriteReturnedLineItemNotes(IPurchaseOrder purchaseOrder)
		{
			foreach (var returnForm in purchaseOrder.ReturnForms)
			{
				const string notePatternParameter = "OrderNote_ReturnLineItemPattern";

				OrderForm extendedOrderForm = returnForm as OrderForm;
				if (extendedOrderForm != null && extendedOrderForm.ObjectState == MetaObjectState.Added)
				{
					foreach (var returnLineItem in returnForm.GetAllReturnLineItems())
					{
						var associatedLineItemQuantity = returnLineItem.Quantity.ToString("F2");
						AddNoteToOrder(
							purchaseOrder,
							notePatternParameter,
							associatedLineItemQuantity,
							returnLineItem.DisplayName,
							returnForm.RMANumber,
							returnLineItem.ReturnReason);
					}
				}
			}
		}

		/// <summary>
		/// For a newly added shipment, each line item cloned into it gets a note with the shipment
		/// id and the quantity this shipment holds for that line item id.
		/// </summary>
		private static void WriteMovedLineItemNotes(IOrderGroup order, IShipment shipment)
		{
			var extendedShipment = shipment as Mediachase.Commerce.Orders.Shipment;
			if (extendedShipment != null && extendedShipment.ObjectState == MetaObjectState.Added)
			{
				const string notePatternParameter = "OrderNote_MoveLineItemPattern";

				foreach (var clonedLineItem in Mediachase.Commerce.Orders.Shipment.GetClonedLineItemsForShipment(extendedShipment))
				{
					
					var quantityString = Mediachase.Commerce.Orders.Shipment.GetLineItemQuantity(extendedShipment, clonedLineItem.LineItemId).ToString("F2");
					AddNoteToOrder(
						order,
						notePatternParameter,
						quantityString,
						clonedLineItem.DisplayName,
						extendedShipment.ShipmentId.ToString());
				}
			}
		}
	}
}
