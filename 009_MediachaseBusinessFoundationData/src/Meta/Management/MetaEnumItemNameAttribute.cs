using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Names the meta enum item that a member of a .NET enum stands for, e.g. "American Express".
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class MetaEnumItemNameAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaEnumItemNameAttribute"/> class.
		/// </summary>
		/// <param name="enumItemName">The name of the meta enum item.</param>
		public MetaEnumItemNameAttribute(string enumItemName)
		{
			this.EnumItemName = enumItemName;
		}

		/// <summary>
		/// Gets the name of the meta enum item.
		/// </summary>
		public string EnumItemName { get; private set; }
	}
}
