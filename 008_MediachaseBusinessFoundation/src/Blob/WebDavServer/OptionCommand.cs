using System.Web;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	/// <summary>
	/// Implementation of OPTIONS command
	/// </summary>
	public class OptionCommand : Command
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OptionCommand"/> class.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="response">The response.</param>
		public OptionCommand(HttpRequest request,HttpResponse response):base(request,response)
        {
        }
		#region Overrided methods
		/// <summary>
		/// Runs the specified resource.
		/// </summary>
		/// <param name="resource">The resource.</param>
		public override void Run(Resource resource)
		{
			// The Allow list is narrower than the Public list sent below; DELETE, PUT, POST, MOVE,
			// MKCOL and PROPPATCH are advertised only in Public.
			string strAllow = "OPTIONS, TRACE, GET, HEAD, COPY, PROPFIND, SEARCH, LOCK, UNLOCK";
			// Compliance classes 1 and 2; class 2 tells clients that LOCK and UNLOCK are
			// supported.
			AddHeader("DAV","1, 2"); 
			AddHeader("Public","OPTIONS, TRACE, GET, HEAD, DELETE, PUT, POST, COPY, MOVE, MKCOL, PROPFIND, PROPPATCH, LOCK, UNLOCK, SEARCH");
			AddHeader("Allow",strAllow);
			// Tells clients not to send Range requests, so reads fetch whole bodies.
			AddHeader("Accept-Ranges", "none");
			SetStatus(200,"OK");
		}
		#endregion
	}
}
