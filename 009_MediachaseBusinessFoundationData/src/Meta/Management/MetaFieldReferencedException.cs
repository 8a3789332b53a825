/*
 * Exception carrying the name of a meta class, with a message saying that class has a reference to
 * a meta field. Only the MetaClass constructor fills MetaClassName, formatting the message with
 * the invariant culture. Every other constructor leaves MetaClassName as an empty string.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[Serializable]
	public class MetaFieldReferencedException : MetaException
	{
    private String _mcName = string.Empty;

    public MetaFieldReferencedException(MetaClass mc)
			: base(string.Format(CultureInfo.InvariantCulture, "Meta class '{0}' has reference to meta field.", mc.Name))
		{
			this.MetaClassName = mc.Name;
    }
		public MetaFieldReferencedException()
			: base()
		{ }
		public MetaFieldReferencedException(string message)
			: base(message)
		{ }
		public MetaFieldReferencedException(string message, Exception inner)
			: base(message, inner)
		{ }
		protected MetaFieldReferencedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

    #region [properties]
    /// <summary>
    /// Can be set only from this class and its subclasses.
    /// </summary>
    public String MetaClassName
    {
      get { return _mcName; }
      protected set { _mcName = value; }
    }
    #endregion
  }
}
