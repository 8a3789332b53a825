// Stands in for the CMS host framework: the level-named writing methods of a logger.
using System;
using System.Globalization;

namespace EPiServer.Logging
{
    public static class LoggerExtensions
    {
        public static bool IsDebugEnabled(this ILogger logger)
        {
            return logger.IsEnabled(Level.Debug);
        }

        public static void Debug(this ILogger logger, string message)
        {
            logger.Log(Level.Debug, message, null);
        }

        public static void Debug(this ILogger logger, string format, params object[] args)
        {
            if (logger.IsEnabled(Level.Debug))
            {
                logger.Log(Level.Debug, string.Format(CultureInfo.InvariantCulture, format, args), null);
            }
        }

        public static void Warning(this ILogger logger, string message)
        {
            logger.Log(Level.Warning, message, null);
        }

        public static void Error(this ILogger logger, string message)
        {
            logger.Log(Level.Error, message, null);
        }

        public static void Error(this ILogger logger, string message, Exception exception)
        {
            logger.Log(Level.Error, message, exception);
        }
    }
}
