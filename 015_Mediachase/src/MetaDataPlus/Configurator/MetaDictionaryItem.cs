using System.Data;

namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// One value a dictionary or enum meta field chooses from.
	/// </summary>
	public class MetaDictionaryItem
	{
		/// <summary>
		/// Initializes a new item with the value, to be added to a dictionary.
		/// </summary>
		/// <param name="value">The value.</param>
		public MetaDictionaryItem(string value)
			: this(0, 0, value)
		{
		}

		internal MetaDictionaryItem(int id, int ownerMetaFieldId, string value)
		{
			Id = id;
			OwnerMetaFieldId = ownerMetaFieldId;
			Value = value;
		}

		internal MetaDictionaryItem(DataRow row)
			: this((int)row["MetaDictionaryId"], (int)row["MetaFieldId"], row["Value"] as string)
		{
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		public int Id { get; }

		/// <summary>
		/// Gets the id of the meta field whose dictionary holds the item.
		/// </summary>
		public int OwnerMetaFieldId { get; }

		/// <summary>
		/// Gets the value.
		/// </summary>
		public string Value { get; }
	}
}
