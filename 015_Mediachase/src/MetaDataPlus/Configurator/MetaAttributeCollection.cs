using System.Collections.Generic;
using System.Data;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// The named attributes of a meta class or meta field.
	/// </summary>
	public class MetaAttributeCollection
	{
		private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>();

		internal MetaAttributeCollection(MetaDataContext context, int ownerId, MetaAttributeOwnerType ownerType, IDataReader reader)
		{
			Context = context;
			OwnerId = ownerId;
			OwnerType = ownerType;
			while (reader.Read())
			{
				_attributes[(string)reader["Key"]] = reader["Value"] as string;
			}
		}

		/// <summary>
		/// Gets the context the attributes were loaded in.
		/// </summary>
		public MetaDataContext Context { get; }

		/// <summary>
		/// Gets the id of the owner.
		/// </summary>
		public int OwnerId { get; }

		/// <summary>
		/// Gets the kind of owner.
		/// </summary>
		public MetaAttributeOwnerType OwnerType { get; }

		/// <summary>
		/// Gets the value of the attribute, or null when it is not set.
		/// </summary>
		/// <param name="key">The key.</param>
		public string this[string key]
		{
			get
			{
				string value;
				return _attributes.TryGetValue(key, out value) ? value : null;
			}
		}
	}
}
