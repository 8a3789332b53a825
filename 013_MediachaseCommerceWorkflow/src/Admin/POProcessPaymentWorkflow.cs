/*
 * Holds the order group that a workflow of totals, tax and totals steps works on, plus a warnings
 * dictionary. The constructor builds that step sequence, binding each step to the OrderGroup
 * property by name.
 */
namespace Mediachase.Commerce.Workflow.Admin
{
	using Mediachase.Commerce.Orders;
	using System.Collections.Specialized;
	using System.ComponentModel.Design;
	using System.Workflow.ComponentModel.Compiler;
	using System.Workflow.ComponentModel.Serialization;
	using System.Workflow.ComponentModel;
	using System.Workflow.ComponentModel.Design;
	using System.Workflow.Runtime;
	using System.Workflow.Activities;
	using System.Workflow.Activities.Rules;
	
	public partial class POProcessPaymentWorkflow : SequentialWorkflowActivity
	{
		/// <summary>
		/// Renaming this property breaks the step bindings, which refer to it by the string
		/// "OrderGroup".
		/// </summary>
		public OrderGroup OrderGroup
		{
			get
			{
				return _OrderGroup;
			}			
			set
			{
				_OrderGroup = value;
			}
		}

		public StringDictionary Warnings
		{
			get
			{
				return _Warnings;
			}
		}

		/// <summary>
		/// Warnings has no setter, so callers share this one instance for the workflow's life.
		/// </summary>
		private StringDictionary _Warnings = new StringDictionary();

		public POProcessPaymentWorkflow()
		{
			InitializeComponent();
		}
	}
}
