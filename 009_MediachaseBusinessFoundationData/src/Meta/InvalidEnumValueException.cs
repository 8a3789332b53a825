using System;
using System.Linq;
using System.Runtime.Serialization;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Incorrect enumerator value
	/// </summary>
	[Serializable]
	public class InvalidEnumValueException : Exception
	{
		/// <summary>
		/// Neither field is written to or restored from serialization info, so after
		/// deserialization both read as their defaults.
		/// </summary>
		private MetaFieldType _fieldType;

		/// <summary>
		/// Meta field type
		/// </summary>
		/// <value>The type of the field.</value>
		public MetaFieldType FieldType
		{
			get
			{
				return _fieldType;
			}
		}

		/// <summary>
		/// Holds the rejected enumeration text exactly as supplied; the message built in the typed
		/// constructor embeds the same string.
		/// </summary>
		private string _value;

		/// <summary>
		/// Enumeration value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get
			{
				return _value;
			}
		}

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class.
		/// </summary>
		public InvalidEnumValueException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class.
		/// </summary>
		/// <param name="type">Type of the field</param>
		/// <param name="enumValue">Enumeration value</param>
		public InvalidEnumValueException(MetaFieldType type, string enumValue)
			: base(string.Concat("Unknown enum value ", enumValue))
		{
			// Both fields stay at their defaults (null value, default field type) when any other
			// constructor is used, so readers must not assume they are set.
			_fieldType = type;
			_value = enumValue;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class.
		/// </summary>
		/// <param name="message">Message text</param>
		public InvalidEnumValueException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class.
		/// </summary>
		/// <param name="message">Message text.</param>
		/// <param name="inner">Internal exception.</param>
		public InvalidEnumValueException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidEnumValueException"/> class.
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context</param>
		protected InvalidEnumValueException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
