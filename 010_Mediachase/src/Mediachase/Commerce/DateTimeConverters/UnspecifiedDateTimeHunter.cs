/*
 * Replaces the date time conversion implementation with one that rejects DateTime values of
 * unspecified kind, so code that converts such values can be located. Conversions to local or
 * universal time check the kind first: Local and Utc values go straight to the base converter,
 * while an unspecified value triggers a walk of the current stack. If no frame on that stack
 * belongs to an excluded method or an excluded source line, an exception carrying the captured
 * frames and their file and line pairs is thrown. The hunter only takes effect once
 * SetupUnspecifiedHunter has installed it as the implementation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Mediachase.Commerce.DateTimeConverters
{
    /// <summary>
    /// Helps finding where unspecified date time values are used.
    /// </summary>
    internal class UnspecifiedDateTimeHunter : DateTimeConverter
    {
        /// <summary>
        /// Identifies a source location by file name and line number, so that stack frames can be
        /// matched against the excluded lines held in a hash set.
        /// </summary>
        public class Line : IEquatable<Line>
        {
            public string FileName
            {
                get;
                private set;
            }

            public int FileLineNumber
            {
                get;
                private set;
            }

            public Line(string fileName, int fileLineNumber)
            {
                this.FileName = fileName;
                this.FileLineNumber = fileLineNumber;
            }

            public Line(StackFrame frame)
                : this(frame.GetFileName(), frame.GetFileLineNumber())
            {
            }

            public bool Equals(Line other)
            {
                // File names are compared ordinally, so two paths that differ only in letter case
                // count as different lines.
                return other != null && FileLineNumber == other.FileLineNumber && string.Equals(FileName, other.FileName, StringComparison.Ordinal);
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as Line);
            }

            public override int GetHashCode()
            {
                if (FileName != null && FileLineNumber != 0)
                    return FileName.GetHashCode() + 7 * FileLineNumber;

                return 0;
            }

            public override string ToString()
            {
                return string.Format("{0}:{1}", FileName, FileLineNumber);
            }
        }

        public class FoundUnspecifiedDateTimeException : Exception
        {
            private StackFrame[] _stackFrames;
            private Line[] _lines;

            public IEnumerable<StackFrame> StackFrames { get { return _stackFrames; } }

            public IEnumerable<Line> Lines { get { return _lines; } }

            public IEnumerable<MethodBase> Methods { get { return _stackFrames.Select(f => f.GetMethod()); } }

            public FoundUnspecifiedDateTimeException(StackTrace stackTrace)
                : base("Date time value of unspecified kind found.")
            {
                _stackFrames = stackTrace.GetFrames();
                // Lines are computed once here, while Methods maps the stored frames again each
                // time it is enumerated.
                _lines = _stackFrames.Select(f => new Line(f.GetFileName(), f.GetFileLineNumber())).ToArray();
            }
        }

        /// <summary>
        /// Both sets are consulted for every frame when an unspecified value is seen, and a match
        /// in either set suppresses the exception.
        /// </summary>
        private HashSet<Line> _excludedLines;
        private HashSet<MethodBase> _excludedMethods;

        /// <summary>
        /// Sets up an instance of the time functionality that finds unspecified date time values and throws exceptions.
        /// </summary>
        public static UnspecifiedDateTimeHunter SetupUnspecifiedHunter()
        {
            var hunter = new UnspecifiedDateTimeHunter();
            // Assigning the hunter to DateTimeHandling.Implementation is what makes later
            // conversions that go through it subject to the check.
            DateTimeHandling.Implementation = hunter;
            return hunter;
        }

        public UnspecifiedDateTimeHunter()
        {
            _excludedLines = new HashSet<Line>();
            _excludedMethods = new HashSet<MethodBase>();
        }

        public override DateTime ToLocalTime(DateTime value, bool convertUnspecified)
        {
            // The check runs before the base conversion, so an unspecified value reaches the base
            // converter only when an exclusion matched.
            EnsureNotUnspecified(value);
            return base.ToLocalTime(value, convertUnspecified);
        }

        public override DateTime ToUniversalTime(DateTime value, bool convertUnspecified)
        {
            EnsureNotUnspecified(value);
            return base.ToUniversalTime(value, convertUnspecified);
        }

        private void EnsureNotUnspecified(DateTime value)
        {
            if (value.Kind != DateTimeKind.Unspecified)
                return;

            var stackTrace = new StackTrace();
            // The exception is raised unless some frame's method or source line is in the
            // registered exclusions. With both sets empty, every unspecified value throws.
            var shouldThrow = !stackTrace.GetFrames().Any(f =>
                _excludedMethods.Contains(f.GetMethod()) ||
                _excludedLines.Contains(new Line(f)));

            if (shouldThrow)
                throw new FoundUnspecifiedDateTimeException(stackTrace);
        }
    }
}
