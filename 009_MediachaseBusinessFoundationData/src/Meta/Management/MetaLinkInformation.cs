/*
 * Exposes the link settings of one MetaField as typed properties stored in that field's Attributes
 * collection, so every read and write goes straight to the owner's attributes. Each list property
 * creates an empty list in the attributes on first access and returns that stored list, so callers
 * modify it in place. The owner reference is not serialized.
 */
using System;
using System.Collections.Generic;
using Mediachase.Data;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[Serializable]
	public class MetaLinkInformation
	{
		#region Member Fields
		/// <summary>
		/// Marked NonSerialized, so a deserialized copy has no Owner.
		/// </summary>
		[NonSerialized]
		private MetaField _owner;
		#endregion

		#region Constructor
		public MetaLinkInformation(MetaField Owner)
		{
			this._owner = Owner;
			CleanUpInfo();
		}
		#endregion

		#region Properties
		public MetaField Owner
		{
			get
			{
				return _owner;
			}
		}

		public int TitleIndex
		{
			get
			{
				// A missing attribute reads as index 0.
				return ((Owner.Attributes["TitleIndex"] == null) ? 0 : (int)Owner.Attributes["TitleIndex"]);
			}
			set
			{
				Owner.Attributes["TitleIndex"] = value;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public string TitleField
		{
			get
			{
				// Indexes LinkedFieldList with TitleIndex, so an empty list throws
				// ArgumentOutOfRangeException.
				return LinkedFieldList[TitleIndex];
			}
			set
			{
				// An unknown name falls back to index 0: with list [Name, Email], 'Email' stores 1
				// and 'Phone' stores 0.
				TitleIndex = LinkedFieldList.IndexOf(value);

				if (TitleIndex == -1)
					TitleIndex = 0;
			}
		}

		public bool LinkedFieldReadonly
		{
			get
			{
				// A missing attribute reads as true.
				return ((Owner.Attributes["LinkedFieldReadonly"] == null) ? true : (bool)Owner.Attributes["LinkedFieldReadonly"]);
			}
			set
			{
				Owner.Attributes["LinkedFieldReadonly"] = value;
			}
		}

		public List<string> LinkedFieldList
		{
			get
			{
				if (Owner.Attributes["LinkedFieldList"] == null)
				{
					Owner.Attributes["LinkedFieldList"] = new List<string>();
				}
				return (List<string>)Owner.Attributes["LinkedFieldList"];
			}
		}

		public List<string> AssignedMetaClassList
		{
			get
			{
				if (Owner.Attributes["AssignedMetaClassList"] == null)
				{
					Owner.Attributes["AssignedMetaClassList"] = new List<string>();
				}
				return (List<string>)Owner.Attributes["AssignedMetaClassList"];
			}
		}

		public List<MetaFieldMapping> MappingList
		{
			get
			{
				if (Owner.Attributes["MappingList"] == null)
				{
					Owner.Attributes["MappingList"] = new List<MetaFieldMapping>();
				}
				return (List<MetaFieldMapping>)Owner.Attributes["MappingList"];
			}
		}
		#endregion

		#region Methods
		private void CleanUpInfo()
		{
		}

		public MetaFieldMapping FindMapping(string srcMetaClass, string destMetaClass, string destFieldName)
		{
			// Returns the first mapping that matches source class, destination class and
			// destination field, or null when none match; the source field name is not compared.
			foreach (MetaFieldMapping mapping in this.MappingList)
				if (mapping.SrcMetaClassName == srcMetaClass && mapping.DestMetaClassName == destMetaClass && mapping.DestMetaFieldName == destFieldName)
					return mapping;

			return null;
		}
		#endregion
	}
}
