/*
 * An ASP.NET data-bound control that shows a filter expression tree as FilterExpressionItem
 * controls inside two nested panels. The tree comes from a FilterExpressionProvider, picked by
 * ProviderName or else by the configured default. That provider loads the saved filters for
 * ExpressionPlace and ExpressionKey, and the result is kept in ViewState under one read-only
 * composite root. CreateChildControls walks the tree depth first and adds one item per node, plus
 * an extra add-element item where a node may take children. OnPreRender then hooks the client
 * script to the outer panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.BusinessFoundation
{
	public class FilterExpressionBuilder : CompositeDataBoundControl
	{
		private FilterExpressionProvider _provider;
		/// <summary>
		/// Registration key for both the script include and the startup block, so each is
		/// registered at most once per page.
		/// </summary>
		private const string scriptKey = "689736B5-5CB3-40ba-8854-5C4392D665DC";

		#region protected Panel mainDiv;
		protected Panel mainDiv;
		#endregion
		#region protected Panel itemsDiv;
		protected Panel itemsDiv;
		#endregion

		#region ProviderName

		public string ProviderName
		{
			get
			{
				if (ViewState["_ProviderName"] == null)
				{
					return string.Empty;
				}
				return ViewState["_ProviderName"].ToString();
			}
			set
			{
				ViewState["_ProviderName"] = value;
			}
		}

		#endregion

		#region DataSource

		public override object DataSource
		{
			get
			{
				return base.DataSource;
			}
			set
			{
				base.DataSource = value;
				// Also hands the data to the provider, so this setter looks up Provider and throws
				// if ProviderName is unknown.
				this.Provider.DataSource = value;
			}
		}

		#endregion

		#region Provider

		public FilterExpressionProvider Provider
		{
			get
			{
				// Resolved once and cached for the life of this control instance. It is not kept
				// in ViewState, so each request looks it up again from configuration.
				if (_provider == null)
				{
					if (ProviderName != string.Empty)
					{
						// An unknown ProviderName throws at once instead of leaving _provider
						// null.
						if (BusinessFoundationConfigurationSection.Instance.FilterExpressionProviderCollection[ProviderName] == null)
							throw new ArgumentNullException(string.Format("Provider: {0} doesnt exist in provider collection", ProviderName));

						_provider = (FilterExpressionProvider)BusinessFoundationConfigurationSection.Instance.FilterExpressionProviderCollection[ProviderName];
					}
					else
					{
						// An empty ProviderName falls back to the provider named as default in
						// configuration.
						_provider = (FilterExpressionProvider)BusinessFoundationConfigurationSection.Instance.FilterExpressionProviderCollection[BusinessFoundationConfigurationSection.Instance.FilterExpressionDefaultProvider];
					}
				}
				return _provider;
			}
		}

		#endregion

		#region ExpressionPlace
		public string ExpressionPlace
		{
			get
			{
				if (ViewState["ExpressionPlace"] != null)
				{
					return (string)ViewState["ExpressionPlace"];
				}
				return string.Empty;
			}
			set
			{
				ViewState["ExpressionPlace"] = value;
			}
		}
		#endregion

		#region ExpressionKey
		public string ExpressionKey
		{
			get
			{
				if (ViewState["ExpressionKey"] != null)
				{
					return (string)ViewState["ExpressionKey"];
				}
				return string.Empty;
			}
			set
			{
				ViewState["ExpressionKey"] = value;
			}
		}
		#endregion

		#region BlockEnable
		public bool BlockEnable
		{
			get
			{
				if (ViewState["BlockEnable"] == null)
				{
					// Default true
					return true;
				}
				return (bool)ViewState["BlockEnable"];
			}
			set
			{
				ViewState["BlockEnable"] = value;
			}
		}
		#endregion

		#region NodeCollection

		public FilterExpressionNodeCollection NodeCollection
		{
			get
			{
				if (ViewState["_nodeCollection"] == null)
				{
					FilterExpressionNode node;
					// The root's key is the empty Guid's string form. ProceedNodeCollection treats
					// that key as one that may always receive an add-element item.
					node = new FilterExpressionNode(FilterExpressionNodeType.Composite, Guid.Empty.ToString());
					node.ReadOnly = true;

					// Saved filters become children of the root, so NodeCollection[0] is always
					// this root.
					node.ChildNodes.AddRange(this.Provider.LoadFilters(ExpressionPlace, ExpressionKey));

                    // Stored in ViewState, so later postbacks reuse the edited tree instead of
                    // reloading it from the provider.
                    ViewState["_nodeCollection"] = new FilterExpressionNodeCollection(new[] { node });
				}
				return (FilterExpressionNodeCollection)ViewState["_nodeCollection"];
			}
		}

		internal FilterExpressionNodeCollection NewElementsCollection(FilterExpressionNode parent)
		{
			return this.Provider.GetNewElements(ExpressionPlace, parent);
		}

		public void ClearNewElementsCollection()
		{
			ViewState["_NewElementsCollection"] = null;
		}

		#endregion

		#region OnLoad
		protected override void OnLoad(EventArgs e)
		{
			//This control includes child controls therefore EnableViewState is set to true.
			EnableViewState = true;
			base.OnLoad(e);
		}
		#endregion

		#region OnPreRender
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// This block needs mainDiv, which CreateChildControls creates, and the script include
			// registered there.
			if (!this.Page.ClientScript.IsClientScriptBlockRegistered(scriptKey + "_block"))
			{
				this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
					scriptKey + "_block",
					string.Format("attachEventToMainContainer('{0}');", this.mainDiv.ClientID),
					true);
			}
		}
		#endregion

		public void PerformControls()
		{
			this.DataBind();
		}

		#region CreateChildControls
		/// <summary>
		/// Rebuilds the tree of controls. When dataBinding is true, the data also reaches the
		/// provider through the DataSource setter.
		/// </summary>
		protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
		{
			//Bind data to the controls and return instanced of those created controls.
			if (dataBinding)
			{
				DataSource = dataSource;
			}

			//Count of added control is used and returned to the databinder.
			if (Controls.Count > 0) return 0;

			mainDiv = new Panel();
			mainDiv.ID = "mainDiv";

			itemsDiv = new Panel();
			itemsDiv.ID = "itemsDiv";
			mainDiv.Controls.Add(itemsDiv);

			if (!Page.ClientScript.IsClientScriptIncludeRegistered(scriptKey))
			{
				Page.ClientScript.RegisterClientScriptInclude(
					scriptKey,
					Page.ClientScript.GetWebResourceUrl(
					this.GetType(),
					"Mediachase.BusinessFoundation.FilterExpression.Scripts.FilterExpressionBuilder.js"
					)
				);
			}

			// Resetting the counter gives the same tree the same IDs on every request. For
			// example, a root with two keyed element children gives root fei_1, children fei_2 and
			// fei_3, and the root's add item fei_4.
			_counter = 0;
			ProceedNodeCollection(NodeCollection[0]);

			this.Controls.Add(mainDiv);

			return 1;
		}
		#endregion

		private bool CanAddChildNodes(FilterExpressionNode node)
		{
			bool result = true;
			if (node.Attributes != null && node.Attributes[FilterExpressionNode.filterExpressionChildEnableKey] != null)
			{
				// A missing attribute allows children. A value that Convert.ToBoolean cannot read
				// throws instead of defaulting.
				result = Convert.ToBoolean(node.Attributes[FilterExpressionNode.filterExpressionChildEnableKey],
					System.Globalization.CultureInfo.InvariantCulture);
			}
			return result;
		}

		private int _counter;
		private void ProceedNodeCollection(FilterExpressionNode node)
		{
			if (node == null)
				return;

			FilterExpressionItem item;
			item = new FilterExpressionItem(this);
			item.CurrentNode = node;
			// The counter increments before each item, both here and for add items, so IDs are
			// unique within one build.
			_counter++; item.ID = string.Format("fei_{0}", _counter);
			item.ExpressionPlace = ExpressionPlace;
			item.DataBind();

			itemsDiv.Controls.Add(item);

			if (node.ChildNodes != null)
			{
				// Children are handled before this node's own add item, so the add item appears
				// after the node's whole subtree.
				foreach (FilterExpressionNode childNode in node.ChildNodes)
				{
					ProceedNodeCollection(childNode);
				}
			}

			// Add one more item to this node, unless it is an element node with a key
			if (
				(node.NodeType != FilterExpressionNodeType.Element || node.Key == Guid.Empty.ToString())
			   && CanAddChildNodes(node)
			   )
			{
				// Looks for a child under this fixed key. If one exists as an Element node, no
				// second add item is created.
				FilterExpressionNode newone = node.ChildNodes.Find("F8BA7413-CB13-4077-B67A-F238BBFF3A02", true);
				if (node.ChildNodes == null || newone == null || newone.NodeType != FilterExpressionNodeType.Element)
				{
					FilterExpressionItem itemPlus;
					itemPlus = new FilterExpressionItem(this);
					// Marks the item as the control for adding a new element under this node
					// rather than showing the node.
					itemPlus.AddElement = true;
					itemPlus.CurrentNode = node;
					itemPlus.ExpressionPlace = ExpressionPlace;
					_counter++; itemPlus.ID = string.Format("fei_{0}", _counter);
					itemPlus.DataBind();
					itemsDiv.Controls.Add(itemPlus);
				}
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
		}
	}
}
