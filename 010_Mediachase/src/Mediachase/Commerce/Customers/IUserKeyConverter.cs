using System;

namespace Mediachase.Commerce.Customers
{
	/// <summary>
	/// Provides API to customize Customer-remted ODF keys (i.e. ContactId, OrganizationId and so on) conversion from string to object.
	/// </summary>
	/// <remarks>When handling of something ODF-related requests an object, which is responsible for processing certain data type, the framework will first execute converters of Mediachase.Commerce.Customers.IUserKeyConverter type to convert the original 
	/// string ID to the specified ODF type for further processing, e.g. Guid (MembershipUserConverter converts membership ID to Guid for Contact class); string (string object ID), int (int object ID or string int ID).
	/// <para>By default, Commerce provides a converter that handles com.Guid type for Contact class, which allows to identify contacts by their membership ID.</para></remarks>
	public interface IUserKeyConverter
	{
		/// <summary>
		/// Returns corresponding object type to convert from.
		/// </summary>
		Type ForType { get; }
		/// <summary>
		/// Converts value from object type to string format. This will be applied by DataBroker framework when this value will be returned to the user. Similarly, when this string value will be passed back by user, the corresponding object type will be returned using <see cref="ConvertToUserKey"/> method.
		/// </summary>
		/// <param name="userKey">Object of type <see cref="ForType"/></param>
		string ConvertToString(object userKey);
		/// <summary>
		/// Converts <paramref name="key"/> to object type and returns it to the caller. By default, the framework handle <see cref="Guid"/> object type for <see cref="Contact"/> class, i.e. this method should translate some string ID to contact membership Id.
		/// </summary>
		/// <param name="key">Object of type <see cref="ForType"/></param>
		object ConvertToUserKey(string key);
	}
}
