/*
 * Implements CriticalSection with Monitor on a private object, so the owning thread may enter
 * again and each Enter needs a matching Exit on that thread.
 */
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal sealed class MonitorCriticalSection
        : CriticalSection
    {
        private object monitor;

        public MonitorCriticalSection()
        {
            this.monitor = new object();
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // After this, Enter and Exit pass null to Monitor, which throws ArgumentNullException.
            this.monitor = null;
            base.Dispose(disposing);
        }

        public override void Enter()
        {
            Monitor.Enter(this.monitor);
        }

        public override void Exit()
        {
            Monitor.Exit(this.monitor);
        }
    }
}
