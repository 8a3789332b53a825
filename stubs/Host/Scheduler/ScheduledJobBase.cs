// Stands in for the CMS host framework: the base of a scheduled job.
using System;

namespace EPiServer.Scheduler
{
    public abstract class ScheduledJobBase
    {
        /// <summary>Occurs when the running job reports its progress.</summary>
        public event EventHandler StatusChanged;

        /// <summary>Gets the progress the job last reported.</summary>
        public string Status { get; private set; }

        /// <summary>Runs the job and returns the message that tells its outcome.</summary>
        public abstract string Execute();

        /// <summary>Reports the job's progress.</summary>
        protected void OnStatusChanged(string statusMessage)
        {
            Status = statusMessage;
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
