// Stands in for the CMS host framework: marks a scheduled job.
using System;

namespace EPiServer.PlugIn
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ScheduledPlugInAttribute : PlugInAttribute
    {
        /// <summary>Gets or sets whether the job is started again after an interrupted run.</summary>
        public bool Restartable { get; set; }

        /// <summary>Gets or sets the id that keeps the job's identity when the class is renamed.</summary>
        public string GUID { get; set; }
    }
}
