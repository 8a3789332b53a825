using System;
using System.Text;
using EPiServer.Logging;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Extensions for logger.
    /// </summary>
    public static class LogExtensions
    {
        /// <summary>
        /// Log the beginning of a method with its parameters and values, to be used for debug logging.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="methodName">The name of the method for which we are adding the debug message.</param>
        /// <param name="parameters">The actual parameters and values passed to the method.</param>
        public static void DebugBeginMethod(this ILogger logger, string methodName, params object[] parameters)
        {
            // Log if debug level is enabled.
            if (!logger.IsDebugEnabled())
            {
                return;
            }

            // A failure while formatting a parameter's ToString must not break the caller, so it
            // is logged instead of rethrown.
            try
            {
                var message = BuildMessage(methodName, parameters);
                logger.Debug(message);
            }
            catch (Exception e)
            {
                var debugMsg = BuildExceptionMessage(methodName, e);
                logger.Debug(debugMsg);
            }
        }

        private static string BuildExceptionMessage(string methodName, Exception e)
        {
            return e.GetType().FullName + " occured when trying to write method begin debug log message for method: " +
                methodName + ". Exception message: " + e.Message;
        }

        private static string BuildMessage(string methodName, object[] parameters)
        {
            var sb = new StringBuilder("Calling '" + methodName + "' with parameter values: ");

            // A null params array would throw here and be reported through the catch above; null
            // items print as empty text.
            foreach (var param in parameters)
            {
                sb.Append($"{param}, ");
            }

            // Removes the trailing ", " after the last value, or the ": " suffix when there are no
            // parameters.
            return sb.ToString().TrimEnd(',', ' ');
        }
    }
}
