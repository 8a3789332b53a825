using System;
using System.Web.Security;
using System.ServiceModel;
using System.ServiceModel.Web;
using Mediachase.Commerce.Core;

namespace Mediachase.Commerce.Security
{
	/// <summary>
	/// Defines the operation for issuing single sign-on tickets.
	/// </summary>
	[ServiceContract(Name = "SingleSignOn", Namespace = "http://services.mediachase.com/calretec/52")]
	[Obsolete("This interface is no longer used, for SSO support, see information about ASP.NET Identity. Will remain at least until January 2019")]
    public interface ISingleSignOn
	{
		/// <summary>
		/// Gets the ticket.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="app">The app.</param>
		[OperationContract]
		[WebGet]
		string GetTicket(string user, string app);
	}
}
