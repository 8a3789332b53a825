/*
 * Records a field-to-field mapping purely by names: source class and field, destination class and
 * field, each starting as an empty string. The MetaField constructor copies the names when it
 * runs, so later renames are not reflected. It reads MetaClass.Name from both arguments, which
 * must therefore be non-null and have a class attached. MetaLinkInformation.FindMapping searches
 * lists of these mappings.
 */
using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[Serializable]
	public class MetaFieldMapping
	{
		private string _srcMetaClassName = string.Empty;
		private string _srcMetaFieldName = string.Empty;
		private string _destMetaClassName = string.Empty;
		private string _destMetaFieldName = string.Empty;

		public MetaFieldMapping() { }

		public MetaFieldMapping(string SrcMetaClassName, string SrcMetaFieldName, string DestMetaClassName, string DestMetaFieldName)
		{
			this.SrcMetaClassName = SrcMetaClassName;
			this.SrcMetaFieldName = SrcMetaFieldName;
			this.DestMetaClassName = DestMetaClassName;
			this.DestMetaFieldName = DestMetaFieldName;
		}

		public MetaFieldMapping(MetaField SrcMetaField, MetaField DestMetaField)
		{
			this.SrcMetaClassName = SrcMetaField.MetaClass.Name;
			this.SrcMetaFieldName = SrcMetaField.Name;
			this.DestMetaClassName = DestMetaField.MetaClass.Name;
			this.DestMetaFieldName = DestMetaField.Name;
		}

		#region [Properties]
		public string SrcMetaClassName
		{
			get { return _srcMetaClassName; }
			set { _srcMetaClassName = value; }
		}

		public string SrcMetaFieldName
		{
			get { return _srcMetaFieldName; }
			set { _srcMetaFieldName = value; }
		}

		public string DestMetaClassName
		{
			get { return _destMetaClassName; }
			set { _destMetaClassName = value; }
		}

		public string DestMetaFieldName
		{
			get { return _destMetaFieldName; }
			set { _destMetaFieldName = value; }
		}
		#endregion
	}
}
