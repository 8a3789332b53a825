/*
 * Holds a purchase order entirely in memory, either empty or as a copy taken from another
 * IPurchaseOrder. The copy constructor reads scalar fields from the source, copies its property
 * table, and rebuilds each order form and return form as a new in-memory form object, so
 * form-level edits on the copy land on those new objects. The notes collection is different: it is
 * the source's own instance. Tax totals are kept in explicit interface members, so they are
 * reached only by casting to IOrderGroupCalculatedAmount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Presents a purchase order that only works in-memory and doesn't support being persisted into the database
    /// </summary>
    public class InMemoryPurchaseOrder : IPurchaseOrder, IOrderGroupCalculatedAmount
    {
        /// <summary>
        /// Backs Forms, which returns this list itself, so adding or removing through Forms changes
        /// the order directly; the same holds for _returnForms and ReturnForms.
        /// </summary>
        private readonly List<IOrderForm> _orderForms;
        private readonly List<IReturnOrderForm> _returnForms;

        /// <summary>
        /// Creates an instance of <see cref="InMemoryPurchaseOrder"/>. Calculation methods do not work properly if the order has no forms.
        /// </summary>
        public InMemoryPurchaseOrder()
        {
            // Created and Modified are get-only, so the local time set here cannot be changed
            // later. Other properties stay at their defaults until a caller sets them.
            Properties = new Hashtable();
            _orderForms = new List<IOrderForm>();
            Notes = new List<IOrderNote>();
            _returnForms = new List<IReturnOrderForm>();
            Created = DateTime.Now;
            Modified = DateTime.Now;
            ParentOrderGroupId = 0;
        }

        /// <summary>
        /// Creates an instance of <see cref="InMemoryPurchaseOrder"/>.
        /// </summary>
        /// <param name="purchaseOrder">Can be an instance of <see cref="PurchaseOrder"/>, they will be handled different.</param>
        public InMemoryPurchaseOrder(IPurchaseOrder purchaseOrder)
        {
            Currency = purchaseOrder.Currency;
            CustomerId = purchaseOrder.CustomerId;
            OrderLink = purchaseOrder.OrderLink;
            MarketId = purchaseOrder.MarketId;
            MarketName = purchaseOrder.MarketName;
            PricesIncludeTax = purchaseOrder.PricesIncludeTax;
            Name = purchaseOrder.Name;
            // Assigns the source's collection reference, so a note added to this copy also appears
            // on the source order, and the other way round.
            Notes = purchaseOrder.Notes;
            OrderStatus = purchaseOrder.OrderStatus;
            Organization = purchaseOrder.Organization;
            Created = purchaseOrder.Created;
            Modified = purchaseOrder.Modified;
            // The Hashtable copy constructor puts the entries into a new table, so adding or
            // removing keys here leaves the source untouched, but the values are the same objects.
            // A null table on the source gives an empty one.
            Properties = new Hashtable(purchaseOrder.Properties ?? new Hashtable());
            OrderNumber = purchaseOrder.OrderNumber;
            ExpirationDate = purchaseOrder.ExpirationDate;

            // Only the concrete PurchaseOrder supplies a parent id. For any other implementation
            // the property stays at 0, the same value the parameterless constructor sets.
            if (purchaseOrder is PurchaseOrder targetPurchaseOrder)
            {
                ParentOrderGroupId = targetPurchaseOrder.ParentOrderGroupId;
            }

            // When the source doesn't track a calculated tax total, TaxTotal stays 0 and
            // IsTaxTotalUpToDate stays false, so the total reads as not up to date.
            if (purchaseOrder is IOrderGroupCalculatedAmount priceAmount)
            {
                ((IOrderGroupCalculatedAmount) this).TaxTotal = priceAmount.TaxTotal;
                ((IOrderGroupCalculatedAmount) this).IsTaxTotalUpToDate = priceAmount.IsTaxTotalUpToDate;
            }

            // Each source form becomes a new InMemoryOrderForm or InMemoryReturnOrderForm built
            // from it, so the copy holds its own form objects in the source's enumeration order.
            _orderForms = new List<IOrderForm>(purchaseOrder.Forms.Select(form => new InMemoryOrderForm(form)));
            _returnForms = new List<IReturnOrderForm>(purchaseOrder.ReturnForms.Select(form => new InMemoryReturnOrderForm(form)));
        }

        /// <inheritdoc />
        public Hashtable Properties { get; }


        /// <inheritdoc />
        public OrderReference OrderLink { get; set; }

        /// <inheritdoc />
        public ICollection<IOrderForm> Forms => _orderForms;

        /// <inheritdoc />
        public ICollection<IOrderNote> Notes { get; }


        /// <inheritdoc />
        [Obsolete("This property is no longer used. Use IMarketService to get the market from MarketId instead. Will remain at least until May 2019.", false)]
        public IMarket Market { get; set; }

        /// <inheritdoc />
        public MarketId MarketId { get; set; }

        /// <inheritdoc />
        public string MarketName { get; set; }

        /// <inheritdoc />
        public bool PricesIncludeTax { get; set; }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public Guid? Organization { get; set; }

        /// <inheritdoc />
        public OrderStatus OrderStatus { get; set; }

        /// <inheritdoc />
        public Currency Currency { get; set; }

        /// <inheritdoc />
        public Guid CustomerId { get; set; }

        /// <inheritdoc />
        public DateTime Created { get; }

        /// <inheritdoc />
        public DateTime? Modified { get; }

        /// <inheritdoc />
        public string OrderNumber { get; set; }
        /// <inheritdoc />
        public string SiteId { get; set; }

        /// <inheritdoc />
        public DateTime? ExpirationDate { get; set; }

        /// <inheritdoc />
        public int ParentOrderGroupId { get; set; }

        /// <inheritdoc />
        public ICollection<IReturnOrderForm> ReturnForms => _returnForms;

        /// <summary>
        /// Explicit implementation keeps the flag and the total below it off the public surface.
        /// They are filled by the copy constructor and otherwise only by code that casts to
        /// IOrderGroupCalculatedAmount.
        /// </summary>
        bool IOrderGroupCalculatedAmount.IsTaxTotalUpToDate { get; set; }

        decimal IOrderGroupCalculatedAmount.TaxTotal { get; set; }
    }
}
