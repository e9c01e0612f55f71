/*
 * A lock that blocks only until its first full release. The first thread to enter becomes the
 * owner, and its nested Enter calls lower exitCount so that only its last Exit counts. Other
 * threads wait on resetEvent. Once the owner's last Exit sets the event and nulls the field, every
 * later Enter returns at once.
 */
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Implements a critical section that can only be used once.
    /// </summary>
    internal sealed class SingleUseCriticalSection
        : CriticalSection
    {
        /// <summary>
        /// Placeholder owner ID used until the first Enter records a real thread.
        /// </summary>
        private const int invalidThreadID = -189641535;

        private int enterCount;
        private int exitCount;
        /// <summary>
        /// Volatile so that threads reading it in Enter see the null written by Exit.
        /// </summary>
        private volatile ManualResetEvent resetEvent;
        private int ownerThreadID = invalidThreadID;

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
            else if (Thread.CurrentThread.ManagedThreadId == this.ownerThreadID)
            {
                // Example: the owner enters twice, so exitCount is -1; its first Exit makes it 0
                // and its second makes it 1, which triggers the release.
                Interlocked.Decrement(ref this.exitCount);
            }
            else
            {
                // Read into a local because Exit may null the field at the same time.
                ManualResetEvent resetEvent = this.resetEvent;

                if (resetEvent is not null)
                {
                    // Waits for the release; a thread arriving after the release finds null and
                    // does not wait.
                    resetEvent.WaitOne();
                }
            }
        }

        public override void Exit()
        {
            // Only the Exit that brings the count to 1 sets the event; later Exits only raise the
            // count.
            if (Interlocked.Increment(ref this.exitCount) == 1)
            {
                ManualResetEvent resetEvent = this.resetEvent;
                this.resetEvent = null;
                resetEvent.Set();
            }
        }
    }
}
