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
    using Mediachase.Commerce.Marketing;

    public class CartCheckoutWorkflow : SequentialWorkflowActivity
    {
        private OrderGroup _OrderGroup;
        private bool _IsIgnoreProcessPayment;
        private System.Collections.Generic.Dictionary<int, Mediachase.Commerce.Inventory.IWarehouse> _PickupWarehouseInShipment = null;

        private Mediachase.Commerce.Workflow.Activities.Cart.ProcessPaymentActivity processPaymentActivity1;
        private IfElseBranchActivity ifElseBranchActivity1;
        private Mediachase.Commerce.Workflow.Activities.Cart.RecordPromotionUsageActivity recordPromotionUsageActivity1;
        private Mediachase.Commerce.Workflow.Activities.Cart.AdjustInventoryActivity adjustInventoryActivity1;
        private Mediachase.Commerce.Workflow.Activities.CalculateTotalsActivity calculateTotalsActivity1;
        private IfElseActivity ifElseActivity1;

        public OrderGroup OrderGroup
        {
            get { return _OrderGroup; }
            set { _OrderGroup = value; }
        }

        // Please note: this is an INPUT PROPERTY, you either set it or leave it to default "false".
        public bool IsIgnoreProcessPayment
        {
            get { return this._IsIgnoreProcessPayment; }
            set { this._IsIgnoreProcessPayment = value; }
        }

        private void RunProcessPayment(object sender, ConditionalEventArgs e)
        {
            e.Result = !IsIgnoreProcessPayment;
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

        public CartCheckoutWorkflow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            ActivityBind paymentOrderGroupBind = new ActivityBind();
            CodeCondition runProcessPaymentCondition = new CodeCondition();
            ActivityBind promotionOrderGroupBind = new ActivityBind();
            ActivityBind inventoryOrderGroupBind = new ActivityBind();
            ActivityBind inventoryWarningsBind = new ActivityBind();
            ActivityBind totalsOrderGroupBind = new ActivityBind();

            this.processPaymentActivity1 = new Mediachase.Commerce.Workflow.Activities.Cart.ProcessPaymentActivity();
            this.ifElseBranchActivity1 = new IfElseBranchActivity();
            this.recordPromotionUsageActivity1 = new Mediachase.Commerce.Workflow.Activities.Cart.RecordPromotionUsageActivity();
            this.adjustInventoryActivity1 = new Mediachase.Commerce.Workflow.Activities.Cart.AdjustInventoryActivity();
            this.calculateTotalsActivity1 = new Mediachase.Commerce.Workflow.Activities.CalculateTotalsActivity();
            this.ifElseActivity1 = new IfElseActivity();

            // processPaymentActivity1
            paymentOrderGroupBind.Name = "CartCheckoutWorkflow";
            paymentOrderGroupBind.Path = "OrderGroup";
            this.processPaymentActivity1.Name = "processPaymentActivity1";
            this.processPaymentActivity1.Payment = null;
            this.processPaymentActivity1.Shipment = null;
            this.processPaymentActivity1.Warnings = null;
            this.processPaymentActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, paymentOrderGroupBind);

            // ifElseBranchActivity1
            this.ifElseBranchActivity1.Activities.Add(this.processPaymentActivity1);
            runProcessPaymentCondition.Condition += new EventHandler<ConditionalEventArgs>(this.RunProcessPayment);
            this.ifElseBranchActivity1.Condition = runProcessPaymentCondition;
            this.ifElseBranchActivity1.Name = "ifElseBranchActivity1";

            // recordPromotionUsageActivity1
            promotionOrderGroupBind.Name = "CartCheckoutWorkflow";
            promotionOrderGroupBind.Path = "OrderGroup";
            this.recordPromotionUsageActivity1.Name = "recordPromotionUsageActivity1";
            this.recordPromotionUsageActivity1.UsageStatus = PromotionUsageStatus.Used;
            this.recordPromotionUsageActivity1.Warnings = null;
            this.recordPromotionUsageActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, promotionOrderGroupBind);

            // adjustInventoryActivity1
            inventoryOrderGroupBind.Name = "CartCheckoutWorkflow";
            inventoryOrderGroupBind.Path = "OrderGroup";
            inventoryWarningsBind.Name = "CartCheckoutWorkflow";
            inventoryWarningsBind.Path = "Warnings";
            this.adjustInventoryActivity1.Description = "Adjusts Inventory.";
            this.adjustInventoryActivity1.Name = "adjustInventoryActivity1";
            this.adjustInventoryActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, inventoryOrderGroupBind);
            this.adjustInventoryActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, inventoryWarningsBind);

            // calculateTotalsActivity1
            totalsOrderGroupBind.Name = "CartCheckoutWorkflow";
            totalsOrderGroupBind.Path = "OrderGroup";
            this.calculateTotalsActivity1.Name = "calculateTotalsActivity1";
            this.calculateTotalsActivity1.Warnings = null;
            this.calculateTotalsActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, totalsOrderGroupBind);

            // ifElseActivity1
            this.ifElseActivity1.Activities.Add(this.ifElseBranchActivity1);
            this.ifElseActivity1.Name = "ifElseActivity1";

            // CartCheckoutWorkflow
            this.Activities.Add(this.ifElseActivity1);
            this.Activities.Add(this.calculateTotalsActivity1);
            this.Activities.Add(this.adjustInventoryActivity1);
            this.Activities.Add(this.recordPromotionUsageActivity1);
            this.Name = "CartCheckoutWorkflow";
            this.CanModifyActivities = false;
        }
    }
}
