using System.Globalization;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// The master keys that cached catalog data depends on: removing one evicts every item
	/// cached with it.
	/// </summary>
	public static class MasterCacheKeys
	{
		private const string Prefix = "EP:CALRETEC:CAT:";

		/// <summary>
		/// The key every catalog item depends on.
		/// </summary>
		public const string RootKey = Prefix + "*";

		/// <summary>
		/// The key of items that depend on any entry.
		/// </summary>
		public const string AnyEntryKey = Prefix + "E*";

		/// <summary>
		/// The key of items that depend on any node.
		/// </summary>
		public const string AnyNodeKey = Prefix + "N*";

		/// <summary>
		/// Gets the key of one catalog entry.
		/// </summary>
		public static string GetEntryKey(int entryId) => Prefix + "E" + entryId.ToString(CultureInfo.InvariantCulture);

		/// <summary>
		/// Gets the key of one catalog node.
		/// </summary>
		public static string GetNodeKey(int nodeId) => Prefix + "N" + nodeId.ToString(CultureInfo.InvariantCulture);

		/// <summary>
		/// Gets the key of one catalog.
		/// </summary>
		public static string GetCatalogKey(int catalogId) => Prefix + "C" + catalogId.ToString(CultureInfo.InvariantCulture);

		/// <summary>
		/// Gets the key of one meta class.
		/// </summary>
		public static string GetMetaClassKey(int metaClassId) => Prefix + "MC" + metaClassId.ToString(CultureInfo.InvariantCulture);

		/// <summary>
		/// Gets the key of one meta object of a meta class.
		/// </summary>
		public static string GetMetaObjectKey(int metaClassId, int objectId) => Prefix + "MO" + metaClassId.ToString(CultureInfo.InvariantCulture) + "_" + objectId.ToString(CultureInfo.InvariantCulture);
	}
}
