using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Core
{
	/// <summary>
	/// How one column of a list view profile is shown: its field, width and title.
	/// </summary>
	[Serializable]
	public class ColumnProperties
	{
		public ColumnProperties()
		{
		}

		public ColumnProperties(string field, string width, string title)
		{
			Field = field;
			Width = width;
			Title = title;
		}

		[XmlAttribute("field")]
		public string Field { get; set; }

		[XmlAttribute("width")]
		public string Width { get; set; }

		[XmlAttribute("title")]
		public string Title { get; set; }
	}

	/// <summary>
	/// The columns of a list view profile, in display order.
	/// </summary>
	[Serializable]
	public class ColumnPropertiesCollection : List<ColumnProperties>
	{
	}
}
