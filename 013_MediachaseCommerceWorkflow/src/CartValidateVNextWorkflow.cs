/*
 * Validates a cart by running its activities in a fixed order: line item validation, fulfillment
 * warehouse lookup, an inventory branch, discount removal, discount calculation, then totals
 * update. Each activity is bound by property path to this workflow's OrderGroup and Warnings, so
 * all of them read and change the same objects. The warehouse and in-store activities are also
 * bound to PickupWarehouseInShipment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Activities;
using System.Workflow.Activities.Rules;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Workflow.Activities;
using Mediachase.Commerce.Workflow.Activities.Cart;
using Mediachase.Commerce.Workflow.Activities.OrderGroupActivities;
using Mediachase.Commerce.Workflow.Activities.PurchaseOrderActivities;

namespace Mediachase.Commerce.Workflow
{
	#region Section A. VNext Workflows for Cart/PO/Shipment validation

	/// <summary>
	/// This workflow uses update totals activity to find out total amounts and warnings
	/// </summary>
	public class CartValidateVNextWorkflow : SequentialWorkflowActivity
	{
		private CheckInventoryActivity checkInventoryActivity2;
		private CheckInstoreInventoryActivity checkInstoreInventoryActivity1;
		private IfElseBranchActivity ifElseBranchActivity2;
		private IfElseBranchActivity ifElseBranchActivity1;
		private FaultHandlersActivity faultHandlersActivity1;
		private UpdateTotalsVNextActivity updateTotalsVNextActivity1;
		private CalculateDiscountsVNextActivity calculateDiscountsActivity1;
		private RemoveDiscountsVNextActivity RemoveDiscountsVNextActivity1;
		private IfElseActivity ifElseActivity1;
		private GetFulfillmentWarehouseActivity getFulfillmentWarehouseActivity1;
		private ValidateLineItemsActivity validateLineItemsActivity1;

		private OrderGroup _OrderGroup;
		public OrderGroup OrderGroup
		{
			get { return _OrderGroup; }
			set { _OrderGroup = value; }
		}
		
		/// <summary>
		/// Starts as an empty dictionary, so bound activities have a warnings object from the first
		/// step onward.
		/// </summary>
		private System.Collections.Specialized.StringDictionary _Warnings = new System.Collections.Specialized.StringDictionary();
		public System.Collections.Specialized.StringDictionary Warnings
		{
			get { return _Warnings; }
			set { _Warnings = value; }
		}

		public CartValidateVNextWorkflow()
		{			
			InitializeComponent();
		}

		/// <summary>
		/// Key is shipment id, value is the warehouse from which an item can be picked up.
		/// </summary>
		private Dictionary<int, IWarehouse> _PickupWarehouseInShipment;
		/// <summary>
		/// The fulfillment warehouse activity, which runs before the inventory branch, and the
		/// in-store inventory activity share this dictionary through bindings.
		/// </summary>
		public Dictionary<int, IWarehouse> PickupWarehouseInShipment
		{
			get { return _PickupWarehouseInShipment; }
			set { _PickupWarehouseInShipment = value; }
		}

		/// <summary>
		/// Condition of the first branch. A null or empty dictionary gives false, so the second
		/// branch runs the general inventory check instead.
		/// </summary>
		private void CheckInstoreInventory(object sender, ConditionalEventArgs e)
		{
			e.Result = PickupWarehouseInShipment != null && PickupWarehouseInShipment.Any();
		}

		/// <summary>
		/// The activity tree can only be changed while CanModifyActivities is true, so it is set
		/// false only after all children are added.
		/// </summary>
		private void InitializeComponent()
		{
			this.CanModifyActivities = true;
			ActivityBind checkInventoryOrderGroupBind = new ActivityBind();
			ActivityBind checkInventoryWarningsBind = new ActivityBind();
			ActivityBind checkInstorePickupBind = new ActivityBind();
			ActivityBind checkInstoreWarningsBind = new ActivityBind();
			ActivityBind checkInstoreOrderGroupBind = new ActivityBind();
			CodeCondition instoreCondition = new CodeCondition();
			ActivityBind updateTotalsOrderGroupBind = new ActivityBind();
			ActivityBind updateTotalsWarningsBind = new ActivityBind();
			ActivityBind calculateDiscountsOrderGroupBind = new ActivityBind();
			ActivityBind calculateDiscountsWarningsBind = new ActivityBind();
			ActivityBind removeDiscountsOrderGroupBind = new ActivityBind();
			ActivityBind removeDiscountsWarningsBind = new ActivityBind();
			ActivityBind fulfillmentPickupBind = new ActivityBind();
			ActivityBind fulfillmentWarningsBind = new ActivityBind();
			ActivityBind fulfillmentOrderGroupBind = new ActivityBind();
			ActivityBind validateLineItemsOrderGroupBind = new ActivityBind();
			ActivityBind validateLineItemsWarningsBind = new ActivityBind();
			this.checkInventoryActivity2 = new CheckInventoryActivity();
			this.checkInstoreInventoryActivity1 = new CheckInstoreInventoryActivity();
			this.ifElseBranchActivity2 = new IfElseBranchActivity();
			this.ifElseBranchActivity1 = new IfElseBranchActivity();
			this.faultHandlersActivity1 = new FaultHandlersActivity();
			this.updateTotalsVNextActivity1 = new UpdateTotalsVNextActivity();
			this.calculateDiscountsActivity1 = new CalculateDiscountsVNextActivity();
			this.RemoveDiscountsVNextActivity1 = new RemoveDiscountsVNextActivity();
			this.ifElseActivity1 = new IfElseActivity();
			this.getFulfillmentWarehouseActivity1 = new GetFulfillmentWarehouseActivity();
			this.validateLineItemsActivity1 = new ValidateLineItemsActivity();
			// 
			// checkInventoryActivity2
			// 
			checkInventoryOrderGroupBind.Name = "CartValidateVNextWorkflow";
			checkInventoryOrderGroupBind.Path = "OrderGroup";
			checkInventoryWarningsBind.Name = "CartValidateVNextWorkflow";
			checkInventoryWarningsBind.Path = "Warnings";
			this.checkInventoryActivity2.Description = "Checks Inventory and removes items if needed.";
			this.checkInventoryActivity2.Name = "checkInventoryActivity2";
			this.checkInventoryActivity2.SetBinding(OrderGroupActivityBase.OrderGroupProperty, checkInventoryOrderGroupBind);
			this.checkInventoryActivity2.SetBinding(OrderGroupActivityBase.WarningsProperty, checkInventoryWarningsBind);
			// 
			// checkInstoreInventoryActivity1
			// 
			checkInstorePickupBind.Name = "CartValidateVNextWorkflow";
			checkInstorePickupBind.Path = "PickupWarehouseInShipment";
			checkInstoreWarningsBind.Name = "CartValidateVNextWorkflow";
			checkInstoreWarningsBind.Path = "Warnings";
			checkInstoreOrderGroupBind.Name = "CartValidateVNextWorkflow";
			checkInstoreOrderGroupBind.Path = "OrderGroup";
			this.checkInstoreInventoryActivity1.Description = "Checks Inventory for in-store pickup and reserves items accordingly.";
			this.checkInstoreInventoryActivity1.Name = "checkInstoreInventoryActivity1";
			this.checkInstoreInventoryActivity1.SetBinding(HandoffActivityBase.PickupWarehouseInShipmentProperty, checkInstorePickupBind);
			this.checkInstoreInventoryActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, checkInstoreWarningsBind);
			this.checkInstoreInventoryActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, checkInstoreOrderGroupBind);
			// 
			// ifElseBranchActivity2
			// 
			this.ifElseBranchActivity2.Activities.Add(this.checkInventoryActivity2);
			this.ifElseBranchActivity2.Name = "ifElseBranchActivity2";
			// 
			// ifElseBranchActivity1
			// 
			this.ifElseBranchActivity1.Activities.Add(this.checkInstoreInventoryActivity1);
			instoreCondition.Condition += new EventHandler<ConditionalEventArgs>(this.CheckInstoreInventory);
			this.ifElseBranchActivity1.Condition = instoreCondition;
			this.ifElseBranchActivity1.Name = "ifElseBranchActivity1";
			// 
			// faultHandlersActivity1
			// 
			this.faultHandlersActivity1.Name = "faultHandlersActivity1";
			// 
			// updateTotalsVNextActivity1
			// 
			updateTotalsOrderGroupBind.Name = "CartValidateVNextWorkflow";
			updateTotalsOrderGroupBind.Path = "OrderGroup";
			updateTotalsWarningsBind.Name = "CartValidateVNextWorkflow";
			updateTotalsWarningsBind.Path = "Warnings";
			this.updateTotalsVNextActivity1.Name = "updateTotalsVNextActivity1";
			this.updateTotalsVNextActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, updateTotalsOrderGroupBind);
			this.updateTotalsVNextActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, updateTotalsWarningsBind);
			// 
			// calculateDiscountsActivity1
			// 
			calculateDiscountsOrderGroupBind.Name = "CartValidateVNextWorkflow";
			calculateDiscountsOrderGroupBind.Path = "OrderGroup";
			calculateDiscountsWarningsBind.Name = "CartValidateVNextWorkflow";
			calculateDiscountsWarningsBind.Path = "Warnings";
			this.calculateDiscountsActivity1.Name = "calculateDiscountsActivity1";
			this.calculateDiscountsActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, calculateDiscountsOrderGroupBind);
			this.calculateDiscountsActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, calculateDiscountsWarningsBind);
			// 
			// RemoveDiscountsVNextActivity1
			// 
			removeDiscountsOrderGroupBind.Name = "CartValidateVNextWorkflow";
			removeDiscountsOrderGroupBind.Path = "OrderGroup";
			removeDiscountsWarningsBind.Name = "CartValidateVNextWorkflow";
			removeDiscountsWarningsBind.Path = "Warnings";
			this.RemoveDiscountsVNextActivity1.Name = "RemoveDiscountsVNextActivity1";
			this.RemoveDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, removeDiscountsOrderGroupBind);
			this.RemoveDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, removeDiscountsWarningsBind);
			// 
			// ifElseActivity1
			// 
			this.ifElseActivity1.Activities.Add(this.ifElseBranchActivity1);
			this.ifElseActivity1.Activities.Add(this.ifElseBranchActivity2);
			this.ifElseActivity1.Name = "ifElseActivity1";
			// 
			// getFulfillmentWarehouseActivity1
			// 
			fulfillmentPickupBind.Name = "CartValidateVNextWorkflow";
			fulfillmentPickupBind.Path = "PickupWarehouseInShipment";
			fulfillmentWarningsBind.Name = "CartValidateVNextWorkflow";
			fulfillmentWarningsBind.Path = "Warnings";
			fulfillmentOrderGroupBind.Name = "CartValidateVNextWorkflow";
			fulfillmentOrderGroupBind.Path = "OrderGroup";
			this.getFulfillmentWarehouseActivity1.Name = "getFulfillmentWarehouseActivity1";
			this.getFulfillmentWarehouseActivity1.SetBinding(HandoffActivityBase.PickupWarehouseInShipmentProperty, fulfillmentPickupBind);
			this.getFulfillmentWarehouseActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, fulfillmentWarningsBind);
			this.getFulfillmentWarehouseActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, fulfillmentOrderGroupBind);
			// 
			// validateLineItemsActivity1
			// 
			validateLineItemsOrderGroupBind.Name = "CartValidateVNextWorkflow";
			validateLineItemsOrderGroupBind.Path = "OrderGroup";
			validateLineItemsWarningsBind.Name = "CartValidateVNextWorkflow";
			validateLineItemsWarningsBind.Path = "Warnings";
			this.validateLineItemsActivity1.Name = "validateLineItemsActivity1";
			this.validateLineItemsActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, validateLineItemsOrderGroupBind);
			this.validateLineItemsActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, validateLineItemsWarningsBind);
			// 
			// CartValidateVNextWorkflow
			// 
			this.Activities.Add(this.validateLineItemsActivity1);
			this.Activities.Add(this.getFulfillmentWarehouseActivity1);
			this.Activities.Add(this.ifElseActivity1);
			this.Activities.Add(this.RemoveDiscountsVNextActivity1);
			this.Activities.Add(this.calculateDiscountsActivity1);
			this.Activities.Add(this.updateTotalsVNextActivity1);
			this.Activities.Add(this.faultHandlersActivity1);
			this.Name = "CartValidateVNextWorkflow";
			this.CanModifyActivities = false;
		}
	}

	#endregion
}
