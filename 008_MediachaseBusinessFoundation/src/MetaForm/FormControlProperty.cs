using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.MetaForm
{
	/// <summary>
	/// Summary description for FormControlProperty.
	/// </summary>
	[System.Serializable]
	[XmlRoot(ElementName = "Prop", Namespace = "TableLayout")]
	public class FormControlProperty
	{
		#region Void Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FormControlProperty"/> class.
		/// </summary>
		public FormControlProperty()
		{
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FormControlProperty"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public FormControlProperty(string data)
		{
			// Assigned through the property so any later logic added to the setter also applies
			// here.
			this.Data = data;
		}
		#endregion

        #region Fields
        /// <summary>
        /// Written and read as the "data" attribute of the Prop element.
        /// </summary>
        string _data;
        #endregion Fields

        #region Xml Serializable Properties
        /// <summary>
        /// Gets or sets the prop.
        /// </summary>
        /// <value>The prop.</value>
        [XmlAttribute("data")]
        public string Data
        {
			get
			{
				return _data;
            }
            set
            {
				_data = value;
			}
		}
		#endregion Xml Serializable Properties
    }
}
