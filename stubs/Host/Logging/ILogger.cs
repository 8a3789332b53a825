// Stands in for the CMS host framework: a named logger.
using System;

namespace EPiServer.Logging
{
    public interface ILogger
    {
        /// <summary>Gets whether messages of <paramref name="level"/> are written.</summary>
        bool IsEnabled(Level level);

        /// <summary>Writes the message, and the exception when there is one, if the level is enabled.</summary>
        void Log(Level level, string message, Exception exception);
    }
}
