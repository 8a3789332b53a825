using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Mediachase.BusinessFoundation.XmlObjectModel {
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Text : ToolBarItem {
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class SplitButton : ToolBarItem {
        
        private ToolBarItem[] itemsField;
        
        [XmlElementAttribute("Menu", typeof(Menu))]
        [XmlElementAttribute("Text", typeof(Text))]
        [XmlElementAttribute("Button", typeof(Button))]
        public ToolBarItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Button : ToolBarItem {
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Menu : ToolBarItem {
        
        private ToolBarItem[] itemsField;
        
        [XmlElementAttribute("Menu", typeof(Menu))]
        [XmlElementAttribute("Text", typeof(Text))]
        [XmlElementAttribute("Splitter", typeof(Splitter))]
        [XmlElementAttribute("Button", typeof(Button))]
        public ToolBarItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
    public partial class Item {
        
        private string imageUrlField;
        
        private string commandNameField;
        
        private string commandParametersField;
        
        private string toolTipField;
        
        private string permissionsField;
        
        private string widthField;

        private string paddingLeftField;

        private string paddingRightField;

        [XmlAttributeAttribute()]
        public string imageUrl {
            get {
                return this.imageUrlField;
            }
            set {
                this.imageUrlField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string commandName {
            get {
                return this.commandNameField;
            }
            set {
                this.commandNameField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string commandParameters {
            get {
                return this.commandParametersField;
            }
            set {
                this.commandParametersField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string toolTip {
            get {
                return this.toolTipField;
            }
            set {
                this.toolTipField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string permissions {
            get {
                return this.permissionsField;
            }
            set {
                this.permissionsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string paddingLeft
        {
            get
            {
                return this.paddingLeftField;
            }
            set
            {
                this.paddingLeftField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string paddingRight
        {
            get
            {
                return this.paddingRightField;
            }
            set
            {
                this.paddingRightField = value;
            }
        }
    }

	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.mediachase.com/calretec/view")]
	public partial class BafGridColumnsUIColumn {

		private string fieldField;

		private byte widthField;

		private bool widthFieldSpecified;

		private string titleField;

		[XmlAttributeAttribute()]
		public string field
		{
			get
			{
				return this.fieldField;
			}
			set
			{
				this.fieldField = value;
			}
		}

		[XmlAttributeAttribute()]
		public byte width
		{
			get
			{
				return this.widthField;
			}
			set
			{
				this.widthField = value;
			}
		}

		[XmlIgnoreAttribute()]
		public bool widthSpecified
		{
			get
			{
				return this.widthFieldSpecified;
			}
			set
			{
				this.widthFieldSpecified = value;
			}
		}

		[XmlAttributeAttribute()]
		public string title
		{
			get
			{
				return this.titleField;
			}
			set
			{
				this.titleField = value;
			}
		}
	}

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    [XmlRootAttribute(Namespace="http://schemas.mediachase.com/calretec/view", IsNullable=false)]
	public partial class Column {

        private object[] itemsField;
        
        private string idField;
        
        private string templateUrlField;
        
        private string typeField;
        
        private string columnTypeField = string.Empty;
        
        private string widthField;
        
        private bool allowSortingField;
        
        private bool allowSortingFieldSpecified;
        
        private string dataFieldField;
        
        private string headingTextField;
        
        private string permissionsField;
        
        private bool visibleField = true;
        
        private bool resizableField = true;
        
        private string formatStringField;

        private string currencyCodeFieldField;
        
        private string alignField;
        
        private string columnIndexField;
        
        private bool isDefaultField = true;
        
        private bool isDefaultFieldSpecified = true;
        
        private string dataNavigateUrlFieldsField;
        
        private string dataNavigateUrlFormatStringField;
        
        private string dataTextFieldsField;
        
        private string dataTextFormatStringField;
        
        private string dataCellClientTemplateIdField;

        private string editControlTypeField;
        
        private string sortExpressionField;
        
        private bool allowEditingField;
        
        private bool allowEditingFieldSpecified;
        
        private bool isSearchableField;
        
        private bool isSearchableFieldSpecified;

        private string foreignTableField;

        private string foreignDataKeyFieldField;

        private string foreignDisplayFieldField;

        private string dataCellServerTemplateIdField;
        
        private string commandParametersField;
        
        private System.Xml.XmlAttribute[] allElementsField;

        [XmlElementAttribute("Template", typeof(ColumnTemplate))]
        [XmlElementAttribute("Item", typeof(Item))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string templateUrl {
            get {
                return this.templateUrlField;
            }
            set {
                this.templateUrlField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string columnType {
            get {
                return this.columnTypeField;
            }
            set {
                this.columnTypeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }

        [XmlAttributeAttribute()]
        public bool allowSorting {
            get {
                return this.allowSortingField;
            }
            set {
                this.allowSortingField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool allowSortingSpecified {
            get {
                return this.allowSortingFieldSpecified;
            }
            set {
                this.allowSortingFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public string dataField {
            get {
                return this.dataFieldField;
            }
            set {
                this.dataFieldField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string headingText {
            get {
                return this.headingTextField;
            }
            set {
                this.headingTextField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string permissions {
            get {
                return this.permissionsField;
            }
            set {
                this.permissionsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public bool visible {
            get {
                return this.visibleField;
            }
            set {
                this.visibleField = value;
            }
        }

        [XmlAttributeAttribute()]
        public bool resizable {
            get {
                return this.resizableField;
            }
            set {
                this.resizableField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string formatString {
            get {
                return this.formatStringField;
            }
            set {
                this.formatStringField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string currencyCodeField
        {
            get
            {
                return this.currencyCodeFieldField;
            }
            set {
                this.currencyCodeFieldField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string align {
            get {
                return this.alignField;
            }
            set {
                this.alignField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string columnIndex {
            get {
                return this.columnIndexField;
            }
            set {
                this.columnIndexField = value;
            }
        }

        [XmlAttributeAttribute()]
        public bool isDefault {
            get {
                return this.isDefaultField;
            }
            set {
                this.isDefaultField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool isDefaultSpecified {
            get {
                return this.isDefaultFieldSpecified;
            }
            set {
                this.isDefaultFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public string dataNavigateUrlFields {
            get {
                return this.dataNavigateUrlFieldsField;
            }
            set {
                this.dataNavigateUrlFieldsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string dataNavigateUrlFormatString {
            get {
                return this.dataNavigateUrlFormatStringField;
            }
            set {
                this.dataNavigateUrlFormatStringField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string dataTextFields {
            get {
                return this.dataTextFieldsField;
            }
            set {
                this.dataTextFieldsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string dataTextFormatString {
            get {
                return this.dataTextFormatStringField;
            }
            set {
                this.dataTextFormatStringField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string dataCellClientTemplateId {
            get {
                return this.dataCellClientTemplateIdField;
            }
            set {
                this.dataCellClientTemplateIdField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string editControlType {
            get {
                return this.editControlTypeField;
            }
            set {
                this.editControlTypeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string sortExpression {
            get {
                return this.sortExpressionField;
            }
            set {
                this.sortExpressionField = value;
            }
        }

        [XmlAttributeAttribute()]
        public bool allowEditing {
            get {
                return this.allowEditingField;
            }
            set {
                this.allowEditingField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool allowEditingSpecified {
            get {
                return this.allowEditingFieldSpecified;
            }
            set {
                this.allowEditingFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public bool isSearchable {
            get {
                return this.isSearchableField;
            }
            set {
                this.isSearchableField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool isSearchableSpecified {
            get {
                return this.isSearchableFieldSpecified;
            }
            set {
                this.isSearchableFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public string foreignTable {
            get {
                return this.foreignTableField;
            }
            set {
                this.foreignTableField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string foreignDataKeyField {
            get {
                return this.foreignDataKeyFieldField;
            }
            set {
                this.foreignDataKeyFieldField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string foreignDisplayField {
            get {
                return this.foreignDisplayFieldField;
            }
            set {
                this.foreignDisplayFieldField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string dataCellServerTemplateId {
            get {
                return this.dataCellServerTemplateIdField;
            }
            set {
                this.dataCellServerTemplateIdField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string commandParameters {
            get {
                return this.commandParametersField;
            }
            set {
                this.commandParametersField = value;
            }
        }

        [XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] allElements {
            get {
                return this.allElementsField;
            }
            set {
                this.allElementsField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.mediachase.com/calretec/view")]
    public partial class ColumnTemplate {
        
        private string idField;
        
        private string controlUrlField = string.Empty;
        
        private string permissionsField;
        
        private System.Xml.XmlAttribute[] allElementsField;

        [XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string controlUrl {
            get {
                return this.controlUrlField;
            }
            set {
                this.controlUrlField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string permissions {
            get {
                return this.permissionsField;
            }
            set {
                this.permissionsField = value;
            }
        }

        [XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] allElements {
            get {
                return this.allElementsField;
            }
            set {
                this.allElementsField = value;
            }
        }
    }
}
