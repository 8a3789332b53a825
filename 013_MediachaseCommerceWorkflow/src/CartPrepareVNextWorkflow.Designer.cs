namespace Mediachase.Commerce.Workflow
{
    using System;
    using System.Collections.Specialized;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Linq;
    using System.Workflow.ComponentModel;
    using System.Workflow.ComponentModel.Compiler;
    using System.Workflow.ComponentModel.Serialization;
    using System.Workflow.ComponentModel.Design;
    using System.Workflow.ComponentModel.Serialization;
    using System.Workflow.Runtime;
    using System.Workflow.Activities;
    using System.Workflow.Activities.Rules;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Workflow;
    using Mediachase.Commerce.Workflow.Activities;
    using Mediachase.Commerce.Workflow.Activities.Cart;
    using Mediachase.Commerce.Workflow.Activities.PurchaseOrderActivities;

    public class CartPrepareVNextWorkflow : SequentialWorkflowActivity
    {
        private OrderGroup _OrderGroup;
        private System.Collections.Generic.Dictionary<int, Mediachase.Commerce.Inventory.IWarehouse> _PickupWarehouseInShipment = null;

        private Mediachase.Commerce.Workflow.Activities.CheckInventoryActivity checkInventoryActivity2;
        private Mediachase.Commerce.Workflow.Activities.PurchaseOrderActivities.CheckInstoreInventoryActivity checkInstoreInventoryActivity1;
        private IfElseBranchActivity ifElseBranchActivity2;
        private IfElseBranchActivity ifElseBranchActivity1;
        private Mediachase.Commerce.Workflow.Activities.OrderGroupActivities.UpdateTotalsVNextActivity CalculateTotalsVNextActivity;
        private Mediachase.Commerce.Workflow.Activities.CalculateDiscountsVNextActivity CalculateDiscountsVNextActivity1;
        private Mediachase.Commerce.Workflow.Activities.RemoveDiscountsVNextActivity RemoveDiscountsVNextActivity1;
        private IfElseActivity ifElseActivity1;
        private Mediachase.Commerce.Workflow.Activities.Cart.GetFulfillmentWarehouseActivity getFulfillmentWarehouseActivity1;
        private Mediachase.Commerce.Workflow.Activities.ValidateLineItemsActivity validateLineItemsActivity1;

        public OrderGroup OrderGroup
        {
            get { return _OrderGroup; }
            set { _OrderGroup = value; }
        }


        private StringDictionary _Warnings = new StringDictionary();
        public StringDictionary Warnings
        {
            get { return _Warnings; }
        }

        public System.Collections.Generic.Dictionary<int, Mediachase.Commerce.Inventory.IWarehouse> PickupWarehouseInShipment
        {
            get { return _PickupWarehouseInShipment; }
            set { _PickupWarehouseInShipment = value; }
        }

        private void CheckInstoreInventory(object sender, ConditionalEventArgs e)
        {
            e.Result = (PickupWarehouseInShipment == null) ? false : PickupWarehouseInShipment.Any();
        }

        public CartPrepareVNextWorkflow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            ActivityBind checkInventoryOrderGroupBind = new ActivityBind();
            ActivityBind checkInventoryWarningsBind = new ActivityBind();
            ActivityBind instorePickupWarehouseBind = new ActivityBind();
            ActivityBind instoreWarningsBind = new ActivityBind();
            ActivityBind instoreOrderGroupBind = new ActivityBind();
            CodeCondition checkInstoreInventoryCondition = new CodeCondition();
            ActivityBind totalsOrderGroupBind = new ActivityBind();
            ActivityBind totalsWarningsBind = new ActivityBind();
            ActivityBind calculateDiscountsOrderGroupBind = new ActivityBind();
            ActivityBind calculateDiscountsWarningsBind = new ActivityBind();
            ActivityBind removeDiscountsOrderGroupBind = new ActivityBind();
            ActivityBind removeDiscountsWarningsBind = new ActivityBind();
            ActivityBind fulfillmentPickupWarehouseBind = new ActivityBind();
            ActivityBind fulfillmentWarningsBind = new ActivityBind();
            ActivityBind fulfillmentOrderGroupBind = new ActivityBind();
            ActivityBind validateOrderGroupBind = new ActivityBind();
            ActivityBind validateWarningsBind = new ActivityBind();

            this.checkInventoryActivity2 = new Mediachase.Commerce.Workflow.Activities.CheckInventoryActivity();
            this.checkInstoreInventoryActivity1 = new Mediachase.Commerce.Workflow.Activities.PurchaseOrderActivities.CheckInstoreInventoryActivity();
            this.ifElseBranchActivity2 = new IfElseBranchActivity();
            this.ifElseBranchActivity1 = new IfElseBranchActivity();
            this.CalculateTotalsVNextActivity = new Mediachase.Commerce.Workflow.Activities.OrderGroupActivities.UpdateTotalsVNextActivity();
            this.CalculateDiscountsVNextActivity1 = new Mediachase.Commerce.Workflow.Activities.CalculateDiscountsVNextActivity();
            this.RemoveDiscountsVNextActivity1 = new Mediachase.Commerce.Workflow.Activities.RemoveDiscountsVNextActivity();
            this.ifElseActivity1 = new IfElseActivity();
            this.getFulfillmentWarehouseActivity1 = new Mediachase.Commerce.Workflow.Activities.Cart.GetFulfillmentWarehouseActivity();
            this.validateLineItemsActivity1 = new Mediachase.Commerce.Workflow.Activities.ValidateLineItemsActivity();

            // checkInventoryActivity2
            checkInventoryOrderGroupBind.Name = "CartPrepareVNextWorkflow";
            checkInventoryOrderGroupBind.Path = "OrderGroup";
            checkInventoryWarningsBind.Name = "CartPrepareVNextWorkflow";
            checkInventoryWarningsBind.Path = "Warnings";
            this.checkInventoryActivity2.Description = "Checks Inventory and removes items if needed.";
            this.checkInventoryActivity2.Name = "checkInventoryActivity2";
            this.checkInventoryActivity2.SetBinding(OrderGroupActivityBase.OrderGroupProperty, checkInventoryOrderGroupBind);
            this.checkInventoryActivity2.SetBinding(OrderGroupActivityBase.WarningsProperty, checkInventoryWarningsBind);

            // checkInstoreInventoryActivity1
            instorePickupWarehouseBind.Name = "CartPrepareVNextWorkflow";
            instorePickupWarehouseBind.Path = "PickupWarehouseInShipment";
            instoreWarningsBind.Name = "CartPrepareVNextWorkflow";
            instoreWarningsBind.Path = "Warnings";
            instoreOrderGroupBind.Name = "CartPrepareVNextWorkflow";
            instoreOrderGroupBind.Path = "OrderGroup";
            this.checkInstoreInventoryActivity1.Description = "Checks Inventory for in-store pickup and reserves items accordingly.";
            this.checkInstoreInventoryActivity1.Name = "checkInstoreInventoryActivity1";
            this.checkInstoreInventoryActivity1.SetBinding(HandoffActivityBase.PickupWarehouseInShipmentProperty, instorePickupWarehouseBind);
            this.checkInstoreInventoryActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, instoreWarningsBind);
            this.checkInstoreInventoryActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, instoreOrderGroupBind);

            // ifElseBranchActivity2
            this.ifElseBranchActivity2.Activities.Add(this.checkInventoryActivity2);
            this.ifElseBranchActivity2.Name = "ifElseBranchActivity2";

            // ifElseBranchActivity1
            this.ifElseBranchActivity1.Activities.Add(this.checkInstoreInventoryActivity1);
            checkInstoreInventoryCondition.Condition += new EventHandler<ConditionalEventArgs>(this.CheckInstoreInventory);
            this.ifElseBranchActivity1.Condition = checkInstoreInventoryCondition;
            this.ifElseBranchActivity1.Name = "ifElseBranchActivity1";

            // CalculateTotalsVNextActivity
            totalsOrderGroupBind.Name = "CartPrepareVNextWorkflow";
            totalsOrderGroupBind.Path = "OrderGroup";
            totalsWarningsBind.Name = "CartPrepareVNextWorkflow";
            totalsWarningsBind.Path = "Warnings";
            this.CalculateTotalsVNextActivity.Name = "CalculateTotalsVNextActivity";
            this.CalculateTotalsVNextActivity.SetBinding(OrderGroupActivityBase.OrderGroupProperty, totalsOrderGroupBind);
            this.CalculateTotalsVNextActivity.SetBinding(OrderGroupActivityBase.WarningsProperty, totalsWarningsBind);

            // CalculateDiscountsVNextActivity1
            calculateDiscountsOrderGroupBind.Name = "CartPrepareVNextWorkflow";
            calculateDiscountsOrderGroupBind.Path = "OrderGroup";
            calculateDiscountsWarningsBind.Name = "CartPrepareVNextWorkflow";
            calculateDiscountsWarningsBind.Path = "Warnings";
            this.CalculateDiscountsVNextActivity1.Name = "CalculateDiscountsVNextActivity1";
            this.CalculateDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, calculateDiscountsOrderGroupBind);
            this.CalculateDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, calculateDiscountsWarningsBind);

            // RemoveDiscountsVNextActivity1
            removeDiscountsOrderGroupBind.Name = "CartPrepareVNextWorkflow";
            removeDiscountsOrderGroupBind.Path = "OrderGroup";
            removeDiscountsWarningsBind.Name = "CartPrepareVNextWorkflow";
            removeDiscountsWarningsBind.Path = "Warnings";
            this.RemoveDiscountsVNextActivity1.Name = "RemoveDiscountsVNextActivity1";
            this.RemoveDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, removeDiscountsOrderGroupBind);
            this.RemoveDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, removeDiscountsWarningsBind);

            // ifElseActivity1
            this.ifElseActivity1.Activities.Add(this.ifElseBranchActivity1);
            this.ifElseActivity1.Activities.Add(this.ifElseBranchActivity2);
            this.ifElseActivity1.Name = "ifElseActivity1";

            // getFulfillmentWarehouseActivity1
            fulfillmentPickupWarehouseBind.Name = "CartPrepareVNextWorkflow";
            fulfillmentPickupWarehouseBind.Path = "PickupWarehouseInShipment";
            fulfillmentWarningsBind.Name = "CartPrepareVNextWorkflow";
            fulfillmentWarningsBind.Path = "Warnings";
            fulfillmentOrderGroupBind.Name = "CartPrepareVNextWorkflow";
            fulfillmentOrderGroupBind.Path = "OrderGroup";
            this.getFulfillmentWarehouseActivity1.Name = "getFulfillmentWarehouseActivity1";
            this.getFulfillmentWarehouseActivity1.SetBinding(HandoffActivityBase.PickupWarehouseInShipmentProperty, fulfillmentPickupWarehouseBind);
            this.getFulfillmentWarehouseActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, fulfillmentWarningsBind);
            this.getFulfillmentWarehouseActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, fulfillmentOrderGroupBind);

            // validateLineItemsActivity1
            validateOrderGroupBind.Name = "CartPrepareVNextWorkflow";
            validateOrderGroupBind.Path = "OrderGroup";
            validateWarningsBind.Name = "CartPrepareVNextWorkflow";
            validateWarningsBind.Path = "Warnings";
            this.validateLineItemsActivity1.Name = "validateLineItemsActivity1";
            this.validateLineItemsActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, validateOrderGroupBind);
            this.validateLineItemsActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, validateWarningsBind);

            // CartPrepareVNextWorkflow
            this.Activities.Add(this.validateLineItemsActivity1);
            this.Activities.Add(this.getFulfillmentWarehouseActivity1);
            this.Activities.Add(this.ifElseActivity1);
            this.Activities.Add(this.RemoveDiscountsVNextActivity1);
            this.Activities.Add(this.CalculateDiscountsVNextActivity1);
            this.Activities.Add(this.CalculateTotalsVNextActivity);
            this.Name = "CartPrepareVNextWorkflow";
            this.CanModifyActivities = false;
        }
    }
}
