using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// One target class in a multi-reference type: the class name and the suffix and caption used
	/// for the reference field created for it.
	/// </summary>
	[Serializable()]
	public class MultiReferenceItem
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MultiReferenceItem"/> class.
		/// </summary>
		public MultiReferenceItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiReferenceItem"/> class.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="referenceName">Name of the reference.</param>
		/// <param name="referenceFriendlyName">Name of the reference friendly.</param>
		public MultiReferenceItem(string metaClassName, string referenceName, string referenceFriendlyName)
		{
			this.MetaClassName = metaClassName;
			this.ReferenceName = referenceName;
			this.ReferenceFriendlyName = referenceFriendlyName;
		}
		#endregion

		#region Private Members
		private string _metaClassName;
		private string _referenceName;
		private string _referenceFriendlyName;
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the name of the meta class.
		/// </summary>
		/// <value>The name of the meta class.</value>
		public string MetaClassName
		{
			get
			{
				return _metaClassName;
			}
			set
			{
				_metaClassName = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the reference.
		/// </summary>
		/// <value>The name of the reference.</value>
		public string ReferenceName
		{
			get
			{
				return _referenceName;
			}
			set
			{
				_referenceName = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the reference friendly.
		/// </summary>
		/// <value>The name of the reference friendly.</value>
		public string ReferenceFriendlyName
		{
			get
			{
				return _referenceFriendlyName;
			}
			set
			{
				_referenceFriendlyName = value;
			}
		}
		#endregion
	}
}
