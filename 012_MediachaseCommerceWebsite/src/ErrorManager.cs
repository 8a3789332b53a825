using System;
using System.Web;

namespace Mediachase.Commerce.Website
{
	/// <summary>
	/// A delegate used to implement the Error 
	/// event.
	/// </summary>
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

	/// <summary>
	/// Carries the message of an error event.
	/// </summary>
	public class ErrorEventArgs : System.EventArgs
{

	private string _Message;

	public string Message
	{

		get  { return this._Message;}
	}

	public ErrorEventArgs(string msg)
	{
		this._Message = msg;
	}

}

	/// <summary>
	/// Raises error events for the current request.
	/// </summary>
	public class ErrorManager
	{


		public event ErrorEventHandler Error;


		/// <summary>
		/// Raise the Error event.
		/// </summary>
		protected virtual void OnError(ErrorEventArgs e)
		{
			if (Error != null)
				Error(this, e);
		}

		public static ErrorManager Instance
		{
			get
			{

				// One ErrorManager is kept in HttpContext.Items per request, so handlers
				// subscribed in one request never see errors raised in another. Needs a current
				// HttpContext.
				if (HttpContext.Current.Items["ErrorManager"] == null)
				{
				    HttpContext.Current.Items["ErrorManager"]=new ErrorManager();
				}

				return (ErrorManager)HttpContext.Current.Items["ErrorManager"];
			}
		}

		public static void GenerateError(string msg)
		{
			ErrorManager em = Instance;
			ErrorEventArgs ee = new ErrorEventArgs(msg);

			// With no subscribers the message is dropped without notice.
			if (em.Error != null)
				em.Error(em, ee);
		}

		private ErrorManager()
		{
		}
	}
}
