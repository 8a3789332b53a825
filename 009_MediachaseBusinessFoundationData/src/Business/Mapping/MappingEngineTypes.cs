using System;

namespace Mediachase.BusinessFoundation.Data.Business.Mapping
{
	/// <summary>
	/// Maps rows of imported data to entities and reports each failure through <see cref="Error"/>.
	/// Only the parts the code in this tree names are here; nothing in it runs an import.
	/// </summary>
	public class MappingEngine
	{
		/// <summary>
		/// Raised for each mapping error.
		/// </summary>
		public event MappingErrorEventHandler Error;
	}

	/// <summary>
	/// The data of the <see cref="MappingEngine.Error"/> event.
	/// </summary>
	public class MappingEngineErrorEventArgs : EventArgs
	{
		public MappingEngineErrorEventArgs(MappingError error)
		{
			this.Error = error;
		}

		/// <summary>
		/// Gets the error.
		/// </summary>
		public MappingError Error { get; private set; }
	}

	/// <summary>
	/// An object created from an imported row: its meta class and key.
	/// </summary>
	public class MappedObject
	{
		public MappedObject(string metaClassName, PrimaryKeyId primaryKeyId)
		{
			this.MetaClassName = metaClassName;
			this.PrimaryKeyId = primaryKeyId;
		}

		public string MetaClassName { get; private set; }

		public PrimaryKeyId PrimaryKeyId { get; private set; }
	}
}
