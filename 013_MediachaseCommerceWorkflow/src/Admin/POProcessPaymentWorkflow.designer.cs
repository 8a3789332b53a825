namespace Mediachase.Commerce.Workflow.Admin
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Workflow.ComponentModel.Compiler;
    using System.Workflow.ComponentModel.Serialization;
    using System.Workflow.ComponentModel;
    using System.Workflow.ComponentModel.Design;
    using System.Workflow.Runtime;
    using System.Workflow.Activities;
    using System.Workflow.Activities.Rules;

    public partial class POProcessPaymentWorkflow
    {
        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponent()
        {
			this.CanModifyActivities = true;
			System.Workflow.ComponentModel.ActivityBind activitybind1 = new System.Workflow.ComponentModel.ActivityBind();
			System.Workflow.ComponentModel.ActivityBind activitybind2 = new System.Workflow.ComponentModel.ActivityBind();
			System.Workflow.ComponentModel.ActivityBind activitybind3 = new System.Workflow.ComponentModel.ActivityBind();
			this.calculateTotalsActivity1 = new Mediachase.Commerce.Workflow.Activities.Cart.CalculateTotalsActivity();
			this.calculateTaxActivity1 = new Mediachase.Commerce.Workflow.Activities.Cart.CalculateTaxActivity();
			this.calculateTotalsActivity2 = new Mediachase.Commerce.Workflow.Activities.Cart.CalculateTotalsActivity();
			// 
			// calculateTotalsActivity1
			// 
			activitybind1.Name = "POProcessPaymentWorkflow";
			activitybind1.Path = "OrderGroup";
			this.calculateTotalsActivity1.Name = "calculateTotalsActivity1";
			this.calculateTotalsActivity1.SetBinding(Mediachase.Commerce.Workflow.Activities.Cart.CalculateTotalsActivity.OrderGroupProperty, ((System.Workflow.ComponentModel.ActivityBind)(activitybind1)));
			// 
			// calculateTaxActivity1
			// 
			activitybind2.Name = "POProcessPaymentWorkflow";
			activitybind2.Path = "OrderGroup";
			this.calculateTaxActivity1.Name = "calculateTaxActivity1";
			this.calculateTaxActivity1.SetBinding(Mediachase.Commerce.Workflow.Activities.Cart.CalculateTaxActivity.OrderGroupProperty, ((System.Workflow.ComponentModel.ActivityBind)(activitybind2)));
			// 
			// calculateTotalsActivity2
			// 
			activitybind3.Name = "POProcessPaymentWorkflow";
			activitybind3.Path = "OrderGroup";
			this.calculateTotalsActivity2.Name = "calculateTotalsActivity2";
			this.calculateTotalsActivity2.SetBinding(Mediachase.Commerce.Workflow.Activities.Cart.CalculateTotalsActivity.OrderGroupProperty, ((System.Workflow.ComponentModel.ActivityBind)(activitybind3)));
			// 
			// POProcessPaymentWorkflow
			// 
			this.Activities.Add(this.calculateTotalsActivity2);
			this.Activities.Add(this.calculateTaxActivity1);
			this.Activities.Add(this.calculateTotalsActivity1);
			this.Name = "POProcessPaymentWorkflow";
			this.CanModifyActivities = false;

		}

        #endregion
    }
}
