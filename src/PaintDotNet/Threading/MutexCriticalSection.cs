/*
 * Implements CriticalSection with System.Threading.Mutex, which belongs to the thread that
 * acquired it and can be named to share it between processes. The shorter constructors default to
 * a mutex that is not owned and has no name. Enter waits with no timeout, and Exit must run on the
 * thread that entered.
 */
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal sealed class MutexCriticalSection
        : CriticalSection
    {
        private Mutex mutex;

        public MutexCriticalSection()
            : this(false)
        {
        }

        public MutexCriticalSection(bool initiallyOwned)
            : this(initiallyOwned, null)
        {
        }

        public MutexCriticalSection(bool initiallyOwned, string name)
            : base()
        {
            // For a named mutex that already exists, initiallyOwned does not give this thread
            // ownership.
            this.mutex = new Mutex(initiallyOwned, name);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.mutex, disposing);
            base.Dispose(disposing);
        }

        public override void Enter()
        {
            this.mutex.WaitOne();
        }

        public override void Exit()
        {
            // ReleaseMutex throws ApplicationException if the calling thread does not own the
            // mutex.
            this.mutex.ReleaseMutex();
        }
    }
}
