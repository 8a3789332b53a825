using System;
using Mediachase.BusinessFoundation.Data.Meta.Management.SqlSerialization;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Represents lightweight/disconnected Enum Item which is Not attached to the PrimaryKeyResolver.
	/// </summary>
	[Serializable]
	public class MetaEnumItem
	{

		int _Id;

		/// <summary>
		/// Gets or sets the handle (identifier or primary key).
		/// </summary>
		/// <value>The handle.</value>
		public int Handle
		{
			get { return _Id; }
			set { _Id = value; }
		}

		int _OrderId;

		/// <summary>
		/// Gets or sets the order id.
		/// </summary>
		/// <value>The order id.</value>
		public int OrderId
		{
			get { return _OrderId; }
			set { _OrderId = value; }
		}

		string _Name;

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// Gets or sets the owner.
		/// </summary>
		/// <value>The owner.</value>
		public string Owner { get; set; }

		/// <summary>
		/// Gets or sets the access level.
		/// </summary>
		/// <value>The access level.</value>
		public AccessLevel AccessLevel { get; set; }

		/// <summary>
		/// Copies the fields from the row, so later changes to the row are not reflected in this
		/// item.
		/// </summary>
		internal MetaEnumItem(mcmd_MetaEnumRow row)
		{
			Handle = row.Id;
			Name = row.FriendlyName;
			OrderId = row.OrderId;
			Owner = row.Owner;
			// The stored access level is cast straight to the enum without a range check, so an
			// unknown number keeps its raw value.
			AccessLevel = (AccessLevel)row.AccessLevel;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaEnumItem"/> class.
		/// </summary>
		public MetaEnumItem()
		{ }
	}
}
