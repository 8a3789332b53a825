using System;
using System.Configuration;

namespace Mediachase.Commerce.Security.Configuration
{
	/// <summary>
	/// Configures the <see cref="Mediachase.Commerce.Security.SingleSignOnService"/>
	/// </summary>
	[Obsolete("This class is no longer used, for SSO support, see information about ASP.NET Identity. Will remain at least until January 2019")]
	public class SingleSignOnConfiguration : ConfigurationElement
	{
		/// <summary>
		/// Enables single-signon in the platform. 
		/// If this is set to true users are registered as data objects in the commerce framework.
		/// </summary>
		[ConfigurationProperty("enableSsoAuthentication", IsRequired = false, DefaultValue = false)]
		public bool EnableSsoAuthentication
		{
			get
			{
				// The cast relies on the DefaultValue being a bool, so a missing attribute yields
				// false.
				return (bool)this["enableSsoAuthentication"];
			}
		}

		/// <summary>
		/// Configures wether or not the platform should create tickets for authentication with a third party application.
		/// </summary>
		[ConfigurationProperty("enableTicketService", IsRequired = false, DefaultValue = false)]
		public bool EnableTicketService
		{
			get
			{
				return (bool)this["enableTicketService"];
			}
		}

		/// <summary>
		/// The lifetime of a ticket before it is expired.
		/// </summary>
		[ConfigurationProperty("ticketTimeout", IsRequired = false, DefaultValue = "0:1:0")]
		public TimeSpan TicketTimeout
		{
			get
			{
				// The string default is converted to a TimeSpan by the configuration system, so
				// "0:1:0" reads as one minute.
				return (TimeSpan)this["ticketTimeout"];
			}
		}

		/// <summary>
		/// Configures the amount of retries the platform should do before the ticket is registered as not created.
		/// </summary>
		[ConfigurationProperty("ticketCreateRetries", IsRequired = false, DefaultValue = 3)]
		public int TicketCreationRetries
		{
			get
			{
				// When the attribute is absent this returns the declared default of 3.
				return (int)this["ticketCreateRetries"];
			}
		}

		/// <summary>
		/// Configures wether or not the platform should require encrypted connections.
		/// </summary>
		[ConfigurationProperty("requireSecureConnection", IsRequired = false, DefaultValue = true)]
		public bool RequireSecureConnection
		{
			get
			{
				// This defaults to true, so encrypted connections are required unless the setting
				// is turned off.
				return (bool)this["requireSecureConnection"];
			}
		}

		/// <summary>
		/// Gets the shared ticket secret.
		/// </summary>
		/// <value>The shared ticket secret.</value>
		[ConfigurationProperty("sharedSecret", IsRequired = false, DefaultValue = "")]
		public string SharedSecret
		{
			// When the attribute is absent this returns an empty string, not null.
			get { return (string)this["sharedSecret"]; }
		}
	}
}
