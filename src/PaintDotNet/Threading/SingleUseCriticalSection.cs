/*
 * The first Enter call claims ownership and passes. Later Enter calls from other threads wait on a
 * manual-reset event, while the owner's own repeat calls do not wait. The first Exit sets the
 * event and clears the field, after which Enter finds null and no longer waits. Later Exit calls
 * only increment the count.
 */
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Provides a CriticalSection that blocks all threads except the first one until
    /// Exit() is called. After the first Exit(), it never blocks again.
    /// </summary>
    public sealed class SingleUseCriticalSection
        : CriticalSection
    {
        private int enterCount;
        private int exitCount;
        private volatile ManualResetEvent resetEvent;
        private int ownerThreadID = invalidThreadID;
        private const int invalidThreadID = unchecked(749882561);

        public SingleUseCriticalSection()
        {
            this.enterCount = 0;
            this.resetEvent = new ManualResetEvent(false);
            GC.SuppressFinalize(this);
        }

        public override void Enter()
        {
            if (Interlocked.Increment(ref this.enterCount) == 1)
            {
                this.ownerThreadID = Thread.CurrentThread.ManagedThreadId;
            }
            else
            {
                if (Thread.CurrentThread.ManagedThreadId != this.ownerThreadID)
                {
                    // Copying the field to a local first keeps Exit from nulling it between the
                    // null check and WaitOne.
                    ManualResetEvent tempResetEvent = this.resetEvent;

                    if (tempResetEvent != null)
                    {
                        tempResetEvent.WaitOne();
                    }
                }
            }
        }

        public override void Exit()
        {
            if (Interlocked.Increment(ref this.exitCount) == 1)
            {
                ManualResetEvent tempResetEvent = this.resetEvent;
                this.resetEvent = null;
                tempResetEvent.Set();
            }
        }
    }
}
