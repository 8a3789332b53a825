/*
 * Answers a tree request by reading the posted type value and, for the markets type, writing every
 * market to the response as a JSON array of tree nodes. Page_Load goes through ListType to
 * BindMarket, which builds the nodes and hands them to WriteArray. Root and None write nothing.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Web;
using System.Web.UI.HtmlControls;
using EPiServer.ServiceLocation;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Mediachase.Web.Console.Common;

public class Apps_Markets_Tree_TreeSource : Mediachase.Web.Console.BaseClasses.BasePage {
	private const string ModuleName = "Markets";

	protected HtmlHead Head1;

	protected void Page_Load(object sender, EventArgs e) {
		BindList();
	}

	private void BindList() {
		switch (this.ListType) {
			case TreeListType.Markets:
				BindMarket();
				break;
		}
	}
	/// <summary>
	/// Prefixes the id with the module name, so a market id EU becomes Markets_EU.
	/// </summary>
	private string MakeNodeId(string baseId) {
		return ModuleName + "_" + baseId;
	}

	private void BindMarket()
	{
		var mRes = new List<Mediachase.BusinessFoundation.JsonTreeNode>();

		foreach (IMarket obj in ServiceLocator.Current.GetInstance<IMarketService>().GetAllMarkets())
		{
			Mediachase.BusinessFoundation.JsonTreeNode node = Mediachase.BusinessFoundation.JsonTreeNode.CreateNode(
				MakeNodeId(obj.MarketId.Value),
				HttpUtility.HtmlEncode(obj.MarketId.Value),
				ModuleName,
				"Market-Edit",
				string.Format("marketid={0}", obj.MarketId),
				true
				);

			// Disabled markets get a separate icon, and enabled ones keep whatever icon CreateNode
			// set.
			if (!obj.IsEnabled)
				node.icon = this.Page.ResolveUrl("~/Apps/Markets/images/folder-disabled.gif");

			mRes.Add(node);
		}

		WriteArray(mRes);

	}

	private void WriteArray(List<Mediachase.BusinessFoundation.JsonTreeNode> nodes)
	{
		// The node's members are fields, which the serializer writes only when asked to.
		string resultTree = JsonSerializer.Serialize(nodes, new JsonSerializerOptions { IncludeFields = true });

		Response.Write(resultTree);
	}

	public TreeListType ListType {
		get {
			string val = Request.Form["type"];
			// A missing or empty type means the root, which BindList does not handle.
			if (string.IsNullOrEmpty(val))
				return TreeListType.Root;

			TreeListType type = TreeListType.None;
			try {
				 // Parsing ignores case and also accepts numbers, so "markets" or "2" both select
				 // Markets. Anything that does not parse becomes None.
				 type =(TreeListType) Enum.Parse(typeof(TreeListType), val, true);
			}
			catch {
				type = TreeListType.None;
			}

			return type;
		}
	}

	public enum TreeListType { None, Root, Markets }
}
