/*
 * Shows the catalog node relations of one catalog entry in a grid and deletes the ones the user
 * removes. LoadContext takes the shared relation DTO and the entry id from the entry model.
 * BindForm fills the grid from those relations, and the grid's delete command collects the removed
 * grid items. SaveChanges then marks the matching relation rows deleted in the shared DTO.
 * LoadContext must run before BindForm or SaveChanges, since both read the fields it sets.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

using ComponentArt.Web.UI;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Manager.Apps.Catalog;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;

#endregion

namespace Mediachase.Commerce.Manager.Catalog.Tabs
{
	/// <summary>
	/// Tab that lists and removes the catalog node relations of a product.
	/// </summary>
	public partial class EditProductRelationTab : CatalogBaseUserControl, IAdminTabControl, IDynamicParamControl, IAdminContextControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EditProductRelationTab"/> class.
		/// </summary>
		public EditProductRelationTab()
		{
			// Created here so that delete commands raised before SaveChanges always have a list to
			// add to.
			_removedItems = new List<GridItem>();
		}

		/// <summary>
		/// Performs the data object binding process.
		/// </summary>
		public override void DataBind()
		{
			base.DataBind();
			BindForm();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Web.UI.Control.Load" /> event.
		/// </summary>
		/// <param name="sender">The <see cref="T:System.Object" /> that raised the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// The grid is filled only on the first request; later requests rely on the grid's own
			// state or on an explicit DataBind call.
			if (!Page.IsPostBack)
			{
				BindForm();
			}
		}

		/// <summary>
		/// Walks up through ParentNodeId while it is above zero, putting each parent's name in
		/// front, and finally puts the catalog name first. For example, node Shirts under Men in
		/// catalog Fashion gives Fashion\Men\Shirts. Each ancestor costs one node lookup.
		/// </summary>
		private static string GetCatalogNodeFullPath(CatalogNodeDto.CatalogNodeRow catalogNode)
		{
			CatalogNodeDto.CatalogNodeRow node = catalogNode;
			string path = node.Name;

			while (node.ParentNodeId > 0)
			{
				node = CatalogContext.Current.GetCatalogNodeDto(node.ParentNodeId).CatalogNode[0];
				path = String.Format("{0}\\{1}", node.Name, path);
			}

			CatalogDto catalogNodeDto = CatalogContext.Current.GetCatalogDto(node.CatalogId);
			path = String.Format("{0}\\{1}", catalogNodeDto.Catalog[0].Name, path);

			return path;
		}

		#region IAdminTabControl Members

		/// <summary>
		/// Saves the changes.
		/// </summary>
		/// <param name="context">The context.</param>
		public void SaveChanges(IDictionary context)
		{
			// Runs backwards over the rows. Rows already deleted are skipped, because ADO.NET
			// throws when a deleted row's current values are read.
			for (int i = _mappingRelationDto.NodeEntryRelation.Count - 1; i >= 0; i--)
			{
				CatalogRelationDto.NodeEntryRelationRow relation = _mappingRelationDto.NodeEntryRelation[i];
				if (relation.RowState == DataRowState.Deleted)
				{
					continue;
				}

				foreach (GridItem removedItem in _removedItems)
				{
					string nodeCode = removedItem["ID"].ToString();

					// A removed grid item matches a relation by node code, since the ID column
					// holds the code rather than the node id.
					if (CatalogContext.Current.GetCatalogNodeDto(relation.CatalogNodeId).CatalogNode[0].Code == nodeCode)
					{
						if (relation.RowState != DataRowState.Deleted &&
							relation.CatalogEntryId == _catalogEntryId)
						{
							relation.Delete();
							// Stops after the first match, so a relation is deleted at most once.
							break;
						}
					}
				}
			}
		}

		#endregion

		#region IDynamicParamControl Members

		/// <summary>
		/// Loads the context.
		/// </summary>
		/// <param name="context">The context.</param>
		public void LoadContext(IDictionary context)
		{
			var model = CatalogEntryModel.GetModel(context);

			_mappingRelationDto = model.MappingCatalogRelationDto;
			
			// Single throws unless the model holds exactly one entry row.
			CatalogEntryDto.CatalogEntryRow entryRow = model.CatalogEntryDto.CatalogEntry.Single();

			if (entryRow.RowState == DataRowState.Added)
			{
				// A newly added entry uses -1, so only relations whose CatalogEntryId is -1 are
				// shown and removed for it.
				_catalogEntryId = -1;
			}
			else
			{
				_catalogEntryId = entryRow.CatalogEntryId;
			}
		}
		#endregion

		#region Methods

		private IEnumerable<CatalogRelationDto.NodeEntryRelationRow> GetCurrentRelations()
		{
			return _mappingRelationDto.NodeEntryRelation.Where(relation => relation.CatalogEntryId == _catalogEntryId);
		}

		/// <summary>
		/// Binds the form.
		/// </summary>
		protected void BindForm()
		{
			GridHelper.BindGrid(RelationsGrid, "Catalog", "Relations-List");

			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("ID", typeof(string)));
			dt.Columns.Add(new DataColumn("Name", typeof(string)));
			dt.Columns.Add(new DataColumn("FullPath", typeof(string)));

			foreach (CatalogRelationDto.NodeEntryRelationRow relation in GetCurrentRelations())
			{
				DataRow dr = dt.NewRow();

				CatalogNodeDto.CatalogNodeRow nodeRow = CatalogContext.Current.GetCatalogNodeDto(relation.CatalogNodeId).CatalogNode[0];

				string catalogId = nodeRow.CatalogId.ToString();
				string nodeId = nodeRow.CatalogNodeId.ToString();
				// The link switches the client view to the node list of that catalog and node. The
				// node name is HTML-encoded, but the anchor markup is not.
				string link = String.Format("<a href=\"javascript:CSManagementClient.ChangeView('Catalog', 'Node-List', 'catalogid={0}&catalognodeid={1}')\">", catalogId, nodeId);
				dr["ID"] = nodeRow.Code;
				dr["Name"] = link + HttpUtility.HtmlEncode(nodeRow.Name) + "</a>";
				dr["FullPath"] = HttpUtility.HtmlEncode(GetCatalogNodeFullPath(nodeRow));

				dt.Rows.Add(dr);
			}

			RelationsGrid.DataSource = dt;
			RelationsGrid.DataBind();
		}

		#endregion

		protected override void OnInit(EventArgs e)
		{
			// Subscribed during OnInit so that the handler is attached before postback events are
			// raised.
			RelationsGrid.DeleteCommand += RelationsGrid_DeleteCommand;

			base.OnInit(e);
		}

		private void RelationsGrid_DeleteCommand(object sender, GridItemEventArgs e)
		{
			_removedItems.Add(e.Item);
		}

	    private readonly List<GridItem> _removedItems;

        private CatalogRelationDto _mappingRelationDto;
        private int _catalogEntryId;
	}
}
