using System;
using System.Text;
using System.Runtime.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta
{
    /// <summary>
	/// This exception is thrown when validate failed in MetaObject.
	/// </summary>
    ///	<threadsafety static="true" instance="false" />
    [Serializable]
	public class MetaObjectValidationException : MetaObjectException
	{
		#region Fields
		private IValidator[] _invalidValidators;
		#endregion

		#region MetaObjectValidationException(s)
		/// <summary>
		/// Create MetaObjectValidationException with invalid validators.
		/// </summary>
		/// <param name="invalidValidators">invalid validators.</param>
		public MetaObjectValidationException (IValidator[] invalidValidators)
		{
			// Built without a message; the Message property then lists these validators.
			_invalidValidators = invalidValidators;
		}

		/// <summary>
		/// Create MetaObjectValidationException with specified Message.
		/// </summary>
		/// <param name="message">specified Message.</param>
		public MetaObjectValidationException (string message) : base (message)
		{
		}

		/// <summary>
		/// Create MetaObjectValidationException with specified Message and inner Exception .
		/// </summary>
		/// <param name="message">specified Message.</param>
		/// <param name="inner">specified inner Exception .</param>
		public MetaObjectValidationException (string message, Exception inner)
			: base (message, inner)
		{
		}

		/// <summary>
		/// Create MetaObjectValidationException with specified Information and Context.
		/// </summary>
		/// <param name="info">specified Information.</param>
		/// <param name="context">specified Context.</param>
		protected MetaObjectValidationException (SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the validator for validate failed.
		/// </summary>
        /// <value>The invalid validator.</value>
        ///	<returns>The validator that cause this Exception.</returns>
        public IValidator[] InvalidValidator
		{
			get { return _invalidValidators; }
		}
		#endregion

		#region Public Override Properties
		/// <summary>
		/// Get the Message.
		/// </summary>
		/// <value></value>
		public override string Message
		{
			get
			{
				// With no validators the exception reports its plain message, as the message
				// constructors do.
				if (_invalidValidators == null || _invalidValidators.Length == 0)
					return base.Message;

				StringBuilder message = new StringBuilder ();
				message.AppendLine ("Invalid validators:");
				for (int i = 0; i < this.InvalidValidator.Length; i++)
				{
					IValidator obj = InvalidValidator[i];
					// Each line gives the validator's index and its error message, or its type
					// name when the message is empty, e.g. "[0] …".
					message.AppendFormat ("[{0}] {1}\r\n", i, string.IsNullOrEmpty (obj.ErrorMessage) ? obj.GetType ().ToString () : obj.ErrorMessage);
				}

				return message.ToString ();
			}
		}
		#endregion
	}
}
