namespace Mediachase.ConsoleManager.Schema {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FormDocumentTableRowCellSectionControlItem {
        
        private object labelsField;

        private FormDocumentTableRowCellSectionControlItemControl controlField;

        private byte rowIndexField;

        private bool rowIndexFieldSpecified;

        private byte cellIndexField;

        private bool cellIndexFieldSpecified;

        private byte rowSpanField;

        private bool rowSpanFieldSpecified;

        private byte colSpanField;

        private bool colSpanFieldSpecified;

        private byte borderTypeField;

        private bool borderTypeFieldSpecified;

        private bool showLabelField;

        private bool showLabelFieldSpecified;

        private string labelWidthField;

        private string uidField;

        private byte tabIndexField;

        private bool tabIndexFieldSpecified;
        
        /// <remarks/>
        public object Labels {
            get {
                return this.labelsField;
            }
            set {
                this.labelsField = value;
            }
        }
        
        /// <remarks/>
        public FormDocumentTableRowCellSectionControlItemControl Control {
            get {
                return this.controlField;
            }
            set {
                this.controlField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte rowIndex {
            get {
                return this.rowIndexField;
            }
            set {
                this.rowIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rowIndexSpecified {
            get {
                return this.rowIndexFieldSpecified;
            }
            set {
                this.rowIndexFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte cellIndex {
            get {
                return this.cellIndexField;
            }
            set {
                this.cellIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cellIndexSpecified {
            get {
                return this.cellIndexFieldSpecified;
            }
            set {
                this.cellIndexFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte rowSpan {
            get {
                return this.rowSpanField;
            }
            set {
                this.rowSpanField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rowSpanSpecified {
            get {
                return this.rowSpanFieldSpecified;
            }
            set {
                this.rowSpanFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte colSpan {
            get {
                return this.colSpanField;
            }
            set {
                this.colSpanField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool colSpanSpecified {
            get {
                return this.colSpanFieldSpecified;
            }
            set {
                this.colSpanFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte borderType {
            get {
                return this.borderTypeField;
            }
            set {
                this.borderTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool borderTypeSpecified {
            get {
                return this.borderTypeFieldSpecified;
            }
            set {
                this.borderTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool showLabel {
            get {
                return this.showLabelField;
            }
            set {
                this.showLabelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool showLabelSpecified {
            get {
                return this.showLabelFieldSpecified;
            }
            set {
                this.showLabelFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string labelWidth {
            get {
                return this.labelWidthField;
            }
            set {
                this.labelWidthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uid {
            get {
                return this.uidField;
            }
            set {
                this.uidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte tabIndex {
            get {
                return this.tabIndexField;
            }
            set {
                this.tabIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool tabIndexSpecified {
            get {
                return this.tabIndexFieldSpecified;
            }
            set {
                this.tabIndexFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FormDocumentTableRowCellSectionControlItemControl {
        
        private FormDocumentTableRowCellSectionControlItemControlProp[] propField;

        private string controlTypeField;

        private string uidField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Prop")]
        public FormDocumentTableRowCellSectionControlItemControlProp[] Prop {
            get {
                return this.propField;
            }
            set {
                this.propField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string controlType {
            get {
                return this.controlTypeField;
            }
            set {
                this.controlTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uid {
            get {
                return this.uidField;
            }
            set {
                this.uidField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FormDocumentTableRowCellSectionControlItemControlProp {
        
        private string dataField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Navigation {
        
        private NavigationTabs tabsField;

        private Commands commandsField;

        private ViewConfig viewConfigField;
        
        /// <remarks/>
        public NavigationTabs Tabs {
            get {
                return this.tabsField;
            }
            set {
                this.tabsField = value;
            }
        }
        
        /// <remarks/>
        public Commands Commands {
            get {
                return this.commandsField;
            }
            set {
                this.commandsField = value;
            }
        }
        
        /// <remarks/>
        public ViewConfig ViewConfig {
            get {
                return this.viewConfigField;
            }
            set {
                this.viewConfigField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NavigationTabs {
        
        private Tab[] tabField;

        private add[] addField;

        private remove[] removeField;

        private object[] clearField;

        private string idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Tab")]
        public Tab[] Tab {
            get {
                return this.tabField;
            }
            set {
                this.tabField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("add")]
        public add[] add {
            get {
                return this.addField;
            }
            set {
                this.addField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("remove")]
        public remove[] remove {
            get {
                return this.removeField;
            }
            set {
                this.removeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("clear")]
        public object[] clear {
            get {
                return this.clearField;
            }
            set {
                this.clearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Form {
        
        private FormLayout layoutField;

        private FormGrids gridsField;

        private FormToolBars toolBarsField;

        private FormButtonSets buttonSetsField;

        private Commands commandsField;

        private ViewConfig viewConfigField;
        
        /// <remarks/>
        public FormLayout Layout {
            get {
                return this.layoutField;
            }
            set {
                this.layoutField = value;
            }
        }
        
        /// <remarks/>
        public FormGrids Grids {
            get {
                return this.gridsField;
            }
            set {
                this.gridsField = value;
            }
        }
        
        /// <remarks/>
        public FormToolBars ToolBars {
            get {
                return this.toolBarsField;
            }
            set {
                this.toolBarsField = value;
            }
        }
        
        /// <remarks/>
        public FormButtonSets ButtonSets {
            get {
                return this.buttonSetsField;
            }
            set {
                this.buttonSetsField = value;
            }
        }
        
        /// <remarks/>
        public Commands Commands {
            get {
                return this.commandsField;
            }
            set {
                this.commandsField = value;
            }
        }
        
        /// <remarks/>
        public ViewConfig ViewConfig {
            get {
                return this.viewConfigField;
            }
            set {
                this.viewConfigField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FormLayout {
        
        private Block[] blockField;

        private add[] addField;

        private remove[] removeField;

        private object[] clearField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Block")]
        public Block[] Block {
            get {
                return this.blockField;
            }
            set {
                this.blockField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("add")]
        public add[] add {
            get {
                return this.addField;
            }
            set {
                this.addField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("remove")]
        public remove[] remove {
            get {
                return this.removeField;
            }
            set {
                this.removeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("clear")]
        public object[] clear {
            get {
                return this.clearField;
            }
            set {
                this.clearField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FormGrids {
        
        private GridColumns[][] gridField;

        private add[] addField;

        private remove[] removeField;

        private object[] clearField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Columns", typeof(GridColumns), IsNullable=false)]
        public GridColumns[][] Grid {
            get {
                return this.gridField;
            }
            set {
                this.gridField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("add")]
        public add[] add {
            get {
                return this.addField;
            }
            set {
                this.addField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("remove")]
        public remove[] remove {
            get {
                return this.removeField;
            }
            set {
                this.removeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("clear")]
        public object[] clear {
            get {
                return this.clearField;
            }
            set {
                this.clearField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FormToolBars {
        
        private ToolBar[] toolBarField;

        private add[] addField;

        private remove[] removeField;

        private object[] clearField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ToolBar")]
        public ToolBar[] ToolBar {
            get {
                return this.toolBarField;
            }
            set {
                this.toolBarField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("add")]
        public add[] add {
            get {
                return this.addField;
            }
            set {
                this.addField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("remove")]
        public remove[] remove {
            get {
                return this.removeField;
            }
            set {
                this.removeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("clear")]
        public object[] clear {
            get {
                return this.clearField;
            }
            set {
                this.clearField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FormButtonSets {
        
        private ButtonSet[] buttonSetField;

        private add[] addField;

        private remove[] removeField;

        private object[] clearField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ButtonSet")]
        public ButtonSet[] ButtonSet {
            get {
                return this.buttonSetField;
            }
            set {
                this.buttonSetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("add")]
        public add[] add {
            get {
                return this.addField;
            }
            set {
                this.addField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("remove")]
        public remove[] remove {
            get {
                return this.removeField;
            }
            set {
                this.removeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("clear")]
        public object[] clear {
            get {
                return this.clearField;
            }
            set {
                this.clearField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view/", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Views {
        
        private Form formField;

        private ListViewUI listViewUIField;

        private BafGrid bafGridField;

        private Navigation navigationField;

        private FormDocument formDocumentField;
        
        /// <remarks/>
        public Form Form {
            get {
                return this.formField;
            }
            set {
                this.formField = value;
            }
        }
        
        /// <remarks/>
        public ListViewUI ListViewUI {
            get {
                return this.listViewUIField;
            }
            set {
                this.listViewUIField = value;
            }
        }
        
        /// <remarks/>
        public BafGrid BafGrid {
            get {
                return this.bafGridField;
            }
            set {
                this.bafGridField = value;
            }
        }
        
        /// <remarks/>
        public Navigation Navigation {
            get {
                return this.navigationField;
            }
            set {
                this.navigationField = value;
            }
        }
        
        /// <remarks/>
        public FormDocument FormDocument {
            get {
                return this.formDocumentField;
            }
            set {
                this.formDocumentField = value;
            }
        }
    }
}
