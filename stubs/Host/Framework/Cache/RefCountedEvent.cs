// Stands in for the CMS host framework: the marker a loading thread puts in the cache for others to wait on.
using System;
using System.Threading;

namespace EPiServer.Framework.Cache
{
    public class RefCountedEvent
    {
        private static readonly TimeSpan WaitTimeout = TimeSpan.FromSeconds(30);
        private readonly ManualResetEventSlim _event = new ManualResetEventSlim(false);
        private SignalReason _reason = SignalReason.Timeout;

        /// <param name="context">What identifies the loader (for instance its thread id).</param>
        public RefCountedEvent(object context)
        {
            Context = context;
        }

        /// <summary>Gets what identifies the loader.</summary>
        public object Context { get; }

        /// <summary>Waits until <see cref="Signal"/> is called, and returns its reason, or <see cref="SignalReason.Timeout"/>.</summary>
        public SignalReason Wait()
        {
            return _event.Wait(WaitTimeout) ? _reason : SignalReason.Timeout;
        }

        /// <summary>Wakes every waiting thread with <paramref name="reason"/>.</summary>
        public void Signal(SignalReason reason)
        {
            _reason = reason;
            _event.Set();
        }
    }
}
