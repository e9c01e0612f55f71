/*
 * Implements ConditionVariable with Monitor on a private object: Enter and Exit lock it, Wait
 * releases it while blocked and re-acquires it before returning, and Pulse or PulseAll wake
 * waiters. Monitor requires the calling thread to hold the lock for Wait, Pulse and PulseAll, so
 * call them between Enter and Exit.
 */
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal sealed class MonitorConditionVariable
        : ConditionVariable
    {
        private object monitor;
        /// <summary>
        /// Changed only while the monitor is held, after acquiring it and before releasing it.
        /// </summary>
        private int enterCount;

        public MonitorConditionVariable()
        {
            this.monitor = new object();
            // Removes this object from the finalization queue; Dispose only drops a managed
            // reference.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            this.monitor = null;
            base.Dispose(disposing);
        }

        public override void Enter()
        {
            Monitor.Enter(this.monitor);
            ++this.enterCount;
        }

        public override void Exit()
        {
            --this.enterCount;
            Monitor.Exit(this.monitor);
        }

        public override void Pulse()
        {
            Monitor.Pulse(this.monitor);
        }

        public override void PulseAll()
        {
            Monitor.PulseAll(this.monitor);
        }

        public override void Wait()
        {
            Monitor.Wait(this.monitor);
        }
    }
}
