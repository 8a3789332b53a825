#pragma warning disable 1591

namespace Mediachase.Commerce.Website.Search
{
	using System.Xml.Serialization;


	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class SearchConfig {
		
		private Mediachase.Search.SearchFilter[] searchField;
		
		private decimal versionField;

		[System.Xml.Serialization.XmlArrayItemAttribute("Filter", IsNullable=false)]
		public Mediachase.Search.SearchFilter[] SearchFilters {
			get {
				return this.searchField;
			}
			set {
				this.searchField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public decimal version {
			get {
				return this.versionField;
			}
			set {
				this.versionField = value;
			}
		}
	}

}

#pragma warning restore 1591
