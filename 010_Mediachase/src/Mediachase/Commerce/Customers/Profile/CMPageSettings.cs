using System;

namespace Mediachase.Commerce.Customers.Profile
{
	/// <summary>
	/// The page settings of the commerce manager kept in a customer profile under "PageSettings".
	/// </summary>
	[Serializable]
	public class CMPageSettings
	{
	}
}
