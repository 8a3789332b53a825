/*
 * Recomputes an order group's totals by running three activities in sequence against one shared
 * OrderGroup and Warnings dictionary: discounts are removed, then calculated, then totals updated.
 * Each activity's OrderGroup and Warnings properties are bound to this workflow's properties of
 * the same names, so callers set OrderGroup before running and read Warnings afterward.
 * UsageStatus and PickupWarehouseInShipment are stored here, but no activity in this file binds to
 * them.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Marketing;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Pricing;
using Mediachase.Commerce.Workflow.Activities;
using Mediachase.Commerce.Workflow.Activities.OrderGroupActivities;

namespace Mediachase.Commerce.Workflow.Admin
{
    public class POCalculateTotalsVNextWorkflow : SequentialWorkflowActivity
    {
        #region Property
        public OrderGroup OrderGroup
        {
            get
            {
                return _OrderGroup;
            }
            set
            {
                this._OrderGroup = value;
            }
        }

        public StringDictionary Warnings
        {
            get
            {
                return _Warnings;
            }
        }

        public PromotionUsageStatus UsageStatus
        {
            get
            {
                return _usageStatus;
            }
            set
            {
                _usageStatus = value;
            }
        }

        public Dictionary<int, Inventory.IWarehouse> PickupWarehouseInShipment
        {
            get
            {
                return this._PickupWarehouseInShipment;
            }
            set
            {
                this._PickupWarehouseInShipment = value;
            }
        }

        #endregion

        #region Variables
        private OrderGroup _OrderGroup = null;
        /// <summary>
        /// Created once and exposed without a setter, so all three activities write into this same
        /// dictionary.
        /// </summary>
        private StringDictionary _Warnings = new StringDictionary();
        private PromotionUsageStatus _usageStatus;
        private Dictionary<int, Inventory.IWarehouse> _PickupWarehouseInShipment;
        private UpdateTotalsVNextActivity updateTotalsVNextActivity1;
        private CalculateDiscountsVNextActivity CalculateDiscountsVNextActivity1;
        private RemoveDiscountsVNextActivity RemoveDiscountsVNextActivity1;
        #endregion

        public POCalculateTotalsVNextWorkflow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Activities run in the order they are added, so discounts are cleared before being
        /// recalculated and totals come last. Each binding's Name is this workflow's name, so its
        /// Path resolves against this class's properties.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            ActivityBind updateOrderGroupBind = new ActivityBind();
            ActivityBind updateWarningsBind = new ActivityBind();
            ActivityBind calculateOrderGroupBind = new ActivityBind();
            ActivityBind calculateWarningsBind = new ActivityBind();
            ActivityBind removeOrderGroupBind = new ActivityBind();
            ActivityBind removeWarningsBind = new ActivityBind();
            this.updateTotalsVNextActivity1 = new UpdateTotalsVNextActivity();
            this.CalculateDiscountsVNextActivity1 = new CalculateDiscountsVNextActivity();
            this.RemoveDiscountsVNextActivity1 = new RemoveDiscountsVNextActivity();
            // 
            // updateTotalsVNextActivity1
            // 
            updateOrderGroupBind.Name = "POCalculateTotalsVNextWorkflow";
            updateOrderGroupBind.Path = "OrderGroup";
            updateWarningsBind.Name = "POCalculateTotalsVNextWorkflow";
            updateWarningsBind.Path = "Warnings";
            this.updateTotalsVNextActivity1.Name = "updateTotalsVNextActivity1";
            this.updateTotalsVNextActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, updateOrderGroupBind);
            this.updateTotalsVNextActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, updateWarningsBind);
            // 
            // CalculateDiscountsVNextActivity1
            // 
            calculateOrderGroupBind.Name = "POCalculateTotalsVNextWorkflow";
            calculateOrderGroupBind.Path = "OrderGroup";
            calculateWarningsBind.Name = "POCalculateTotalsVNextWorkflow";
            calculateWarningsBind.Path = "Warnings";
            this.CalculateDiscountsVNextActivity1.Name = "CalculateDiscountsVNextActivity1";
            this.CalculateDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, calculateOrderGroupBind);
            this.CalculateDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, calculateWarningsBind);
            // 
            // RemoveDiscountsVNextActivity1
            // 
            removeOrderGroupBind.Name = "POCalculateTotalsVNextWorkflow";
            removeOrderGroupBind.Path = "OrderGroup";
            removeWarningsBind.Name = "POCalculateTotalsVNextWorkflow";
            removeWarningsBind.Path = "Warnings";
            this.RemoveDiscountsVNextActivity1.Name = "RemoveDiscountsVNextActivity1";
            this.RemoveDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.OrderGroupProperty, removeOrderGroupBind);
            this.RemoveDiscountsVNextActivity1.SetBinding(OrderGroupActivityBase.WarningsProperty, removeWarningsBind);
            // 
            // POCalculateTotalsVNextWorkflow
            // 
            this.Activities.Add(this.RemoveDiscountsVNextActivity1);
            this.Activities.Add(this.CalculateDiscountsVNextActivity1);
            this.Activities.Add(this.updateTotalsVNextActivity1);
            this.Name = "POCalculateTotalsVNextWorkflow";
            this.CanModifyActivities = false;
        }
    }
}
