using System;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// A request to the <see cref="BusinessManager"/>: a method (see <see cref="RequestMethod"/>)
	/// on a target entity, with parameters.
	/// </summary>
	[Serializable]
	public class Request
	{
		private string _method;
		private EntityObject _target;
		private RequestParameterCollection _parameters = new RequestParameterCollection();

		public Request()
		{
		}

		public Request(string method, EntityObject target)
		{
			_method = method;
			_target = target;
		}

		/// <summary>
		/// Gets or sets the method.
		/// </summary>
		public string Method
		{
			get { return _method; }
			set { _method = value; }
		}

		/// <summary>
		/// Gets or sets the target entity.
		/// </summary>
		public EntityObject Target
		{
			get { return _target; }
			set { _target = value; }
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public RequestParameterCollection Parameters
		{
			get { return _parameters; }
		}
	}

	/// <summary>
	/// The response of the <see cref="BusinessManager"/> to a request.
	/// </summary>
	[Serializable]
	public class Response
	{
	}
}
