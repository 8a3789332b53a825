namespace EPiServer.Business.Commerce.Welvoria.Objects
{
	/// <summary>
	/// Class for attribute entry.
	/// </summary>
	public class AttributeEntry
	{
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value of the feature attribute.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get;
			set;
		}
	}
}
