// Stands in for the CMS host framework: hands out loggers that write to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace EPiServer.Logging
{
    /// <summary>
    /// The loggers write through <see cref="Trace"/>. Which levels are written is set by the
    /// trace switch "HostLogging" in the config file (Verbose writes debug messages); warnings
    /// and errors are written by default.
    /// </summary>
    public static class LogManager
    {
        private static readonly TraceSwitch Switch = new TraceSwitch("HostLogging", "Levels the host loggers write.", "Warning");

        /// <summary>Gets the logger named after <paramref name="type"/>.</summary>
        public static ILogger GetLogger(Type type)
        {
            return new TraceLogger(type.FullName);
        }

        /// <summary>Gets the logger named after the class of the calling method.</summary>
        public static ILogger GetLogger()
        {
            var caller = new StackFrame(1, false).GetMethod()?.DeclaringType;
            return new TraceLogger(caller?.FullName ?? "Default");
        }

        private class TraceLogger : ILogger
        {
            private readonly string _name;

            public TraceLogger(string name)
            {
                _name = name;
            }

            public bool IsEnabled(Level level)
            {
                switch (level)
                {
                    case Level.Debug:
                        return Switch.TraceVerbose;
                    case Level.Warning:
                        return Switch.TraceWarning;
                    default:
                        return Switch.TraceError;
                }
            }

            public void Log(Level level, string message, Exception exception)
            {
                if (!IsEnabled(level))
                {
                    return;
                }
                var text = exception == null ? message : message + Environment.NewLine + exception;
                switch (level)
                {
                    case Level.Error:
                        Trace.TraceError("{0}: {1}", _name, text);
                        break;
                    case Level.Warning:
                        Trace.TraceWarning("{0}: {1}", _name, text);
                        break;
                    default:
                        Trace.WriteLine(text, _name);
                        break;
                }
            }
        }
    }
}
