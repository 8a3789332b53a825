namespace Mediachase.Commerce.Customers
{
	/// <summary>
	/// Maps a membership user key to the typed string kept in the contact's UserId field, the form a UserId filter must use.
	/// </summary>
	public class MapUserKey
	{
		/// <summary>
		/// Gets the typed string of a user key, e.g. "String:admin" for the user name "admin".
		/// </summary>
		/// <param name="userKey">The user key, the membership user name.</param>
		/// <returns>The typed string, or <c>null</c> for a <c>null</c> key.</returns>
		public virtual string ToTypedString(string userKey)
		{
			return userKey == null ? null : "String:" + userKey;
		}

		/// <summary>
		/// Gets the user key of a typed string; a string without the type prefix is taken as the key itself.
		/// </summary>
		/// <param name="typedString">The typed string kept in a contact's UserId field.</param>
		public virtual string FromTypedString(string typedString)
		{
			const string prefix = "String:";
			return typedString != null && typedString.StartsWith(prefix, System.StringComparison.Ordinal)
				? typedString.Substring(prefix.Length)
				: typedString;
		}
	}
}
