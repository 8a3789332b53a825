/*
 * A node object with public lowercase fields describing a tree item. CreateNode overloads fill it:
 * each shorter overload forwards to a longer one, passing empty strings or false, until the
 * thirteen-parameter overload assigns the fields. Overloads that take no id build one from the app
 * name plus a new GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.BusinessFoundation
{
    public class JsonTreeNode
    {
        public JsonTreeNode()
        {
        }

        public string cls;
        public string href;
        public string hrefTarget;
        public string icon;
        public string iconCls;
        public string id;
        public bool leaf;
        public bool expanded;
        public string text;
        public string itemid;
        public string app;
        public string viewid;
        public string parameters;
        public string type;
        /// <summary>
        /// staticParentId, treeLoader, displayContextMenu, customProperties and expanded are set by
        /// no CreateNode overload, so they keep their defaults unless callers assign them.
        /// </summary>
        public string staticParentId;
        public string treeLoader;
        public bool displayContextMenu;
        public string customProperties;

        /// <summary>
        /// No CreateNode overload sets this list, so it stays null until a caller creates it before
        /// adding children.
        /// </summary>
        public List<JsonTreeNode> children;

        public static JsonTreeNode CreateNode(string id, string itemid, string title, string app, string view, string parameters, string treeListType)
        {
            return CreateNode(id, itemid, title, app, view, parameters, treeListType, false);
        }

        public static JsonTreeNode CreateNode(string title, string app, string view, string parameters)
        {
            return CreateNode(GenerateNodeId(app), title, app, view, parameters, false);
        }

        public static JsonTreeNode CreateNode(string title, string app, string view, string parameters, bool leaf)
        {
            return CreateNode(GenerateNodeId(app), title, app, view, parameters, leaf);
        }

        public static JsonTreeNode CreateNode(string id, string title, string app, string view, string parameters, bool leaf)
        {
            // This path passes empty strings, not null, for itemid, type and the style and link
            // fields.
            return CreateNode(id, String.Empty, title, app, view, parameters, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, leaf);
        }

        public static JsonTreeNode CreateNode(string id, string itemid, string title, string app, string view, string parameters, string treeListType, bool leaf)
        {
            return CreateNode(id, itemid, title, app, view, parameters, treeListType, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, leaf);
        }

        public static JsonTreeNode CreateNode(string id, string itemid, string title, string app, string view, string parameters, string treeListType, 
                                                string cls, string href, string hrefTarget, string icon, string iconCls, bool leaf)
        {
            JsonTreeNode node = new JsonTreeNode();
            node.id = id;
            node.itemid = itemid;
            node.text = title;
            node.app = app;
            node.cls = cls;
            node.href = href;
            node.hrefTarget = hrefTarget;
            node.icon = icon;
            node.iconCls = iconCls;
            node.parameters = parameters;
            node.type = treeListType;
            // A null or empty view leaves viewid null, while the other string fields are copied
            // exactly as given.
            if (!string.IsNullOrEmpty(view))
                node.viewid = view;
            node.leaf = leaf;

            return node;
        }

        private static string GenerateNodeId(string baseParam)
        {
            // For example, app "crm" gives "crm_" followed by a new 36-character dashed GUID. A
            // null app gives an id starting with "_".
            return String.Concat(baseParam, "_", Guid.NewGuid().ToString());
        }
    }
}
