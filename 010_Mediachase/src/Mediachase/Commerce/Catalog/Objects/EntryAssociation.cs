using System;
using System.ComponentModel;
using System.Configuration.Provider;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Catalog.Dto;
using Newtonsoft.Json;

namespace Mediachase.Commerce.Catalog.Objects
{
	#region EntryAssociaton Helper Classes
	/// <summary>
	/// EntryAssociation Helper Class
	/// </summary>
	[Serializable]
    [Obsolete("This class is no longer used. Use IAssociationRepository APIs instead. Will remain at least until February 2019.")]
    public struct EntryAssociation
	{
		/// <summary>
		/// Gets or sets the sort order.
		/// </summary>
		/// <value>The sort order.</value>
		public int SortOrder { get; set; }

		/// <summary>
		/// Gets or sets the type of the association.
		/// </summary>
		/// <value>The type of the association.</value>
		public string AssociationType { get; set; }
		
		/// <summary>
		/// Gets or sets the association desc.
		/// </summary>
		/// <value>The association desc.</value>
		public string AssociationDesc { get; set; }
		
		/// <summary>
		/// Gets or sets the entry.
		/// </summary>
		/// <value>The entry.</value>
		public Entry Entry { get; set; }
	}

	/// <summary>
	/// Helper Class
	/// </summary>
	[Serializable]
    [Obsolete("This class is no longer used. Use IAssociationRepository APIs instead. Will remain at least until February 2019.")]
    public class EntryAssociations
	{
		/// <summary>
		/// Gets or sets the association.
		/// </summary>
		/// <value>The association.</value>
		public EntryAssociation[] Association { get; set; }		
	}

	/// <summary>
	/// Pairs a named association with its entries through an EntryAssociations wrapper. This
	/// SortOrder belongs to the association itself, and each EntryAssociation in the wrapper has
	/// its own SortOrder. The class is marked Serializable, so renaming or retyping a property can
	/// break data that was serialized earlier.
	/// </summary>
	[Serializable]
    [Obsolete("This class is no longer used. Use IAssociationRepository APIs instead. Will remain at least until February 2019.")]
    public class Association
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; } 
		
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; } 

		/// <summary>
		/// Gets or sets the entry associations.
		/// </summary>
		/// <value>The entry associations.</value>
		public EntryAssociations EntryAssociations { get; set; }

		/// <summary>
		/// Gets or sets the sort order.
		/// </summary>
		/// <value>The sort order.</value>
		public int SortOrder { get; set; }
	}
	#endregion	
}
