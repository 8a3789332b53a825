using System.Web;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	/// <summary>
	/// A command represents a WebDAV method
	/// </summary>
	/// <remarks>Each command shares a common interface and carries
	/// out its actions as they relate to particular methods
	/// </remarks>
	public abstract class Command
	{
		private HttpRequest	 _request;
		private HttpResponse _response; 
		public abstract void Run(Resource resource);
		
		protected HttpRequest Request
		{
			get {return _request;}
			set {_request = value;}
		}

		protected HttpResponse Response
		{
			get {return _response;}
			set {_response = value;}
		}
		
		public Command(HttpRequest request, HttpResponse response)
		{
			_request	= request;
			_response = response; 
		}

		/// <summary>
		/// Returns the text between the first ':' and the first '&gt;'. For "&lt;D:owner&gt;" it
		/// returns "owner". The call throws if '&gt;' is missing or comes before ':'.
		/// </summary>
		protected string GetValue(string s)
		{
			int start = s.IndexOf(':');
			int stop = s.IndexOf('>');
			return s.Substring(start + 1 , stop - start - 1 );
		}

		/// <summary>
		/// Sets the status code and reason phrase together, so the two stay consistent.
		/// </summary>
		protected void SetStatus(int code, string description)
		{
			_response.StatusCode			 = code;
			_response.StatusDescription = description;
		}

		protected void AddHeader(string name, string value)
		{
			_response.AddHeader(name, value);
		}
	}
}
