using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Section of the form table.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "Section", Namespace = "TableLayout")]
	public class FormSection
	{
		/// <summary>
		/// Fields back the XML attributes below; an instance created by the parameterless
		/// constructor, as XmlSerializer does, leaves uid and handler null and the ints at zero.
		/// </summary>
		private string _uid;
		private int _borderType;
		private bool _showLabel;
		private int _itemIndex;
		private FormControl _control;
		/// <summary>
		/// Starts as an empty list so a section read from XML with no Label items still has a
		/// usable, non-null Labels collection.
		/// </summary>
		private List<FormLabel> _labels = new List<FormLabel>();

		/// <summary>
		/// Initializes a new instance of the <see cref="FormSection"/> class.
		/// </summary>
		public FormSection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormSection"/> class.
		/// </summary>
		/// <param name="uid">The uid.</param>
		/// <param name="borderType">Type of the border.</param>
		/// <param name="showLabel">if set to <c>true</c> [show label].</param>
		/// <param name="itemIndex">Index of the item.</param>
		public FormSection(string uid, int borderType, bool showLabel, int itemIndex)
		{
			this._uid = uid;
			this._borderType = borderType;
			this._showLabel = showLabel;
			this._itemIndex = itemIndex;
		}

		/// <summary>
		/// Gets or sets the UID.
		/// </summary>
		/// <value>The UID.</value>
		[XmlAttribute("uid")]
		public string Uid
		{
			get { return _uid; }
			set { _uid = value; }
		}

		/// <summary>
		/// Gets or sets the type of the border.
		/// </summary>
		/// <value>The type of the border.</value>
		[XmlAttribute("borderType")]
		public int BorderType
		{
			get { return _borderType; }
			set { _borderType = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show label].
		/// </summary>
		/// <value><c>true</c> if [show label]; otherwise, <c>false</c>.</value>
		[XmlAttribute("showLabel")]
		public bool ShowLabel
		{
			get { return _showLabel; }
			set { _showLabel = value; }
		}

		/// <summary>
		/// Gets or sets the index of the item.
		/// </summary>
		/// <value>The index of the item.</value>
		[XmlAttribute("itemIndex")]
		public int ItemIndex
		{
			get { return _itemIndex; }
			set { _itemIndex = value; }
		}

		/// <summary>
		/// Gets or sets the labels.
		/// </summary>
		/// <value>The labels.</value>
		[XmlArrayItem("Label")]
		public List<FormLabel> Labels
		{
			get { return _labels; }
			set { _labels = value; }
		}

		/// <summary>
		/// Gets or sets the control.
		/// </summary>
		/// <value>The control.</value>
		public FormControl Control
		{
			get { return _control; }
			set { _control = value; }
		}

		/// <summary>
		/// Gets or sets the name of the handler.
		/// </summary>
		/// <value>The name of the handler.</value>
		[XmlAttribute("handler")]
		public string HandlerName { get; set; }
	}
}
