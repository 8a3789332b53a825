/*
 * Base for services that run an action only after an anti-forgery token check and return the token
 * key to use next. The two shorter overloads feed the full one: the first always asks for a new
 * key, and the second reads the key from the request cookie. If the key is invalid, the action is
 * skipped, an error is logged and the current key is returned. If the key is valid, the action
 * runs and, when asked, a new key is generated before the current one is returned.
 */
using System;
using System.Globalization;
using System.Web;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using log4net;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    public abstract class ServiceBase
    {
        private readonly ILog _logger;
        private readonly AntiForgeryHelper _antiForgeryHelper;

        /// <summary>
        /// Uses the shared AntiForgeryHelper.Instance; the other constructor accepts any helper.
        /// </summary>
        protected ServiceBase() : this(AntiForgeryHelper.Instance) { }

        protected ServiceBase(AntiForgeryHelper antiForgeryHelper)
        {
            // The logger is named after the runtime type, so each derived service logs under its
            // own name.
            _logger = LogManager.GetLogger(GetType());
            _antiForgeryHelper = antiForgeryHelper;
        }

        protected virtual string ExecuteWithAntiForgery(Action serviceMethod)
        {
            // Always asks for a fresh token key once the action has run.
            return ExecuteWithAntiForgery(serviceMethod, true);
        }

        /// <summary>
        /// Without a current request or the "AntiForgery" cookie that the pages write, this returns an
        /// empty string and serviceMethod is not run.
        /// </summary>
        protected virtual string ExecuteWithAntiForgery(Action serviceMethod, bool generateNewTokenKey)
        {
            if (HttpContext.Current == null)
            {
                return String.Empty;
            }

            HttpCookie tokenCookie = HttpContext.Current.Request.Cookies["AntiForgery"];

            if (tokenCookie == null)
            {
                return String.Empty;
            }

            return ExecuteWithAntiForgery(serviceMethod, generateNewTokenKey, tokenCookie.Value);
        }

        protected virtual string ExecuteWithAntiForgery(Action serviceMethod, bool generateNewTokenKey, string tokenKey)
        {
            // A null action returns an empty string without checking the token.
            if (serviceMethod == null)
            {
                return string.Empty;
            }

            if (!_antiForgeryHelper.IsValid(tokenKey))
            {
                _logger.Error(
                    string.Format(CultureInfo.InvariantCulture, "Cannot execute with anti-forgery: TokenKey {0} is invalid",
                                  tokenKey));
                return _antiForgeryHelper.CurrentTokenKey;
            }

            // A new key is made only after the action returns. If the action throws, the exception
            // propagates and the old key stays current.
            serviceMethod();

            if (generateNewTokenKey)
            {
                _antiForgeryHelper.GenerateTokenKey();
            }

            return _antiForgeryHelper.CurrentTokenKey;
        }
    }
}
