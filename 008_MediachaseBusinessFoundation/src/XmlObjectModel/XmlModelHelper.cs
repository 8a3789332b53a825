namespace Mediachase.BusinessFoundation.XmlObjectModel
{
	using System.Xml;
	using System.Xml.XPath;
    using System.Collections.Generic;
    using System.Linq;
    using Mediachase.BusinessFoundation.Data;
    using System.Web.Configuration;
using System.IO;
using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

	/// <summary>
	/// Every lookup binds the prefix "ns" to the view namespace on the navigator's own name table,
	/// because XPath queries against namespaced elements need a prefix even when the document uses
	/// a default namespace. The FromXml methods rely on the fragment's OuterXml still carrying that
	/// namespace declaration, so it matches the XmlRoot and XmlType namespace of the serializable
	/// classes.
	/// </summary>
	public class XmlModelHelper
	{
        /// <summary>
        /// The view namespace URI
        /// </summary>
        private const String ViewNamespaceUri = "http://schemas.mediachase.com/calretec/view";

		/// <summary>
		/// Gets the XML by selector.
		/// </summary>
		/// <param name="selector">The selector.</param>
		/// <returns></returns>
		public static XPathNavigator GetXmlBySelector(params string[] selector)
		{
			// The selector parts are passed in order to the builder; the second argument true is
			// passed the same way by every lookup in this class.
			return XmlBuilder.GetXml2(StructureType.View, true, new Selector(selector)).CreateNavigator();
		}

        /// <summary>
        /// Gets the XML by view id.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <returns></returns>
        public static XPathNavigator GetXmlByViewId(string viewId)
        {
            return XmlBuilder.GetXml2(StructureType.View, true, new Selector(viewId)).CreateNavigator();
        }

        /// <summary>
        /// Gets the customizable XML by view id.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="customize">if set to <c>true</c> [customize].</param>
        /// <returns></returns>
        public static XPathNavigator GetXmlByViewId(string viewId, bool customize)
        {
            // The customize flag is not read; calling this overload always goes through the
            // customizable builder, even with false.
            return XmlBuilder.GetCustomizableXml2(StructureType.View, true, new Selector(viewId)).CreateNavigator();
        }

        /// <summary>
        /// Gets the XML by view id class name.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="className">Name of the class.</param>
        /// <returns></returns>
        public static XPathNavigator GetXmlByViewIdClassName(string viewId, string className)
        {
            return XmlBuilder.GetXml2(StructureType.View, true, new Selector(viewId, className)).CreateNavigator();
        }

		/// <summary>
		/// Gets the files.
		/// </summary>
		/// <param name="nav">The nav.</param>
		/// <returns></returns>
		public static string[] GetFiles(XPathNavigator nav)
		{
            List<string> ret = new List<string>();

			// Add namespaces
			XmlNamespaceManager nsmgr1 = new XmlNamespaceManager(nav.NameTable);
			nsmgr1.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

			// Returns an empty array, never null, when the layout has no DebugInfo element.
			if (nav.SelectSingleNode("ns:View/ns:DebugInfo", nsmgr1) != null)
			{
				XmlDocument xDoc = new XmlDocument();
				// No resolver is set, so external entities or DTDs referenced in the DebugInfo
				// fragment are not fetched while loading it.
				xDoc.XmlResolver = null;
				XmlNamespaceManager nsmgr2 = new XmlNamespaceManager(xDoc.NameTable);
				nsmgr2.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

				// The DebugInfo element is reparsed as its own document, so the File query is
				// relative to it; the prefix is bound again because the new document has its own
				// name table.
				xDoc.LoadXml(nav.SelectSingleNode("ns:View/ns:DebugInfo", nsmgr1).OuterXml);

				// Files with an empty Path attribute are skipped. A File element with no Path
				// attribute at all would throw here, as the indexer returns null.
				foreach (XmlNode xFile in xDoc.DocumentElement.SelectNodes("ns:File", nsmgr2))
					if (!string.IsNullOrEmpty(xFile.Attributes["Path"].Value))
						ret.Add(xFile.Attributes["Path"].Value);
			}

			return ret.ToArray();
		}

        /// <summary>
        /// Gets the form document xml.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="className">Name of the class.</param>
        /// <returns></returns>
        public static string GetFormDocumentXml(string viewId, string className)
        {
            XPathNavigator nav;
            if (string.IsNullOrEmpty(className))
                nav = GetXmlByViewId(viewId);
            else
                nav = GetXmlByViewIdClassName(viewId, className);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            // Returns an empty string rather than null when the layout has no FormDocument, so
            // callers can test with string.IsNullOrEmpty.
            if (nav.SelectSingleNode("ns:View/ns:FormDocument", nsmgr) != null)
            {
                return nav.SelectSingleNode("ns:View/ns:FormDocument", nsmgr).OuterXml;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Gets the button set.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="className">Name of the class.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <returns></returns>
        public static ButtonSet GetButtonSet(string viewId, string className, string placeName)
        {
            Form form = GetForm(viewId, className);
            // Any missing level (no form, no ButtonSets, no ButtonSet array) gives null. When
            // several button sets share a place name, the first one in document order is returned.
            if (form != null && form.ButtonSets != null && form.ButtonSets.ButtonSet != null)
            {
                foreach (ButtonSet ts in form.ButtonSets.ButtonSet)
                {
                    if (ts.placeName == placeName)
                    {
                        return ts;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the toolbar.
        /// </summary>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <param name="className">Name of the class.</param>
        /// <returns></returns>
        public static Toolbar GetToolbar(string viewName, string placeName, string className)
        {
            // Order matters: the view+class selector is added first when a class name is given, so
            // a class-specific toolbar is preferred over the one found by view+place or by place
            // alone.
            List<XPathNavigator> listNavigators = new List<XPathNavigator>();

            if (!String.IsNullOrEmpty(className))
                listNavigators.Add(GetXmlBySelector(viewName, className));

            // With no view name, the place name alone is used as the selector.
            if (String.IsNullOrEmpty(viewName))
                listNavigators.Add(GetXmlBySelector(placeName));
            else
                listNavigators.Add(GetXmlBySelector(viewName, placeName));

            Toolbar ret = null;

            foreach (XPathNavigator nav in listNavigators)
            {
                // Add namespaces
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
                nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

                // Form toolbars win: ret is set only while still null, so once a toolbar is found,
                // later navigators and the ListViewUI and BafGrid places are never read. Note that
                // a Toolbars element whose toolbars all have other place names leaves ret null, so
                // the search goes on.
                if (ret == null && nav.SelectSingleNode("ns:View/ns:Form/ns:Toolbars", nsmgr) != null && nav.SelectSingleNode("ns:View/ns:Form/ns:Toolbars", nsmgr).SelectChildren(XPathNodeType.All).Count > 0)
                {
                    // FirstOrDefault gives null when no toolbar has the requested place name.
                    ret = GetFormFromXml(nav.SelectSingleNode("ns:View/ns:Form", nsmgr).OuterXml).Toolbars.ToolBar.FirstOrDefault(tb => tb.placeName == placeName);
                }

                // if nothing found, serch in ListViewUI place
                if (ret == null && nav.SelectSingleNode("ns:View/ns:ListViewUI", nsmgr) != null &&
                    nav.SelectSingleNode("ns:View/ns:ListViewUI", nsmgr).SelectChildren(XPathNodeType.All).Count > 0)
                {
                    ListViewUI listView = GetListViewUIFromXml(nav.SelectSingleNode("ns:View/ns:ListViewUI", nsmgr).OuterXml);
                    // A ListViewUI toolbar with no items is not accepted, so the BafGrid place is
                    // still tried.
                    if (listView.Toolbar.Items != null)
                        ret = listView.Toolbar;
                }

                // if nothing found, serch in BafGrid place
                if (ret == null && nav.SelectSingleNode("ns:View/ns:BafGrid/ns:Toolbar", nsmgr) != null &&
                    nav.SelectSingleNode("ns:View/ns:BafGrid/ns:Toolbar", nsmgr).SelectChildren(XPathNodeType.All).Count > 0)
                {
                    BafGrid listView = GetBafGridFromXml(nav.SelectSingleNode("ns:View/ns:BafGrid", nsmgr).OuterXml);
                    if (listView.Toolbar.Items != null)
                        ret = listView.Toolbar;
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets the grid.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <returns></returns>
        public static Grid GetGrid(string viewId, string placeName)
        {
            XPathNavigator nav;
            // The place name is passed as the class name of the selector; an empty place name
            // selects by view id alone.
            if (String.IsNullOrEmpty(placeName))
                nav = GetXmlByViewId(viewId);
            else
                nav = GetXmlByViewIdClassName(viewId, placeName);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            // With no place name, or with no non-empty Grids under Form, only the ListViewUI grid
            // is returned; grids under Form are matched by place name only when a place name is
            // given.
            if (String.IsNullOrEmpty(placeName) || nav.SelectSingleNode("ns:View/ns:Form/ns:Grids", nsmgr) == null || nav.SelectSingleNode("ns:View/ns:Form/ns:Grids", nsmgr).SelectChildren(XPathNodeType.All).Count == 0)
            {
                if (nav.SelectSingleNode("ns:View/ns:ListViewUI", nsmgr) != null &&
                    nav.SelectSingleNode("ns:View/ns:ListViewUI", nsmgr).SelectChildren(XPathNodeType.All).Count > 0)
                {
                    return GetListViewUIFromXml(nav.SelectSingleNode("ns:View/ns:ListViewUI", nsmgr).OuterXml).Grid;
                }
            }
            else if (nav.SelectSingleNode("ns:View/ns:Form/ns:Grids", nsmgr) != null &&
                nav.SelectSingleNode("ns:View/ns:Form/ns:Grids", nsmgr).SelectChildren(XPathNodeType.All).Count > 0)
            {
                foreach (Grid grid in GetFormFromXml(nav.SelectSingleNode("ns:View/ns:Form", nsmgr).OuterXml).Grids.GridItems)
                {
                    if (grid.placeName == placeName)
                        return grid;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the grid.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <param name="className">Name of the class.</param>
        /// <returns></returns>
        public static Grid GetGrid(string viewId, string placeName, string className)
        {
            XPathNavigator nav;
            // The class name is always part of the selector and the grid is then matched by place
            // name; the ListViewUI grid is never used as a fallback here.
            nav = GetXmlByViewIdClassName(viewId, className);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            if (nav.SelectSingleNode("ns:View/ns:Form/ns:Grids", nsmgr) != null &&
                nav.SelectSingleNode("ns:View/ns:Form/ns:Grids", nsmgr).SelectChildren(XPathNodeType.All).Count > 0)
            {
                foreach (Grid grid in GetFormFromXml(nav.SelectSingleNode("ns:View/ns:Form", nsmgr).OuterXml).Grids.GridItems)
                {
                    if (grid.placeName == placeName)
                        return grid;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the view config.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <returns></returns>
        public static ViewConfig GetViewConfig(string viewId, string placeName)
        {
            XPathNavigator nav;
            if (String.IsNullOrEmpty(placeName))
                nav = GetXmlByViewId(viewId);
            else
                nav = GetXmlByViewIdClassName(viewId, placeName);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            if (nav.SelectSingleNode("ns:View/ns:ViewConfig", nsmgr) != null)
            {
                return GetViewConfigFromXml(nav.SelectSingleNode("ns:View/ns:ViewConfig", nsmgr).OuterXml);
            }
            return null;
        }

        /// <summary>
        /// Gets the navigation.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <returns></returns>
        public static Navigation GetNavigation(string viewId, string placeName)
        {
            XPathNavigator nav = GetXmlByViewId(viewId);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            // get global Navigation if placeName is not specified
            if (string.IsNullOrEmpty(placeName) && nav.SelectSingleNode("ns:View/ns:Navigation", nsmgr) != null)
            {
                return GetNavigationFromXml(nav.SelectSingleNode("ns:View/ns:Navigation", nsmgr).OuterXml);
            }
            return null;
        }

        /// <summary>
        /// Gets the navigation.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <param name="customize">if set to <c>true</c> [customize].</param>
        /// <returns></returns>
        public static Navigation GetNavigation(string viewId, string placeName, bool customize)
        {
            XPathNavigator nav = GetXmlByViewId(viewId, customize);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            // get global Navigation if placeName is not specified
            if (string.IsNullOrEmpty(placeName) && nav.SelectSingleNode("ns:View/ns:Navigation", nsmgr) != null)
            {
                return GetNavigationFromXml(nav.SelectSingleNode("ns:View/ns:Navigation", nsmgr).OuterXml);
            }
            return null;
        }

        /// <summary>
        /// Gets the list view UI.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <returns></returns>
        public static ListViewUI GetListViewUI(string viewId, string placeName)
        {
            XPathNavigator nav;
            if (String.IsNullOrEmpty(placeName))
                nav = GetXmlByViewId(viewId);
            else
                nav = GetXmlByViewIdClassName(viewId, placeName);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            if (nav.SelectSingleNode("ns:View/ns:ListViewUI", nsmgr) != null)
            {
                return GetListViewUIFromXml(nav.SelectSingleNode("ns:View/ns:ListViewUI", nsmgr).OuterXml);
            }
            return null;
        }

        /// <summary>
        /// Gets the baf grid.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <returns></returns>
        public static BafGrid GetBafGrid(string viewId, string placeName)
        {
            XPathNavigator nav;
            if (String.IsNullOrEmpty(placeName))
                nav = GetXmlByViewId(viewId);
            else
                nav = GetXmlByViewIdClassName(viewId, placeName);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            if (nav.SelectSingleNode("ns:View/ns:BafGrid", nsmgr) != null)
            {
                return GetBafGridFromXml(nav.SelectSingleNode("ns:View/ns:BafGrid", nsmgr).OuterXml);
            }
            return null;
        }

        /// <summary>
        /// Gets the form.
        /// </summary>
        /// <param name="viewId">The view id.</param>
        /// <param name="placeName">Name of the place.</param>
        /// <returns></returns>
        public static Form GetForm(string viewId, string placeName)
        {
            // The place name is used as the class name of the selector. Unlike the other lookups,
            // an empty place name is not turned into a view-id-only selector.
            XPathNavigator nav = GetXmlByViewIdClassName(viewId, placeName);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            if (nav.SelectSingleNode("ns:View/ns:Form", nsmgr) != null)
            {
                return GetFormFromXml(nav.SelectSingleNode("ns:View/ns:Form", nsmgr).OuterXml);
            }
            return null;
        }

        /// <summary>
        /// Gets the view config from XML path navigator.
        /// </summary>
        /// <param name="nav">The nav.</param>
        /// <returns></returns>
        public static ViewConfig GetViewConfigFromXPathNavigator(XPathNavigator nav)
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            nsmgr.AddNamespace("ns", XmlModelHelper.ViewNamespaceUri);

            if (nav.SelectSingleNode("ns:View/ns:ViewConfig", nsmgr) != null)
            {
                return GetViewConfigFromXml(nav.SelectSingleNode("ns:View/ns:ViewConfig", nsmgr).OuterXml);
            }
            return null;
        }

        #region GetFromXml methods
        /// <summary>
        /// ListViewUI from XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        internal static ListViewUI GetListViewUIFromXml(String xml)
        {
            // The fragment must have a root element and namespace that match the target type, or
            // deserialization fails.
            return McXmlSerializer.GetObject<ListViewUI>(xml);
        }

        /// <summary>
        /// Get <see cref="BafGrid"/> from XMl
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        internal static BafGrid GetBafGridFromXml(String xml)
        {
            return McXmlSerializer.GetObject<BafGrid>(xml);
        }

        /// <summary>
        /// Get <see cref="Navigation"/> from XML
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        internal static Navigation GetNavigationFromXml(String xml)
        {
            return McXmlSerializer.GetObject<Navigation>(xml);
        }

        /// <summary>
        /// Get <see cref="Form"/> from XML
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        internal static Form GetFormFromXml(String xml)
        {
            return McXmlSerializer.GetObject<Form>(xml);
        }

        /// <summary>
        /// Get <see cref="FormDocument"/> from XML
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        internal static FormDocument GetFormDocumentFromXml(String xml)
        {
            return McXmlSerializer.GetObject<FormDocument>(xml);
        }

        /// <summary>
        /// Gets the view config from XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        internal static ViewConfig GetViewConfigFromXml(string xml)
        {
            return McXmlSerializer.GetObject<ViewConfig>(xml);
        }
        #endregion
	}
}
