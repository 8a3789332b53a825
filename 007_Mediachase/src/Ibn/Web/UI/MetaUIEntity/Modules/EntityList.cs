using System;
using System.Web.UI;
using Mediachase.Commerce.Customers.Profile;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.Modules
{
	/// <summary>
	/// The list module of a business-foundation class's entities; the list view profile it shows
	/// is the one the user last chose for the class, kept in the user's profile.
	/// </summary>
	public class EntityList : UserControl
	{
		/// <summary>
		/// The prefix of the profile key that keeps the chosen list view profile of a class.
		/// </summary>
		public const string ProfileNameKeyPrefix = "EntityList_ProfileName_";

		/// <summary>
		/// Keeps the list view profile the user chose for the class in the user's profile.
		/// </summary>
		public static void SetProfileName(CustomerProfileWrapper profile, string className, string viewUid)
		{
			if (profile == null)
				throw new ArgumentNullException("profile");
			if (String.IsNullOrEmpty(className))
				throw new ArgumentNullException("className");
			profile[ProfileNameKeyPrefix + className] = viewUid;
			profile.Save();
		}
	}
}
