using System;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Reads the unique keys of list and grid items, written "{id}::{meta class}".
	/// </summary>
	public static class MetaViewGroupUtil
	{
		private const string KeySplitter = "::";

		/// <summary>
		/// The meta type given for a key that names none.
		/// </summary>
		public const string NotAvailableType = "Not_Available_Type";

		/// <summary>
		/// Gets the id part of the unique key (the whole key when it has no meta type).
		/// </summary>
		public static string GetIdFromUniqueKey(string uniqueKey)
		{
			if (uniqueKey == null)
				throw new ArgumentNullException("uniqueKey");

			int index = uniqueKey.IndexOf(KeySplitter, StringComparison.Ordinal);
			return index < 0 ? uniqueKey : uniqueKey.Substring(0, index);
		}

		/// <summary>
		/// Gets the meta type part of the unique key, or <see cref="NotAvailableType"/> when it has none.
		/// </summary>
		public static string GetMetaTypeFromUniqueKey(string uniqueKey)
		{
			if (uniqueKey == null)
				throw new ArgumentNullException("uniqueKey");

			int index = uniqueKey.IndexOf(KeySplitter, StringComparison.Ordinal);
			if (index < 0 || index + KeySplitter.Length == uniqueKey.Length)
				return NotAvailableType;
			return uniqueKey.Substring(index + KeySplitter.Length);
		}
	}
}
