<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Xml" %>
<%@ Import Namespace="Mediachase.BusinessFoundation" %>
<%@ Import Namespace="Mediachase.BusinessFoundation.XmlObjectModel" %>
<script runat="server">
	// The tree source of the left menu for the Publish view's tree (JsTreePanel): with mode=full, the menu as the shell shows
	// it (the navigation view "LeftMenu" less the items the customization hid), as JSON nodes, each tab with its links as
	// its children, each node's id its full id (Tab/Link), under which the Publish view adds its item.
	protected void Page_Load(object sender, EventArgs e)
	{
		List<JsonTreeNode> nodes = new List<JsonTreeNode>();
		Navigation navigation = XmlModelHelper.GetNavigation("LeftMenu", String.Empty, true);
		if (Request.QueryString["mode"] == "full" && navigation != null && navigation.Tabs != null && navigation.Tabs.Tab != null)
			foreach (Tab tab in navigation.Tabs.Tab)
				if (!IsHidden(tab.allElements))
					nodes.Add(CreateNode(tab.id, tab.text, tab.Items));
		Response.ContentType = "application/json";
		Response.Write(new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(nodes));
	}

	private static JsonTreeNode CreateNode(string fullId, string text, Link[] links)
	{
		JsonTreeNode node = JsonTreeNode.CreateNode(fullId, HttpUtility.HtmlEncode(text), String.Empty, String.Empty, String.Empty, links == null);
		node.expanded = true;
		node.children = new List<JsonTreeNode>();
		if (links != null)
			foreach (Link link in links)
				if (!IsHidden(link.allElements))
					node.children.Add(CreateNode(fullId + "/" + link.id, link.text, link.Items));
		return node;
	}

	private static bool IsHidden(XmlAttribute[] attributes)
	{
		if (attributes != null)
			foreach (XmlAttribute attribute in attributes)
				if (attribute.LocalName == "hidden" && attribute.Value == "true")
					return true;
		return false;
	}
</script>
