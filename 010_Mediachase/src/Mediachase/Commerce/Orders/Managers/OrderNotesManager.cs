using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mediachase.Commerce.Extensions;
using Mediachase.Data.Provider;
using EPiServer.ServiceLocation;

using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Storage;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    ///	<para>Defines all operations and actions related to PurchaseOrder.Notes[] manipulation</para>
    /// <para>To work with <see cref="Mediachase.Commerce.Orders.PurchaseOrder"/> as instances of 
    /// business objects (entity classes), use <b>Mediachase.Commerce.Orders.PurchaseOrder</b> class.</para>
    /// </summary>
    /// <seealso cref="PurchaseOrder"/>
    public static class OrderNotesManager
    {
        private static Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Adds new purchase order note with type System and originator SystemOriginatorGuid.
        /// Newly added and unsaved note will be available in <see cref="Mediachase.Commerce.Orders.PurchaseOrder.OrderNotes"/> property.
        /// </summary>
        /// <param name="purchaseOrder">Purchase Order. Cannot be null.</param>
        /// <param name="noteDetails">Note details.</param>
        /// <exception cref="System.ArgumentNullException">In case if <c>purchaseOrder</c> is null</exception>
        public static void AddSystemNoteToPurchaseOrder(PurchaseOrder purchaseOrder, string noteDetails)
        {
            // System notes always use the type OrderNoteTypes.System and the originator
            // SystemNoteOriginator.SystemOriginator.
            AddNoteToPurchaseOrder(purchaseOrder, noteDetails, OrderNoteTypes.System, SystemNoteOriginator.SystemOriginator);
        }

        /// <summary>
        /// Adds new purchase order note with the specified type and originator.
        /// Newly added and unsaved note will be available in <see cref="Mediachase.Commerce.Orders.PurchaseOrder.OrderNotes"/> property.
        /// </summary>
        /// <param name="purchaseOrder">Purchase Order. Cannot be null.</param>
        /// <param name="noteDetails">Note details.</param>
        /// <param name="type">Note type.</param>
        /// <param name="originator">Note Originator.</param>
        /// <exception cref="System.ArgumentNullException">In case if <c>purchaseOrder</c> is null</exception>
        public static void AddNoteToPurchaseOrder(PurchaseOrder purchaseOrder, string noteDetails, OrderNoteTypes type, Guid originator)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException("purchaseOrder");
            }

            // AddNew attaches the note to the order's collection; it is stored only when the
            // purchase order itself is saved.
            var newNote = purchaseOrder.OrderNotes.AddNew();

            newNote.CustomerId = originator;
            // The type is stored as the enum name string, so renaming an OrderNoteTypes member
            // changes the value written for new notes.
            newNote.Type = type.ToString();
            // The title is derived from the same text as Detail; SetTruncateTitle does the
            // shortening, and Detail keeps the full text.
            newNote.SetTruncateTitle(noteDetails);
            newNote.Detail = noteDetails;
            newNote.Created = DateTime.UtcNow;
        }

        /// <summary>
        /// Removes the order notes from purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <param name="orderNoteIds">The order note ids.</param>
        /// <exception cref="System.ArgumentNullException">In case if <c>purchaseOrder</c> is null</exception>
        public static void RemoveNotesFromPurchaseOrder(PurchaseOrder purchaseOrder, IEnumerable<int> orderNoteIds)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException("purchaseOrder");
            }

            // All changes must be applied to original collection, as we perform save operation directly
            purchaseOrder.OrderNotes.SetOriginalOrderNotes();

            //Remove the note
            purchaseOrder.OrderNotes.RemoveAll(note => note.OrderNoteId.HasValue &&
                                                       orderNoteIds.Contains(note.OrderNoteId.Value));
        }

        /// <summary>
        /// Adds the system note to an instance of payment plan.
        /// </summary>
        /// <param name="plan">The instance of payment plan.</param>
        /// <param name="noteDetails">The note details.</param>
        public static void AddSystemNoteToPaymentPlan(PaymentPlan plan, string noteDetails)
        {
            // This follows the same rule as the purchase order version: system notes use the
            // System type and the system originator.
            AddNoteToPaymentPlan(plan, noteDetails, OrderNoteTypes.System, SystemNoteOriginator.SystemOriginator);
        }
        /// <summary>
        /// Adds the order note to an instance of payment plan.
        /// </summary>
        /// <param name="plan">The instance of payment plan.</param>
        /// <param name="noteDetails">The note details.</param>
        /// <param name="type">The note type.</param>
        /// <param name="originator">The note originator. In case of System note changes the SystemOriginatorGuid should be used.</param>
        public static void AddNoteToPaymentPlan(PaymentPlan plan, string noteDetails, OrderNoteTypes type, Guid originator)
        {
            if (plan == null)
            {
                throw new ArgumentNullException("plan");
            }

            // The note becomes part of the plan's OrderNotes collection and is written only when
            // the plan is saved.
            var newNote = plan.OrderNotes.AddNew();

            newNote.CustomerId = originator;
            newNote.Type = type.ToString();
            newNote.SetTruncateTitle(noteDetails);
            newNote.Detail = noteDetails;
            newNote.Created = DateTime.UtcNow;
        }

        /// <summary>
        /// Makes sure the note type is defined in the database, adding it when it is not, and drops the cached
        /// list of note types so that the next read sees the database.
        /// </summary>
        /// <param name="type">The note type.</param>
        /// <param name="context">The order context the notes are saved through.</param>
        public static void InitializeOrFixCache(OrderNoteTypes type, OrderContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var name = type.ToString();
            if (!GetDefinedOrderNoteTypes().Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                var command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = "if not exists (select 1 from OrderNoteType where Name = @Name) insert into OrderNoteType (Name) values (@Name);";
                command.CommandType = CommandType.Text;
                command.Parameters = new DataParameters();
                command.Parameters.Add(new DataParameter("Name", name, DataParameterType.NVarChar, 255));
                DataService.ExecuteNonExec(command);
            }

            OrderCache.Remove(OrderCache.CreateCacheKey("ordernotetypes-"));
        }

        /// <summary>
        /// Returns the names of all defined order note types.
        /// </summary>
        /// <returns>IEnumerable of all order note type names.</returns>
        public static IEnumerable<string> GetDefinedOrderNoteTypes()
        {
            // The note type list is cached under a single fixed key for StatusCacheExpiration, so
            // newly added types appear only after that time has passed.
            var ordersTypes = OrderCache.ReadThrough(
                    OrderCache.CreateCacheKey("ordernotetypes-"),
                    null,
                    _orderOptions.Service.Cache.StatusCacheExpiration,
                    delegate
                    {
                        var command = OrderDataHelper.CreateConfigDataCommand();
                        command.CommandText = "select * from OrderNoteType;";
                        command.CommandType = CommandType.Text;
                        command.Parameters = new DataParameters();
                        command.DataSet = new OrderNoteTypeDto();
                        command.TableMapping = DataHelper.MapTables(new[] { "OrderNoteType" });
                        return (OrderNoteTypeDto)DataService.LoadDataSet(command).DataSet;
                    });

            // Names are returned lazily from the cached dataset, one per row of OrderNoteType; a
            // Name that is not a string comes back as null.
            foreach (DataRow row in ordersTypes.Tables[0].Rows)
                yield return row["Name"] as string;
        }
    }
}
