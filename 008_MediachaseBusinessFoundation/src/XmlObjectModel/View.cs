using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.XmlObjectModel {
    // The view definition classes (elements of the namespace
    // "http://schemas.mediachase.com/calretec/view") that the toolbar, grid and column classes of
    // Main.cs stand beside: forms with their layout blocks, toolbars, button sets, grids and
    // commands, list view UIs, grids with list view profiles, and navigation.

    /// <summary>
    /// The common attributes of toolbar and button set items.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class ToolBarItem {
        [XmlAttributeAttribute()]
        public string id { get; set; }

        [XmlAttributeAttribute()]
        public string text { get; set; }

        [XmlAttributeAttribute()]
        public string imageUrl { get; set; }

        [XmlAttributeAttribute()]
        public string cssClass { get; set; }

        [XmlAttributeAttribute()]
        public string commandName { get; set; }

        [XmlAttributeAttribute()]
        public string tooltip { get; set; }

        [XmlAttributeAttribute()]
        public string permissions { get; set; }

        [XmlAttributeAttribute()]
        public string width { get; set; }

        [XmlAttributeAttribute()]
        public string disableMode { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Splitter : ToolBarItem {
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute("ToolBar", Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Toolbar {
        [XmlElementAttribute("Menu", typeof(Menu))]
        [XmlElementAttribute("Text", typeof(Text))]
        [XmlElementAttribute("Splitter", typeof(Splitter))]
        [XmlElementAttribute("Button", typeof(Button))]
        [XmlElementAttribute("SplitButton", typeof(SplitButton))]
        public ToolBarItem[] Items { get; set; }

        [XmlAttributeAttribute()]
        public string placeName { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class ButtonSet {
        [XmlElementAttribute("Button")]
        public Button[] Button { get; set; }

        [XmlAttributeAttribute()]
        public string placeName { get; set; }
    }

    /// <summary>
    /// One set of grid columns.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class GridColumns {
        [XmlElementAttribute("Column")]
        public Column[] Column { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Grid {
        [XmlElementAttribute("Columns")]
        public GridColumns[] Columns { get; set; }

        [XmlAttributeAttribute()]
        public string placeName { get; set; }
    }

    /// <summary>
    /// A key and value passed to a handler.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class ControlEnableHandlerParam {
        [XmlAttributeAttribute()]
        public string key { get; set; }

        [XmlAttributeAttribute()]
        public string value { get; set; }
    }

    /// <summary>
    /// A handler class (by type name) with its parameters: a command's handler or enable handler, or a
    /// control's enable handler.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class ControlEnableHandler {
        [XmlElementAttribute("Param")]
        public ControlEnableHandlerParam[] Items { get; set; }

        [XmlAttributeAttribute()]
        public string type { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class ControlProperty {
        [XmlAttributeAttribute()]
        public string name { get; set; }

        [XmlAttributeAttribute()]
        public string value { get; set; }
    }

    /// <summary>
    /// A control placed on a form: a server control by type or a user control by path.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class ControlXmlFormBuilder {
        [XmlElementAttribute("Property", typeof(ControlProperty))]
        [XmlElementAttribute("EnableHandler", typeof(ControlEnableHandler))]
        public object[] Items { get; set; }

        [XmlAttributeAttribute()]
        public string id { get; set; }

        [XmlAttributeAttribute()]
        public string type { get; set; }

        [XmlAttributeAttribute()]
        public string path { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class Placeholder {
        [XmlElementAttribute("Control")]
        public ControlXmlFormBuilder[] Control { get; set; }

        [XmlAttributeAttribute()]
        public string id { get; set; }
    }

    /// <summary>
    /// A block of a form layout, holding placeholders and nested blocks (tabs).
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class Block {
        [XmlElementAttribute("Block", typeof(Block))]
        [XmlElementAttribute("Placeholder", typeof(Placeholder))]
        public object[] Items { get; set; }

        [XmlAttributeAttribute()]
        public string id { get; set; }

        [XmlAttributeAttribute()]
        public string name { get; set; }

        /// <summary>
        /// Gets the placeholders of the block and of its nested blocks, in document order.
        /// </summary>
        public Placeholder[] GetAllPlaceHolders() {
            List<Placeholder> list = new List<Placeholder>();
            if (this.Items != null) {
                foreach (object item in this.Items) {
                    if (item is Placeholder)
                        list.Add((Placeholder)item);
                    else if (item is Block)
                        list.AddRange(((Block)item).GetAllPlaceHolders());
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the nested blocks at every depth, in document order.
        /// </summary>
        public Block[] GetAllBlocks() {
            List<Block> list = new List<Block>();
            if (this.Items != null) {
                foreach (object item in this.Items) {
                    Block block = item as Block;
                    if (block != null) {
                        list.Add(block);
                        list.AddRange(block.GetAllBlocks());
                    }
                }
            }
            return list.ToArray();
        }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class FormLayout {
        [XmlElementAttribute("Block")]
        public Block[] Block { get; set; }

        /// <summary>
        /// Gets the blocks of the layout at every depth, in document order.
        /// </summary>
        public Block[] GetAllBlocks() {
            List<Block> list = new List<Block>();
            if (this.Block != null) {
                foreach (Block block in this.Block) {
                    list.Add(block);
                    list.AddRange(block.GetAllBlocks());
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Gets the placeholders of all blocks, in document order.
        /// </summary>
        public Placeholder[] GetAllPlaceHolders() {
            List<Placeholder> list = new List<Placeholder>();
            if (this.Block != null) {
                foreach (Block block in this.Block)
                    list.AddRange(block.GetAllPlaceHolders());
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// A command definition: what a toolbar item, button or menu runs.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class Command {
        [XmlAttributeAttribute()]
        public string id { get; set; }

        public string CommandType { get; set; }
        public string Url { get; set; }
        public string Target { get; set; }
        public string ClientScript { get; set; }
        public string BeforeClientScript { get; set; }
        public string ConfirmationText { get; set; }
        public string PopupTitle { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        public string Left { get; set; }
        public string Top { get; set; }
        public string Drag { get; set; }
        public string Resize { get; set; }
        public string Scroll { get; set; }
        public string AutoHeightResize { get; set; }
        public string RefreshMethod { get; set; }
        public string UpdatePanelIds { get; set; }
        public string Params { get; set; }
        public string DependCommand { get; set; }
        public ControlEnableHandler Handler { get; set; }
        public ControlEnableHandler EnableHandler { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class Commands {
        [XmlElementAttribute("Command")]
        public Command[] Command { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class FormGrids {
        [XmlElementAttribute("Grid")]
        public Grid[] GridItems { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class FormToolbars {
        [XmlElementAttribute("ToolBar")]
        public Toolbar[] ToolBar { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class FormButtonSets {
        [XmlElementAttribute("ButtonSet")]
        public ButtonSet[] ButtonSet { get; set; }
    }

    /// <summary>
    /// The settings of a view.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class ViewConfig {
        [XmlAnyAttributeAttribute()]
        public XmlAttribute[] allElements { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Form {
        public FormLayout Layout { get; set; }
        public FormGrids Grids { get; set; }
        public FormToolbars Toolbars { get; set; }
        public FormButtonSets ButtonSets { get; set; }
        public Commands Commands { get; set; }
        public ViewConfig ViewConfig { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class ListViewUI {
        [XmlElementAttribute("ToolBar")]
        public Toolbar Toolbar { get; set; }
        public Grid Grid { get; set; }
        public Commands Commands { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class BafGridListViewProfileColumn {
        [XmlAttributeAttribute()]
        public string field { get; set; }

        [XmlAttributeAttribute()]
        public byte width { get; set; }

        [XmlIgnoreAttribute()]
        public bool widthSpecified { get; set; }

        [XmlAttributeAttribute()]
        public string title { get; set; }
    }

    /// <summary>
    /// The system list view profile that a grid definition brings.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class BafGridListViewProfile {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsPublic { get; set; }
        public bool IsSystem { get; set; }
        public string GroupByFieldName { get; set; }
        public string FieldSetName { get; set; }

        [XmlArrayItemAttribute("Field")]
        public string[] FieldSet { get; set; }

        [XmlArrayItemAttribute("Column")]
        public BafGridListViewProfileColumn[] ColumnsUI { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class BafGrid {
        [XmlElementAttribute("ToolBar")]
        public Toolbar Toolbar { get; set; }

        [XmlArrayItemAttribute("Column")]
        public BafGridColumnsUIColumn[] ColumnsUI { get; set; }

        public BafGridListViewProfile ListViewProfile { get; set; }
        public Commands Commands { get; set; }
    }

    /// <summary>
    /// A navigation link; links nest under tabs and links.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class Link {
        [XmlElementAttribute("Link")]
        public Link[] Items { get; set; }

        [XmlAttributeAttribute()]
        public string id { get; set; }

        [XmlAttributeAttribute()]
        public string text { get; set; }

        [XmlAttributeAttribute()]
        public int order { get; set; }

        [XmlAnyAttributeAttribute()]
        public XmlAttribute[] allElements { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class Tab {
        [XmlElementAttribute("Link")]
        public Link[] Items { get; set; }

        [XmlAttributeAttribute()]
        public string id { get; set; }

        [XmlAttributeAttribute()]
        public string text { get; set; }

        [XmlAttributeAttribute()]
        public int order { get; set; }

        [XmlAnyAttributeAttribute()]
        public XmlAttribute[] allElements { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class NavigationTabs {
        [XmlElementAttribute("Tab")]
        public Tab[] Tab { get; set; }
    }

    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Navigation {
        public NavigationTabs Tabs { get; set; }
        public Commands Commands { get; set; }
    }

    /// <summary>
    /// A form document held in a view definition.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class FormDocument {
        [XmlAnyElementAttribute()]
        public XmlElement[] Any { get; set; }
    }
}
