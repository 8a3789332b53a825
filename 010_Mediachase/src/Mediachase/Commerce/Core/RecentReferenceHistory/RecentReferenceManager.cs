/*
 * Holds the names, friendly names and column lengths shared by the recent-reference module, builds
 * its module manifest, and makes the equality filters used to find records. Object keys and user
 * ids are always compared as strings: each filter calls ToString on the value, the same way the
 * detect plugin stores them, so a filter matches a record only when both were made from the same
 * ToString form. The detect and cleanup plugins use these filters and names.
 */
using System;
using System.Reflection;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Modules;

namespace Mediachase.Commerce.Core.RecentReferenceHistory
{
	public static class RecentReferenceManager
	{
		public const string ModuleName = "RecentReferenceHistory";

		public const string ModuleFriendlyName = "User Recent References";

		public static ModuleManifest CreateModuleManifest()
		{
			ModuleManifest manifest = new ModuleManifest();
			manifest.Name = ModuleName;
			manifest.FriendlyName = ModuleFriendlyName;
			manifest.Creator = "Northwind Labs";
			manifest.CreatorUrl = "http://northwind.example";
			manifest.Description = "Represents user recent references";
			manifest.Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

			// It is important to put <MinVersion>, otherwise highest version will be found.
			manifest.FrameworkDescription.MinVersion = "2.0.0.0";
			manifest.FrameworkDescription.MaxVersion = "2.*.*.*";
			manifest.UpdateDescription.MinVersion = "2.0.0.0";
			manifest.UpdateDescription.MaxVersion = "2.*.*.*";

			// The configurator type is given as a type string from AssemblyUtil rather than as a
			// Type object.
			manifest.ConfiguratorType = AssemblyUtil.GetTypeString(typeof(RecentReferenceModuleConfigurator));

			return manifest;
		}

		/// <summary>
		/// The recent references meta class name.
		/// </summary>
		public const string RecentReferenceMetaClassName = "RecentReferenceHistory";

		public const string RecentReferenceMetaClassFriendlyName = "{CoreStrings:RecentReferenceMetaClassFriendlyName}";

		public const string RecentReferenceMetaClassPluralName = "{CoreStrings:RecentReferenceMetaClassPluralName}";

		public const string FieldMetaClassName = "MetaClassName";

		public const string FieldObjectId = "ObjectId";

		public const string FieldObjectTitle = "ObjectTitle";

		public const string FieldUserId = "UserId";

		public const string FieldHitCounter = "HitCounter";

		public const string FieldMetaClassNameFriendlyName = "Meta Class Name";

		public const string FieldObjectIdFriendlyName = "Object Id";

		public const string FieldObjectTitleFriendlyName = "Object Title";

		public const string FieldUserIdFriendlyName = "User Id";

		public const string FieldHitCounterFriendlyName = "Hit Counter";

		public const int FieldMetaClassNameLength = 50;

		public const int FieldObjectIdLength = 50;

		/// <summary>
		/// The detect plugin also uses this length to truncate object titles before saving them.
		/// </summary>
		public const int FieldObjectTitleLength = 255;

		public const int FieldUserIdLength = 50;

		#region internal static FilterElement CreateObjectFilter(PrimaryKeyId pk)
		/// <summary>
		/// Creates the object filter.
		/// </summary>
		/// <param name="pk">The pk.</param>
		/// <returns></returns>
		internal static FilterElement CreateObjectFilter(PrimaryKeyId pk)
		{
			// The key is matched through its ToString form, the same form the detect plugin writes
			// into ObjectId.
			return FilterElement.EqualElement(FieldObjectId, pk.ToString());
		}
		#endregion

		#region internal static FilterElement CreateObjectFilter(object pk)
		/// <summary>
		/// Creates the object filter.
		/// </summary>
		/// <param name="pk">The pk.</param>
		/// <returns></returns>
		internal static FilterElement CreateObjectFilter(object pk)
		{
			// Only int, Guid and PrimaryKeyId are accepted, the first two converted with
			// PrimaryKeyId's explicit casts; any other type, such as long or string, throws
			// ArgumentOutOfRangeException.
			if (pk == null)
				throw new ArgumentNullException("pk");

			if (pk is int)
				return CreateObjectFilter((PrimaryKeyId)(int)pk);

			if (pk is Guid)
				return CreateObjectFilter((PrimaryKeyId)(Guid)pk);

			if (pk is PrimaryKeyId)
				return CreateObjectFilter((PrimaryKeyId)pk);

			throw new ArgumentOutOfRangeException("pk", "Should be Int32, Guid or PrimaryKeyId");
		}
		#endregion

		#region internal static FilterElement CreateUserFilter(object userId)
		/// <summary>
		/// Creates the user filter.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <returns></returns>
		internal static FilterElement CreateUserFilter(object userId)
		{
			// The id is matched by its ToString form, as the detect plugin stores it in UserId.
			if (userId == null)
				throw new ArgumentNullException("userId");

			return FilterElement.EqualElement(FieldUserId, userId.ToString());
		}
		#endregion

		#region internal static FilterElement CreateCurrentUserFilter()
		/// <summary>
		/// Creates the current user filter.
		/// </summary>
		/// <returns></returns>
		internal static FilterElement CreateCurrentUserFilter()
		{
			// With no current user, CurrentUserId is null and CreateUserFilter throws
			// ArgumentNullException.
			return CreateUserFilter(DataContext.Current.CurrentUserId);
		}
		#endregion
	}
}
