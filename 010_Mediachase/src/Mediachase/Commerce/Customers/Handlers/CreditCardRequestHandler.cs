/*
 * Encrypts a credit card's number and security code before it is created or updated, and decrypts
 * them after a single load or a list, as hooks around the business request pipeline. Each hook
 * first runs the base handler. It then acts only when the request or response has the expected
 * type and the target is a CreditCardEntity. EncryptValue and DecryptValue are inverses: UTF-8
 * bytes go through EncryptionManager.Service and are stored as Base64 text. When
 * AppContext.Current.AzureCompatible is true, both return values unchanged.
 */
using System;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Core;
using AppContext = Mediachase.Commerce.Core.AppContext;
using Mediachase.Commerce.Shared;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Customers.Handlers
{
    /// <summary>
    /// Pre/post events handler for entity classes.
    /// </summary>
    internal class CreditCardRequestHandler : CustomerRequestHandlerBase
	{
        /// <summary>
        /// Resolved through the service locator when first accessed.
        /// </summary>
        private Injected<EncryptionManager> EncryptionManager;
		#region Events Handling

		/// <summary>
		/// Pres the create.
		/// </summary>
		/// <param name="context">The context.</param>
		protected override void PreCreate(BusinessContext context)
		{
			base.PreCreate(context);

			CreateRequest r = context.Request as CreateRequest;
			if (r != null)
			{
				CreditCardEntity cr = r.Target as CreditCardEntity;
				if (cr != null)
				{
					// The entity is changed in place, so the values that get saved are the
					// encrypted ones.
					cr.CreditCardNumber = EncryptValue(cr.CreditCardNumber);
					cr.SecurityCode = EncryptValue(cr.SecurityCode);
				}
			}
		}

		/// <summary>
		/// Pres the update.
		/// </summary>
		/// <param name="context">The context.</param>
		protected override void PreUpdate(BusinessContext context)
		{
			base.PreUpdate(context);

			UpdateRequest r = context.Request as UpdateRequest;
			if (r != null)
			{
				CreditCardEntity cr = r.Target as CreditCardEntity;
				if (cr != null)
				{
					cr.CreditCardNumber = this.EncryptValue(cr.CreditCardNumber);
					cr.SecurityCode = this.EncryptValue(cr.SecurityCode);
				}
			}
		}

		/// <summary>
		/// Posts the load.
		/// </summary>
		/// <param name="context">The context.</param>
		protected override void PostLoad(BusinessContext context)
		{
			base.PostLoad(context);

			LoadResponse r = context.Response as LoadResponse;
			if (r != null)
			{
				CreditCardEntity co = r.EntityObject as CreditCardEntity;
				if (co != null)
				{
					co.CreditCardNumber = this.DecryptValue(co.CreditCardNumber);
					co.SecurityCode = this.DecryptValue(co.SecurityCode);
				}
			}
		}

		protected override void PostList(BusinessContext context)
		{
			base.PostList(context);

			ListResponse r = context.Response as ListResponse;
			if (r != null)
			{
				// Each listed credit card is decrypted in place; other entity types in the list
				// are left as they are.
				foreach (var entityObject in r.EntityObjects)
				{

					CreditCardEntity co = entityObject as CreditCardEntity;
					if (co != null)
					{
						co.CreditCardNumber = this.DecryptValue(co.CreditCardNumber);
						co.SecurityCode = this.DecryptValue(co.SecurityCode);
					}
				}
			}
		}

		protected virtual string EncryptValue(string val)
		{
			if (AppContext.Current.AzureCompatible)
			{
				return val;
			}

			// Null and empty values are returned as given, without encryption.
			string res = val;
			if (!string.IsNullOrEmpty(val))
			{
				byte[] clear = System.Text.Encoding.UTF8.GetBytes(val);
				byte[] encryptedData = EncryptionManager.Service.EncryptDecrytString(clear, true);

				// Compares references: this throws only when the service hands back the very array
				// it was given.
				if (encryptedData == clear)
				{
					throw new OperationCanceledException("crypted functions not work");
				}

				res = Convert.ToBase64String(encryptedData);
			}

			return res;
		}

		protected virtual string DecryptValue(string val)
		{
			if (AppContext.Current.AzureCompatible)
			{
				return val;
			}

			string res = val;
			if (!String.IsNullOrEmpty(val))
			{
				byte[] encrypted;
				try
				{
					// A value that is not valid Base64 cannot be decrypted and cancels the
					// operation, with the FormatException kept as the inner exception.
					encrypted = Convert.FromBase64String(val);
				}
				catch (FormatException ex)
				{
					throw new OperationCanceledException("Encrypted credit card data appears to be corrupted, or the encryption key for database might be changed", ex);
				}

				byte[] decryptedData = EncryptionManager.Service.EncryptDecrytString(encrypted, false);

				// A null result, or the same input array handed back, is treated as a failed
				// decryption.
				if (decryptedData == null || decryptedData == encrypted)
				{
					throw new OperationCanceledException("Decryption failed. The encrypted credit card data might be corrupted or the encryption key for database might be changed");
				}

				res = System.Text.Encoding.UTF8.GetString(decryptedData);
			}

			return res;
		}

		#endregion
	}
}
