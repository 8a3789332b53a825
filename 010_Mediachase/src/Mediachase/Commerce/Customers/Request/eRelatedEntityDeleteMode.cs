namespace Mediachase.Commerce.Customers.Request
{
	/// <summary>
	/// Defines delete options related to the contacts in the Organization.
	/// </summary>
    public enum eRelatedEntityDeleteMode
	{
		/// <summary>
		/// Do nothing.
		/// </summary>
		None = 0,
		/// <summary>
		/// Remove contacts from the organization.
		/// </summary>
		Detach = 1,
		/// <summary>
		/// Completely delete contacts.
		/// </summary>
		Delete = 2
	}
}
