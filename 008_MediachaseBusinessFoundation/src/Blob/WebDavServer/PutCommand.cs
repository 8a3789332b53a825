using System.Web;


namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	/// <summary>
	/// Implementaion of PUT WebDav command
	/// </summary>
	public class PutCommand : Command
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PutCommand"/> class.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="response">The response.</param>
		public PutCommand(HttpRequest request,HttpResponse response):base(request,response)
        {
        }
		/// <summary>
		/// Runs the specified resource.
		/// </summary>
		/// <param name="resource">The resource.</param>
		public override void Run(Resource resource)
		{
			// The whole request body replaces the addressed document's content; an empty body is
			// passed on as an empty stream.
			resource.SaveFromStream(Request.InputStream);
            // Status 200 is always set once saving returns, whether the document was created or
            // overwritten.
            SetStatus(200, "OK");
        }
	}
}
