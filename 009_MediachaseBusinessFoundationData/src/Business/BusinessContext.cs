using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections;

namespace Mediachase.BusinessFoundation.Data.Business
{
	public class BusinessContext
	{
		/// <summary>
		/// Within a web request the current context is kept in HttpContext.Items, so it follows the
		/// request across threads. Outside one, a thread-static field is used instead.
		/// </summary>
		static readonly Injected<IHttpContextAccessor> _httpContextAccessor;
		/// <summary>
		/// A private object is used as the Items key, so no other code can read or overwrite this
		/// entry.
		/// </summary>
		private static readonly object _businessContextKey = new Object();

		/// <summary>
		/// Used only when there is no HttpContext, for example in background work. Each thread then
		/// has its own context chain.
		/// </summary>
		[ThreadStatic]
		private static BusinessContext _current;

		public static BusinessContext Current
		{
            get
            {
				return _httpContextAccessor.Service.HttpContext != null ? 
					_httpContextAccessor.Service.HttpContext.Items[_businessContextKey] as BusinessContext : 
					_current;
            }
            internal set
            {
				if (_httpContextAccessor.Service.HttpContext != null)
				{
					_httpContextAccessor.Service.HttpContext.Items[_businessContextKey] = value;
				}
				else
                {
					_current = value;
                }
            }
		}

		private Request _request;
		private Response _response;

		private BusinessContext _parentContext;
		/// <summary>
		/// Per-context storage that handlers and plugins can use to pass data along within one
		/// Execute call. It is not shared with the parent context.
		/// </summary>
		private Hashtable _items = new Hashtable();

		/// <summary>
		/// Initializes a new instance of the <see cref="BusinessContext"/> class.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="response">The response.</param>
		public BusinessContext(Request request, Response response)
		{
			// The response may be null. BusinessManager creates the context with a null response,
			// and the handler is expected to call SetResponse.
			if (request == null)
				throw new ArgumentNullException("request");

			this.Request = request;
			this.Response = response;
		}

		/// <summary>
		/// Gets or sets the request.
		/// </summary>
		/// <value>The request.</value>
		public Request Request
		{
			get { return this._request; }
			protected set { this._request = value; }
		}

		/// <summary>
		/// Gets or sets the response.
		/// </summary>
		/// <value>The response.</value>
		public Response Response
		{
			get { return this._response; }
			protected set { this._response = value; }
		}

		/// <summary>
		/// Gets the plugin stage.
		/// </summary>
		/// <value>The plugin stage.</value>
		public EventPipeLineStage PluginStage { get; internal set; }

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		public Hashtable Items
		{
			get { return _items; }
		}

		/// <summary>
		/// Gets the parent context.
		/// </summary>
		/// <value>The parent context.</value>
		public BusinessContext ParentContext
		{
			get { return this._parentContext; }
			internal set { this._parentContext = value; }
		}

		/// <summary>
		/// Sets the response.
		/// </summary>
		/// <param name="response">The response.</param>
		public void SetResponse(Response response)
		{
			this.Response = response;
		}

		/// <summary>
		/// Gets the method
		/// </summary>
		/// <returns></returns>
		public string GetMethod()
		{
			if (this.Request == null)
				return null;

			return this.Request.Method;
		}

		/// <summary>
		/// Gets the target meta class name
		/// </summary>
		/// <returns></returns>
		public string GetTargetMetaClassName()
		{
			if (this.Request == null || this.Request.Target == null)
				return null;

			return this.Request.Target.MetaClassName;
		}

		/// <summary>
		/// Gets the target primary key id.
		/// </summary>
		/// <returns></returns>
		public PrimaryKeyId? GetTargetPrimaryKeyId()
		{
			if (this.Request == null || this.Request.Target == null)
				return null;

			return this.Request.Target.PrimaryKeyId;
		}
	}
}
