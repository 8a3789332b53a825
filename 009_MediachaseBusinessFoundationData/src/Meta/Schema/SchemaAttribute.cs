using System;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// Provides static methods to workw with well known meta attributes.
	/// </summary>
	public static class SchemaAttribute
	{
		/// <summary>
		/// Name of well known attribute.
		/// </summary>
		public const string Creatable = "Creatable";

		/// <summary>
		/// Name of well known attribute.
		/// </summary>
		public const string Deletable = "Deletable";

		/// <summary>
		/// Name of well known attribute.
		/// </summary>
		public const string Updatable = "Updatable";

		/// <summary>
		/// Name of well known attribute.
		/// </summary>
		public const string Retrievable = "Retrievable";

		/// <summary>
		/// Checks the is creatable for <see cref="MetaClass"/> type.
		/// </summary>
		/// <param name="item">The item that is beign checked.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="item"/> is null.</exception>
		public static bool CheckIsCreatable(MetaClass item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			return CheckIsCreatable(item.Attributes);
		}

		/// <summary>
		/// Checks the is creatable for <see cref="MetaField"/> type.
		/// </summary>
		/// <param name="item">The item that is beign checked.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="item"/> is null.</exception>
		public static bool CheckIsCreatable(MetaField item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			return CheckIsCreatable(item.Attributes);
		}

		/// <summary>
		/// Checks the is creatable.
		/// </summary>
		/// <param name="attr">The meta attributes.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="attr"/> is null.</exception>
		public static bool CheckIsCreatable(AttributeCollection attr)
		{
			if (attr == null)
				throw new ArgumentNullException("attr");

			// A missing flag defaults to true, so items are creatable unless explicitly marked
			// otherwise.
			return attr.GetValue<bool>(Creatable, true);
		}

		/// <summary>
		/// Checks the is deletable.
		/// </summary>
		/// <param name="item">The item that is beign checked.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="item"/> is null.</exception>
		public static bool CheckIsDeletable(MetaClass item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			return CheckIsDeletable(item.Attributes);
		}

		/// <summary>
		/// Checks the is deletable for <see cref="MetaField"/> type.
		/// </summary>
		/// <param name="item">The item that is beign checked.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="item"/> is null.</exception>
		public static bool CheckIsDeletable(MetaField item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			return CheckIsDeletable(item.Attributes);
		}

		/// <summary>
		/// Checks the is deletable.
		/// </summary>
		/// <param name="attr">The meta attributes.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="attr"/> is null.</exception>
		public static bool CheckIsDeletable(AttributeCollection attr)
		{
			if (attr == null)
				throw new ArgumentNullException("attr");

			// A missing Deletable flag defaults to true.
			return attr.GetValue<bool>(Deletable, true);
		}

		/// <summary>
		/// Checks the is updatable for <see cref="MetaClass"/> type.
		/// </summary>
		/// <param name="item">The item that is beign checked.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="item"/> is null.</exception>
		public static bool CheckIsUpdatable(MetaClass item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			return CheckIsUpdatable(item.Attributes);
		}

		/// <summary>
		/// Checks the is updatable for <see cref="MetaField"/> type.
		/// </summary>
		/// <param name="item">The item that is beign checked.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="item"/> is null.</exception>
		public static bool CheckIsUpdatable(MetaField item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			return CheckIsUpdatable(item.Attributes);
		}

		/// <summary>
		/// Checks the is updatable.
		/// </summary>
		/// <param name="attr">The meta attributes.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="attr"/> is null.</exception>
		public static bool CheckIsUpdatable(AttributeCollection attr)
		{
			if (attr == null)
				throw new ArgumentNullException("attr");

			// A missing Updatable flag defaults to true.
			return attr.GetValue<bool>(Updatable, true);
		}

		/// <summary>
		/// Checks the is retrievable for <see cref="MetaClass"/> type.
		/// </summary>
		/// <param name="item">The item that is beign checked.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="item"/> is null.</exception>
		public static bool CheckIsRetrievable(MetaClass item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			return CheckIsRetrievable(item.Attributes);
		}

		/// <summary>
		/// Checks the is retrievable for <see cref="MetaField"/> type.
		/// </summary>
		/// <param name="item">The item that is beign checked.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="item"/> is null.</exception>
		public static bool CheckIsRetrievable(MetaField item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			return CheckIsRetrievable(item.Attributes);
		}

		/// <summary>
		/// Checks the is retrievable.
		/// </summary>
		/// <param name="attr">The meta attributes.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">In case <paramref name="attr"/> is null.</exception>
		public static bool CheckIsRetrievable(AttributeCollection attr)
		{
			if (attr == null)
				throw new ArgumentNullException("attr");

			// A missing Retrievable flag defaults to true, so items are readable unless the flag
			// is stored as false.
			return attr.GetValue<bool>(Retrievable, true);
		}
	}
}
