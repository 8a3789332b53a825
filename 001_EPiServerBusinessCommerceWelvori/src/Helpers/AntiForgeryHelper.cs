/*
 * Issues and checks a per-session token for form submissions. GenerateTokenKey makes 32 random
 * bytes, stores their Base64 text in the session under one key, and returns it. IsValid compares a
 * submitted token with the one in the session. Each call to GenerateTokenKey replaces the stored
 * token, so only the latest token issued in a session matches.
 */
using System;
using System.Security.Cryptography;
using System.Web;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    public class AntiForgeryHelper
    {
        private const string TokenKey = "TokenKey";

        private static readonly RNGCryptoServiceProvider _crypto = new RNGCryptoServiceProvider();

        private const int _dataSize = 32;

        private static AntiForgeryHelper _antiForgeryHelper;

        private AntiForgeryHelper() { }

        /// <summary>
        /// Created on first access. The instance holds no data of its own; the token lives in the
        /// session.
        /// </summary>
        public static AntiForgeryHelper Instance
        {
            get
            {
                if (_antiForgeryHelper == null)
                {
                    _antiForgeryHelper = new AntiForgeryHelper();
                }

                return _antiForgeryHelper;
            }
        }

        public virtual string GenerateTokenKey()
        {
            string newToken = RandomString();
            // Needs a current HttpContext with session state enabled.
            HttpContext.Current.Session[TokenKey] = newToken;

            return newToken;
        }

        private string RandomString()
        {
            var randomBytes = new byte[_dataSize];
            _crypto.GetBytes(randomBytes);

            // 32 bytes encode to 44 Base64 characters.
            return Convert.ToBase64String(randomBytes);
        }

        public virtual bool IsValid(string tokenKey)
        {
            // A null or empty token is rejected first; otherwise it must equal the session's token
            // exactly.
            return !string.IsNullOrEmpty(tokenKey) && CurrentTokenKey == tokenKey;
        }

        public virtual string CurrentTokenKey
        {
            get
            {
                // Empty string when no token has been generated in this session.
                return HttpContext.Current.Session[TokenKey] != null ? HttpContext.Current.Session[TokenKey].ToString() : string.Empty;
            }
        }
    }
}
