/*
 * Shows a tree of catalogs and catalog nodes that the user picks from, loading each level only
 * when its parent is first expanded. The tree's shape is mirrored in an XML document kept in view
 * state. That XML holds each node's expand and populate flags and the root's expand depth. OnLoad
 * rebuilds the TreeView from that XML on every request, before postback events are raised.
 * Children come from the commerce catalog API, or from child pages of the entry point when a
 * content provider named "CatalogPageProvider" is registered. The populate, expand and collapse
 * handlers save their changes through UpdateXml, and OnPreRender copies the selected node's name
 * and code into hidden fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.IO;
using EPiServer.UI;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Security;
using EPiServer.Business.Commerce.Extensions;
using Mediachase.Commerce.Website;

namespace EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser
{
    public partial class CatalogNodeBrowser : EPiServer.UI.SystemPageBase
    {
        #region Consts
        /// <summary>
        /// View state key under which UpdateXml stores the serialized tree XML between requests.
        /// </summary>
        private const string _KeyXml = "EPiServer.Business.Commerce.CatalogNodeBrowser::Xml";
        /// <summary>
        /// Prefix for view state keys that cache one catalog's filtered node list; the catalog id
        /// is appended, so each catalog gets its own entry.
        /// </summary>
        private const string _KeyNodes = "EPiServer.Business.Commerce.CatalogNodeBrowser::Nodes";
        /// <summary>
        /// Joins catalog id and catalog node id in the values of nodes below catalog level, e.g.
        /// "3;17" for node 17 in catalog 3.
        /// </summary>
        private const Char _Separator = ';';
        #endregion

        #region Fields
        /// <summary>
        /// XML mirror of the tree, one CatalogNode element per tree node, nested the same way;
        /// OnLoad must load or build it before any handler or helper reads it.
        /// </summary>
        private XmlDocument _xmlDoc;
        #endregion

        #region Event handlers
        protected override void OnPreInit(EventArgs e)
        {
            // ASP.NET only lets the master page be set during PreInit, so it is assigned here
            // before the base call.
            MasterPageFile = EPiServer.UriSupport.ResolveUrlFromUIBySettings("MasterPages/EPiServerUI.Master");
            base.OnPreInit(e);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Builds a detached CatalogNode element that the caller must append; the flags are stored
        /// as the strings "true" and "false", which CreateTreeNode and the handlers compare
        /// against.
        /// </summary>
        private XmlNode CreateXmlNode(string name, string value, bool expand, bool populateOnDemand)
        {
            XmlNode newData = _xmlDoc.CreateNode(XmlNodeType.Element, "CatalogNode", string.Empty);
            XmlAttribute nameAttribute = _xmlDoc.CreateAttribute("Name");
            nameAttribute.Value = name;
            XmlAttribute valueAttribute = _xmlDoc.CreateAttribute("Value");
            valueAttribute.Value = value;
            XmlAttribute expandAttribute = _xmlDoc.CreateAttribute("Expand");
            expandAttribute.Value = expand ? "true" : "false";
            XmlAttribute populateOnDemandAttribute = _xmlDoc.CreateAttribute("Populate");
            populateOnDemandAttribute.Value = populateOnDemand ? "true" : "false";

            newData.Attributes.Append(nameAttribute);
            newData.Attributes.Append(valueAttribute);
            newData.Attributes.Append(expandAttribute);
            newData.Attributes.Append(populateOnDemandAttribute);

            return newData;
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            //check view state
            string xmlView = ViewState[_KeyXml] as string;
            if (xmlView != null)
            {
                _xmlDoc = new XmlDocument();
                // No resolver, so the XML read back from view state is parsed without fetching any
                // external resources it refers to.
                _xmlDoc.XmlResolver = null;
                _xmlDoc.LoadXml(xmlView);
            }
            // Handlers are attached again on every request because event wiring is not kept
            // between requests; they must be attached before postback events fire.
            InitTreeView();
            // On a first visit, or when no XML was saved, the document is rebuilt with a root
            // whose value is "0" and the catalogs as its children.
            if (!IsPostBack || string.IsNullOrEmpty(xmlView))
            {
                _xmlDoc = new XmlDocument();
                XmlNode rootNode = CreateXmlNode("Catalogs", "0", true, false);
                // Only the root has a Depth attribute; CatalogTreeDataBind copies it into
                // ExpandDepth and the populate handler raises it.
                XmlAttribute depthAttribute = _xmlDoc.CreateAttribute("Depth");
                depthAttribute.Value = "1";
                rootNode.Attributes.Append(depthAttribute);
                _xmlDoc.AppendChild(rootNode);

                // The provider lookup picks the data source here, in the populate handler and in
                // GetSelectedCode. Node values are "catalogId" or "catalogId;nodeId" with the
                // catalog API, and page link strings with the provider.
                EPiServer.Core.ContentProvider provider = EPiServer.DataFactory.Instance.ProviderMap.GetProvider("CatalogPageProvider");
                if (provider == null)
                {
                    var catalogs = CatalogContext.Current.GetCatalogDto(SiteContext.Current.SiteId);
                    if (catalogs.Catalog.Count > 0)
                    {
                        catalogs.Catalog.ToList().ForEach(delegate(CatalogDto.CatalogRow row)
                        {
                            // Unavailable catalogs are skipped; each catalog node starts collapsed
                            // and marked to populate on demand.
                            if (row.IsAvailable())
                            {
                                XmlNode node = CreateXmlNode(row.Name, row.CatalogId.ToString(), false, true);
                                rootNode.AppendChild(node);
                            }
                        });
                    }
                }
                else
                {
                    var content = EPiServer.DataFactory.Instance.GetChildren(GetPageReference(provider.EntryPoint));
                    content.ToList().ForEach(delegate(EPiServer.Core.PageData p)
                    {
                        // Uses the page's NodeName property as the label and its page link string
                        // as the value, which the populate handler parses back with
                        // PageReference.Parse.
                        XmlNode node = CreateXmlNode(p["NodeName"] as string, p.PageLink.ToString(), false, true);
                        rootNode.AppendChild(node);
                    });
                }
                UpdateXml();                
            }
            // Clearing and rebinding from the XML makes the tree match the saved state, including
            // children added by earlier populate calls.
            catalogTree.Nodes.Clear();
            CatalogTreeDataBind(_xmlDoc.DocumentElement, null);
        }

        /// <summary>
        /// Returns the link unchanged when it already is a PageReference; otherwise builds one from
        /// its ID, work ID, provider name and GetPublishedOrLatest flag.
        /// </summary>
        private EPiServer.Core.PageReference GetPageReference(EPiServer.Core.ContentReference contentLink)
        {
            var pageReference = contentLink as EPiServer.Core.PageReference;
            if (pageReference == null)
            {
                pageReference = new EPiServer.Core.PageReference(contentLink.ID, contentLink.WorkID, contentLink.ProviderName, contentLink.GetPublishedOrLatest);
            }

            return pageReference;
        }

        protected override void OnPreRender(EventArgs e)
        {
            // PreRender runs after postback events, so the hidden fields hold the selection made
            // in this request.
            nameField.Value = GetSelectedName();
            codeField.Value = GetSelectedCode();
            base.OnPreRender(e);
        }

        private TreeNode CreateTreeNode(XmlNode xmlNode)
        {
            // Assumes the Name, Value, Expand and Populate attributes all exist; a missing one
            // throws.
            TreeNode node = new TreeNode(xmlNode.Attributes["Name"].Value, xmlNode.Attributes["Value"].Value);
            // Expanded is set only for nodes with children in the XML; childless nodes keep the
            // control's default.
            if (xmlNode.ChildNodes.Count > 0)
                node.Expanded = (xmlNode.Attributes["Expand"].Value == "true");
            if (xmlNode.Attributes["Populate"].Value == "true")
                node.PopulateOnDemand = true;
            node.SelectAction = TreeNodeSelectAction.Select;
            return node;
        }

        /// <summary>
        /// Recursively adds a tree node for xmlNode and its whole subtree; a null parent marks the
        /// root, whose Depth attribute overrides the ExpandDepth set in InitTreeView.
        /// </summary>
        private void CatalogTreeDataBind(XmlNode xmlNode, TreeNode parentNode)
        {
            TreeNode node = CreateTreeNode(xmlNode);
            if (parentNode == null)
            {
                catalogTree.Nodes.Add(node);
                catalogTree.ExpandDepth = int.Parse(xmlNode.Attributes["Depth"].Value);
            }
            else
            {            
                parentNode.ChildNodes.Add(node);
            }
            if (xmlNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode child in xmlNode.ChildNodes)
                {
                    CatalogTreeDataBind(child, node);
                }
            }
        }

        private void InitTreeView()
        {
            catalogTree.ShowLines = true;
            catalogTree.SelectedNodeStyle.BackColor = System.Drawing.Color.LightGray;
            catalogTree.TreeNodePopulate += new TreeNodeEventHandler(catalogTree_TreeNodePopulate);
            catalogTree.TreeNodeCollapsed+=new TreeNodeEventHandler(catalogTree_TreeNodeCollapsed);
            catalogTree.TreeNodeExpanded += new TreeNodeEventHandler(catalogTree_TreeNodeExpanded);
            catalogTree.ExpandDepth = 1;
            catalogTree.NodeStyle.ForeColor = System.Drawing.Color.Black;   
        }

        /// <summary>
        /// Serializes the whole document into view state; any XML change made without calling this
        /// is lost on the next request.
        /// </summary>
        private void UpdateXml()
        {
            StringWriter stringWriter = new StringWriter();
            _xmlDoc.Save(stringWriter);
            ViewState[_KeyXml] = stringWriter.ToString();
        }
        #endregion

        #region Events
        /// <summary>
        /// Marks the matching element expanded and already populated, so the next rebind keeps it
        /// open; if none matches, the unchanged XML is saved again.
        /// </summary>
        private void catalogTree_TreeNodeExpanded(object sender, TreeNodeEventArgs e)
        {
            XmlNode xmlNode = null;
            // ValuePath joins node values from the root with '/', e.g. "0/3/3;17", the same form
            // FindXmlNode rebuilds from the XML.
            string path = e.Node.ValuePath;
            xmlNode = FindXmlNode(_xmlDoc.DocumentElement, path);
            if (xmlNode != null)
            {
                xmlNode.Attributes["Expand"].Value = "true";                
                xmlNode.Attributes["Populate"].Value = "false";                
            }
            UpdateXml();          
        }

        private void catalogTree_TreeNodeCollapsed(object sender, TreeNodeEventArgs e)
        {
            XmlNode xmlNode = null;
            string path = e.Node.ValuePath;
            xmlNode = FindXmlNode(_xmlDoc.DocumentElement, path);
            if (xmlNode != null)
                xmlNode.Attributes["Expand"].Value = "false";
            UpdateXml();
        }

        /// <summary>
        /// Runs when a node marked PopulateOnDemand is expanded and does nothing if it already has
        /// children. It adds the fetched children to both the tree and the XML, then marks the node
        /// populated.
        /// </summary>
        private void catalogTree_TreeNodePopulate(object sender, TreeNodeEventArgs e)
        {
            XmlNode xmlNode = null;
            string path = e.Node.ValuePath;
            // The populate branch assumes a matching element exists; a null result would throw at
            // AppendChild or when the flags are set.
            xmlNode = FindXmlNode(_xmlDoc.DocumentElement, path);
            if (e.Node.ChildNodes.Count == 0)
            {
                int parentId = 0;
                int catalogNodeId = 0;

                EPiServer.Core.ContentProvider provider = EPiServer.DataFactory.Instance.ProviderMap.GetProvider("CatalogPageProvider");
                if (provider == null)
                {
                    List<CatalogNode> nodes = new List<CatalogNode>();
                    CatalogNodes catalogNodes = null;

                    // A depth 1 node is a catalog whose value is its id. All of its available
                    // nodes are fetched once and cached in view state so deeper levels can filter
                    // them without a new query.
                    if (e.Node.Depth == 1)
                    {
                        catalogNodes = CatalogContext.Current.GetCatalogNodes(int.Parse(e.Node.Value));
                        nodes = catalogNodes.CatalogNode != null ? catalogNodes.CatalogNode.ToList() : new List<CatalogNode>();
                        nodes = nodes.Where<CatalogNode>(delegate(CatalogNode n)
                        {
                            return n.IsAvailable();
                        }).ToList();
                        ViewState[_KeyNodes + e.Node.Value] = nodes;
                    }
                    else if (e.Node.Depth > 1)
                    {
                        // For a value like "3;17", parentId becomes 3, the catalog id, and
                        // catalogNodeId becomes 17.
                        parentId = int.Parse(e.Node.Value.Split(_Separator)[0]);
                        catalogNodeId = int.Parse(e.Node.Value.Split(_Separator)[1]);
                        try
                        {
                            // Reads the cached list for the catalog. A missing key casts to null,
                            // so the null check below adds no children; only a wrong stored type
                            // falls back to a query.
                            nodes = (List<CatalogNode>)ViewState[_KeyNodes + parentId.ToString()];
                        }
                        catch (InvalidCastException)
                        {
                            catalogNodes = CatalogContext.Current.GetCatalogNodes(parentId, catalogNodeId);
                            nodes = catalogNodes.CatalogNode != null ? catalogNodes.CatalogNode.ToList() : new List<CatalogNode>();
                            nodes = nodes.Where<CatalogNode>(delegate(CatalogNode n)
                            {
                                return n.IsAvailable();
                            }).ToList();
                        }
                    }

                    if (nodes != null && nodes.Count > 0)
                    {
                        // At depth 1, catalogNodeId is still 0, so only nodes with ParentNodeId 0,
                        // a catalog's top level, are added; deeper, only the children of the
                        // expanded node are added.
                        nodes.Where(node => node.ParentNodeId == catalogNodeId).ToList().ForEach(delegate(CatalogNode catalogNode)
                        {
                            TreeNode node = new TreeNode(catalogNode.Name, catalogNode.CatalogId.ToString() + _Separator + catalogNode.CatalogNodeId.ToString());
                            node.PopulateOnDemand = true;
                            node.SelectAction = TreeNodeSelectAction.Select;
                            e.Node.ChildNodes.Add(node);
                            xmlNode.AppendChild(CreateXmlNode(catalogNode.Name, catalogNode.CatalogId.ToString() + _Separator + catalogNode.CatalogNodeId.ToString(), false, true));
                        });
                        // Raising ExpandDepth shows the new level, and storing it on the root
                        // keeps it after the next rebind.
                        catalogTree.ExpandDepth = e.Node.Depth + 1;
                        _xmlDoc.DocumentElement.Attributes["Depth"].Value = (e.Node.Depth + 1).ToString();
                    }
                }
                else
                {
                    EPiServer.Core.PageDataCollection pageCollection = null;
                    
                    // The root, at depth 0, leaves the collection null, so no children are added.
                    if (e.Node.Depth >= 1)
                    {
                        pageCollection = EPiServer.DataFactory.Instance.GetChildren(EPiServer.Core.PageReference.Parse(e.Node.Value));
                    }

                    if (pageCollection != null && pageCollection.Count > 0)
                    {
                        pageCollection.ToList().ForEach(delegate(EPiServer.Core.PageData page)
                        {
                            TreeNode node = new TreeNode(page["NodeName"] as string, page.PageLink.ToString());
                            node.PopulateOnDemand = true;
                            node.SelectAction = TreeNodeSelectAction.Select;
                            e.Node.ChildNodes.Add(node);
                            xmlNode.AppendChild(CreateXmlNode(page["NodeName"] as string, page.PageLink.ToString(), false, true));
                        });
                        catalogTree.ExpandDepth = e.Node.Depth + 1;
                        _xmlDoc.DocumentElement.Attributes["Depth"].Value = (e.Node.Depth + 1).ToString();
                    }
                }

                // The node is marked populated even when no children were found, so it is never
                // queried again.
                xmlNode.Attributes["Expand"].Value = "true";
                xmlNode.Attributes["Populate"].Value = "false";
                e.Node.PopulateOnDemand = false;
                UpdateXml();
            }
        }        
        #endregion

        #region Utility methods
        /// <summary>
        /// Depth-first search for the element whose Value attributes, joined with '/' from the root
        /// down, equal dataPath. The EndsWith test lets only elements whose value ends the path
        /// build that full path, and the first match found is returned, else null.
        /// </summary>
        private XmlNode FindXmlNode(XmlNode node, string dataPath)
        {
            XmlNode result = null;
            if (dataPath.EndsWith(node.Attributes["Value"].Value)) //Consider parentNode 
            {
                //Find the exact match
                string vpath = node.Attributes["Value"].Value;
                var n = node;
                // Climbs to the document element and stops before the XmlDocument itself, which
                // has no Value attribute.
                while (n.ParentNode != null && n.ParentNode.NodeType != XmlNodeType.Document)
                {
                    n = n.ParentNode;
                    vpath = n.Attributes["Value"].Value + "/" + vpath;
                }
                if (vpath == dataPath)
                    return node;
            }
            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    result = FindXmlNode(child, dataPath);
                    if (result != null)
                        break;
                }
            }
            return result;            
        }
        #endregion

        #region Helpper methods
        protected string GetSelectedName()
        {
            if (catalogTree.SelectedNode == null)
                return string.Empty;
            return catalogTree.SelectedNode.Text;
        }

        /// <summary>
        /// Returns a code only for nodes at depth 2 or more, which are below catalog level; the
        /// root, catalogs and no selection give an empty string.
        /// </summary>
        protected string GetSelectedCode()
        {
            if (catalogTree.SelectedNode == null)
                return string.Empty;
            if (catalogTree.SelectedNode.Depth >= 2)
            {
                EPiServer.Core.ContentProvider provider = EPiServer.DataFactory.Instance.ProviderMap.GetProvider("CatalogPageProvider");
                if (provider == null)
                {
                    // The second part of "catalogId;nodeId" is the catalog node id, and the
                    // returned code is that node's ID property.
                    string catalogNodeId = catalogTree.SelectedNode.Value.Split(_Separator)[1];
                    return CatalogContext.Current.GetCatalogNode(int.Parse(catalogNodeId)).ID;
                }
                else
                {
                    EPiServer.Core.PageData page = EPiServer.DataFactory.Instance.GetPage(EPiServer.Core.PageReference.Parse(catalogTree.SelectedNode.Value));
                    // In provider mode the code is read from the page's CatalogNode property.
                    return page["CatalogNode"] as string;
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
