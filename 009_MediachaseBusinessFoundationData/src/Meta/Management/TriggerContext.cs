using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Holds the trigger, parameter and transaction in use while triggers run, along with free key
	/// and value pairs for condition and action methods.
	/// </summary>
	public class TriggerContext
	{
		#region private members
		/// <summary>
		/// The thread static field is used only when there is no HTTP context; inside a request the
		/// context is kept in HttpContext.Items so it follows the request.
		/// </summary>
		[ThreadStatic]
		private static TriggerContext _current = null;

        private static readonly Injected<IHttpContextAccessor> _httpContextAccessor;

        /// <summary>
        /// A private object key keeps this entry from clashing with any other Items key.
        /// </summary>
        private static readonly object _triggerContextKey = new object();

		private Trigger _trigger = null;
		private TriggerParameter _param = null;
		private Hashtable _innerDic = new Hashtable();
		private Guid _transactionId;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="TriggerContext"/> class.
		/// </summary>
		/// <param name="transactionUid">The transaction UID.</param>
		public TriggerContext(Guid transactionUid)
		{
			_transactionId = transactionUid;
		}

        /// <summary>
        /// Gets or sets the current trigger context.
        /// </summary>
        /// <value>The current.</value>
        public static TriggerContext Current
		{
			get
			{
                return _httpContextAccessor.Service.HttpContext != null 
                    ? _httpContextAccessor.Service.HttpContext.Items[_triggerContextKey] as TriggerContext 
                    : _current;
			}
            internal set
            {
                if (_httpContextAccessor.Service.HttpContext != null) 
                {
                    _httpContextAccessor.Service.HttpContext.Items[_triggerContextKey] = value;
                } 
                else 
                {
                    _current = value;
                }
            }
		}

		/// <summary>
		/// Gets or sets the current trigger.
		/// </summary>
		/// <value>The current trigger.</value>
		public Trigger Trigger
		{
			get { return _trigger; }
			set { _trigger = value; }
		}

		/// <summary>
		/// Gets or sets the param.
		/// </summary>
		/// <value>The param.</value>
		public TriggerParameter Parameter
		{
			get
			{
				return _param;
			}
			set
			{
				_param = value;
			}
		}

        /// <summary>
        /// Gets or sets the transaction id.
        /// </summary>
        /// <value>The transaction id.</value>
		public Guid TransactionId
		{
			get
			{
				return _transactionId;
			}
			set
			{
				_transactionId = value;
			}
		}

        /// <summary>
        /// Gets or sets key/value in this context.
        /// </summary>
		public object this[string key]
		{
			get
			{
				// A missing key yields null, not an exception.
				return _innerDic[key];
			}
			set
			{
				_innerDic[key] = value;
			}
		}

	}
}
