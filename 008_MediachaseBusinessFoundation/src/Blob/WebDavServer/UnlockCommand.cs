using System.Web;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	/// <summary>
	/// Implementation of UnLock command
	/// </summary>
	public class UnLockCommand : Command
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UnLockCommand"/> class.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="response">The response.</param>
		public UnLockCommand(HttpRequest request,HttpResponse response):base(request,response){}
		#region Overrided methods
		/// <summary>
		/// Runs the specified resource.
		/// </summary>
		/// <param name="resource">The resource.</param>
		public override void Run(Resource resource)
		{
			// Starts empty so the token variable is definitely assigned before the try block.
			string strLockToken ="";
			try
			{
				strLockToken = GetValue(Request.Headers["Lock-Token"]);
			}
			catch
			{
				// Any failure reading the Lock-Token header, of whatever type, becomes 403
				// Forbidden, and the unlock is skipped.
				throw new WebDavServerException(403,"Forbidden");
			}

			// Calls the Unlock reached through the Resource name itself rather than the resource
			// parameter.
			Resource.Unlock(strLockToken);
			SetStatus(200,"OK");
		}
		#endregion
	}
}
