/*
 * Shared base for the meta field editors: it carries the MetaObject and LanguageCode assigned
 * before binding, reads current values from that MetaObject when one is set, and forwards
 * ValidationGroup to a child validator with ID RequiredFieldValidator1.
 */
#region

using System;
using Mediachase.MetaDataPlus;
using Mediachase.Commerce.Storage;
using Mediachase.Web.Console.Interfaces;

#endregion

namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{
	/// <summary>
	///		Summary description for MetaControlBase.
	/// </summary>
	public abstract class MetaControlBase : ExtendedPropertyControlBase, IMetaControl
	{

		#region MetaObject
		public MetaObject MetaObject
		{
			get;
			set;
		}
		#endregion

		#region LanguageCode
		public string LanguageCode
		{
			get;
			set;
		}
		#endregion

		#region ValidationGroup
		public string ValidationGroup
		{
			get
			{
				// A control without that validator reports an empty group, and the setter below
				// does nothing.
				System.Web.UI.WebControls.RequiredFieldValidator ctrl = this.FindControl("RequiredFieldValidator1") as System.Web.UI.WebControls.RequiredFieldValidator;
				if (ctrl != null)
					return ctrl.ValidationGroup;
				else
					return String.Empty;
			}
			set
			{
				System.Web.UI.WebControls.RequiredFieldValidator ctrl = this.FindControl("RequiredFieldValidator1") as System.Web.UI.WebControls.RequiredFieldValidator;
				if (ctrl != null)
				{
					ctrl.ValidationGroup = value;
				}
			}
		}

		#endregion


		#region Update()
		/// <summary>
		/// Updates this instance.
		/// </summary>
		public virtual void Update()
		{
			// Subclasses that save values must override this, or saving throws.
			throw new NotSupportedException();
		}
		#endregion



		protected override object GetMetaFieldValue()
		{
			// Without a MetaObject the value comes from the base class instead of the indexer.
			if (this.MetaObject != null)
				return this.MetaObject[MetaField.Name];
			else
				return base.GetMetaFieldValue ();
		}
	}
}
