using System;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Represents interface of <see cref="MetaObject"/> extension.
	/// </summary>
	public interface IMetaObjectExtension : IDisposable, IChangeTracking
	{
		/// <summary>
		/// Initializes the specified meta object.
		/// </summary>
		/// <param name="extensionInfo">The meta object.</param>
		/// <param name="owner">The owner.</param>
		void Init(MetaObjectExtensionInfo extensionInfo, MetaObject owner);
		/// <summary>
		/// Pres the save.
		/// </summary>
		void PreSave();
		/// <summary>
		/// Saves this instance.
		/// </summary>
		void Save();
		/// <summary>
		/// Deletes this instance.
		/// </summary>
		void Delete();
		/// <summary>
		/// Clones the specified destination object.
		/// </summary>
		/// <param name="destObject">The destination object.</param>
		void Clone(MetaObject destObject);
	}
}
