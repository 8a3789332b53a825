using System.Collections.Generic;
using System.Data;
using Mediachase.Data.Provider;
using Mediachase.MetaDataPlus.Common;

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
		/// <summary>
		/// Stores the attribute of the owner in the database and keeps it in the collection.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void Add(string key, string value)
		{
			DataService.ThrowIfReadonlyMode();
			DBHelper.ExecuteNonQuery(Context, CommandType.StoredProcedure, "mdpsp_sys_AddMetaAttribute",
				new DataParameter("AttrOwnerId", OwnerId, DataParameterType.Int),
				new DataParameter("AttrOwnerType", (int)OwnerType, DataParameterType.Int),
				new DataParameter("Key", key, DataParameterType.NVarChar, 256),
				new DataParameter("Value", DBHelper.Null2DBNull(value), DataParameterType.NVarChar, -1));
			_attributes[key] = value;
		}

		/// <summary>
		/// Tells whether the owner has the attribute.
		/// </summary>
		public bool ContainsKey(string key)
		{
			return _attributes.ContainsKey(key);
		}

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
