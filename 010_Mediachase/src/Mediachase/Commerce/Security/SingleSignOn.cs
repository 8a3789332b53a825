using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Mediachase.Data.Provider;
using Mediachase.Commerce.Security.Configuration;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Configuration;

namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// A client class used to communicate with the <see cref="SingleSignOnService"/>.
    /// </summary>
    [Obsolete("This class is no longer used, for SSO support, see information about ASP.NET Identity. Will remain at least until January 2019")]
    public class SingleSignOnClient : ClientBase<ISingleSignOn>, ISingleSignOn 
    {
		#region ISingleSignOn Members

		public string GetTicket(string user, string app)
		{
			return base.Channel.GetTicket(user, app);
		}

		#endregion

		public SingleSignOnClient()
		{
		}

		public SingleSignOnClient(string endpointConfigurationName) :
				base(endpointConfigurationName)
		{
		}

		public SingleSignOnClient(string endpointConfigurationName, string remoteAddress) :
				base(endpointConfigurationName, remoteAddress)
		{
		}

		public SingleSignOnClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
				base(endpointConfigurationName, remoteAddress)
		{
		}

		public SingleSignOnClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
				base(binding, remoteAddress)
		{
		}
    }

	/// <summary>
	/// Creates and validates Single Sign On tickets.
	/// </summary>
	[Obsolete("This class is no longer used, for SSO support, see information about ASP.NET Identity. Will remain at least until January 2019")]
	public class SingleSignOnService : ISingleSignOn
	{
        #region Private Members

		private static readonly object _singletonLock = new object();
		private static SingleSignOnService _current;
		private readonly RNGCryptoServiceProvider cryptoRng;
		private readonly SHA256CryptoServiceProvider cryptoSha256;
        #endregion

		#region Public Members

		/// <summary>
		/// The name of the SsoRequest object to access in the context bag.
		/// </summary>
        public const string SsoRequestName = "SSO";
        /// <summary>
        /// Name of the owin context object holding the user name
        /// </summary>
        public const string SsoUserName = "SSOUser";

		/// <summary>
		/// The current Sso service.
		/// </summary>
		public static SingleSignOnService Current
		{
			get
			{
				if ( _current == null )
				{
					lock ( _singletonLock )
					{
						if ( _current == null )
						{
							_current = new SingleSignOnService();
						}
					}
				}
				return _current;
			}
		}

		public SingleSignOnService()
		{
			cryptoRng = new RNGCryptoServiceProvider();
			cryptoSha256 = new SHA256CryptoServiceProvider();
		}

		/// <summary>
		/// Creates a ticket for the web service.
		/// </summary>
		/// <param name="userName">The user to serialize the ticket for.</param>
		/// <returns>An SSO ticket for the current application.</returns>
		public string GetTicket(string userName, string applicationName)
		{
			if ( !SecurityConfigurationSection.Instance.SingleSignOn.EnableTicketService )
			{
				return null;
			}

			DateTime expirationUtc = DateTime.UtcNow + SecurityConfigurationSection.Instance.SingleSignOn.TicketTimeout;
			string rawTicket, hashedTicket;
			int i = 0;
			do
			{
				try
				{
					rawTicket = GenerateUnencryptedTicket();
					hashedTicket = EncryptTicket(
							rawTicket,
							SecurityConfigurationSection.Instance.SingleSignOn.SharedSecret);

					CreateSsoTicket(hashedTicket, userName, applicationName, expirationUtc);
				}
				catch
				{
					hashedTicket = null;
					rawTicket = null;
				}
				// If we successfully created one, continue on
				if ( hashedTicket != null )
				{
					break;
				}
			} while ( ++i < SecurityConfigurationSection.Instance.SingleSignOn.TicketCreationRetries );

			return rawTicket;
		}

		/// <summary>
		/// Validates whether a ticket is for the current server.
		/// </summary>
		/// <param name="encryptedTicket">The ticket to compare validate.</param>
		/// <param name="userName">The user that the ticket is serialized for.</param>
		/// <param name="applicationName">An out parameter that contains the application name the ticket is valid for.</param>
		/// <param name="isSecureConnection">if set to <c>true</c> [is secure connection].</param>
		/// <returns>
		/// <c>true</c> if the ticket matches;otherwise <c>false</c>.
		/// </returns>
		public bool ValidateTicket(string encryptedTicket, string userName, out string applicationName, bool isSecureConnection)
		{
			bool valid = CheckSsoTicket(encryptedTicket, userName, out applicationName);
			if ( !valid )
			{
				applicationName = null;
			}
			return valid;
		}

		/// <summary>
		/// Validates whether a ticket is for the current server.
		/// </summary>
		/// <param name="encryptedTicket">The ticket to compare validate.</param>
		/// <param name="userName">The user that the ticket is serialized for.</param>
		/// <param name="applicationName">An out parameter that contains the application name the ticket is valid for.</param>
		/// <returns>
		/// <c>true</c> if the ticket matches;otherwise <c>false</c>.
		/// </returns>
		public bool ValidateTicket(string encryptedTicket, string userName, out string applicationName)
		{
			return ValidateTicket(encryptedTicket, userName, out applicationName, false);
		}

		/// <summary>
		/// Encrypts an SSO ticket.
		/// </summary>
		/// <param name="ticket">The ticket.</param>
		/// <param name="sharedSecret">The shared secret.</param>
		/// <returns>The encrypted form of the ticket.</returns>
		public string EncryptTicket(string ticket, string sharedSecret)
		{
			// Concat the ticket with the shared secret.
			byte[] rawTicket = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}:{1}", ticket, sharedSecret));

			// Hash the combined value.
			byte[] hashedTicket;
			lock ( cryptoSha256 )
			{
				hashedTicket = cryptoSha256.ComputeHash(rawTicket);
			}

			// Return a base32 encoded string.
			return Base32Encode(hashedTicket, cryptoSha256.HashSize);
		}

		#endregion

		#region Private Members

		private static readonly char[] base32CharacterLookup = new char[32];
		static SingleSignOnService()
        {
            for (int i = 0; i < 26; ++i)
            {
                base32CharacterLookup[i] = (char)('A' + i);
            }
            for(int i = 26; i < 32; ++i)
            {
                base32CharacterLookup[i] = (char)('0' + ( i - 26 ));
            }
        }

		private string GenerateUnencryptedTicket()
		{
			byte[] randomData = new byte[10]; // 80 bits.
			cryptoRng.GetBytes(randomData);
			return Base32Encode(randomData, 80);
		}

		/// <summary>
		/// Encodes a Byte Array into a Base32 String.  Useful for GUIDs.
		/// </summary>
		/// <param name="source">The source.</param>
        /// <param name="bitCount">The number of bits from <paramref name="source"/> that should be encoded.</param>
		/// <returns>A Base32 string representation of the source.</returns>
		/// <exception cref="ArgumentException">The byte-array contains fewer than the requested number of bits.</exception>
		private static string Base32Encode(byte[] source, int bitCount)
        {
			// Need at least the requested number of bits
            if ( source.Length * 8 < bitCount )
            {
                throw new ArgumentException("The source byte array contains fewer than the requested number of bits.");
            }

			// Ceiling function with conversion from bits to characters (we know that we have a factor of 8 bits).
            // Conversion from bits to chars - i.e. 8 bits at a time, 5 chars per 40 bits, with spill over.
            char[] target = new char[(bitCount + 4) / 5];

			// Current source index.
            int sourceIndex = 0;
			// Bits remaining in cached source.
            int rem = 40;
			// Current character index.
            int charIndex = 0;
			// Cache of source bits.
            ulong cache;

            while ( bitCount > 0 )
            {
				if ( bitCount < 40 )
                {
					// In case we have fewer than our block size, create a new byte buffer and copy all remaining values.
                    int remBytes = (bitCount + 7) / 8;
                    byte[] remArray = new byte[5];
                    for ( int i = 0; i < remBytes - 1; ++i )
                    {
                        remArray[i] = source[sourceIndex + i];
                    }
                    remArray[remBytes - 1] = (byte)(source[sourceIndex + remBytes - 1] & 255 << (8 - bitCount & 7));
                    for ( int i = remBytes; i < 5; ++i )
                    {
						remArray[i] = 0x00;
                    }
					source = remArray;
					sourceIndex = 0;
					rem = bitCount;
                }
                cache = (ulong)(source[sourceIndex]    ) << 32 |
						(ulong)(source[sourceIndex + 1]) << 24 |
						(ulong)(source[sourceIndex + 2]) << 16 |
						(ulong)(source[sourceIndex + 3]) <<  8 |
						source[sourceIndex + 4];

                bitCount -= 40;
                for ( int remCounter = 0; remCounter < rem; remCounter += 5 )
                {
                    target[charIndex++] = base32CharacterLookup[(cache & (0x1FUL << 35)) >> 35];
                    cache <<= 5;
                }
                sourceIndex += 5;
            }

            return new String(target);
        }

		#endregion

		#region Data Access

		private void CreateSsoTicket(string encryptedTicket, string userName, string applicationName, DateTime expirationUtc)
		{
			DataCommand command = new DataCommand();
			command.ConnectionString = GetConnectionString();
			command.CommandText = "mc_Security_SsoTicketCreate";
			command.Parameters.Add(new DataParameter("SsoTicket", encryptedTicket));
			command.Parameters.Add(new DataParameter("UserName", userName));
			command.Parameters.Add(new DataParameter("ApplicationName", applicationName));
			command.Parameters.Add(new DataParameter("ExpirationUtc", expirationUtc));

			DataService.ExecuteNonExec(command);
		}

		private bool CheckSsoTicket(string encryptedTicket, string userName, out string applicationName)
		{
			DataCommand command = new DataCommand();
			command.ConnectionString = GetConnectionString();
			command.CommandText = "mc_Security_SsoTicketCheck";
			command.Parameters.Add(new DataParameter("UserName", userName));
			command.Parameters.Add(new DataParameter("SsoTicket", encryptedTicket));
			command.Parameters.Add(new DataParameter("UtcNow", DateTime.UtcNow));

			System.Data.DataTable dt = DataService.LoadTable(command);
			bool isValid = false;
			applicationName = null;
			if ( dt.Rows.Count > 0 )
			{
				isValid = Convert.ToBoolean(dt.Rows[0]["Valid"]);
				applicationName = (dt.Rows[0]["ApplicationName"] == DBNull.Value) ? null : dt.Rows[0]["ApplicationName"] as string;
			}

			return isValid;
		}

		private string GetConnectionString()
		{
			string connectionName = SecurityConfigurationSection.Instance.Connection.ConnectionStringName;
			return ConfigurationManager.ConnectionStrings[connectionName].ConnectionString;
		}

		#endregion
	}
}
