namespace Mediachase.Data.Provider.Internal.Extensions
{
	/// <summary>
	/// Conversions of strings to the values stored in the database.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Returns null for a null or empty string, else the string itself.
		/// </summary>
		/// <param name="value">The string.</param>
		public static string NullIfEmpty(this string value)
		{
			return string.IsNullOrEmpty(value) ? null : value;
		}
	}
}
