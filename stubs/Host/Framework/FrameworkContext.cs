// Stands in for the CMS host framework: the context of the running framework, here its clock.
using System;

namespace EPiServer.Framework
{
    public class FrameworkContext
    {
        private static readonly FrameworkContext _current = new FrameworkContext();

        /// <summary>
        /// Gets the context of the running framework.
        /// </summary>
        public static FrameworkContext Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Gets the current date and time in universal time.
        /// </summary>
        public DateTime CurrentDateTime
        {
            get { return DateTime.UtcNow; }
        }
    }
}
