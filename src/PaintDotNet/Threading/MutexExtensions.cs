/*
 * Using-block scope for a Mutex: LockScope waits for the mutex in its constructor and releases it
 * in Dispose. Because a mutex belongs to a thread, Dispose must run on the thread that created the
 * scope.
 */
using System;
using System.Threading;

using PaintDotNet.Diagnostics;

namespace PaintDotNet.Threading
{
    internal static class MutexExtensions 
    {
        public static LockScope UseLock(this Mutex mutex)
        {
            return new LockScope(mutex);
        }

        public struct LockScope
            : IDisposable
        {
            private Mutex mutex;

            internal LockScope(Mutex mutex)
            {
                mutex.IsNotNull(nameof(mutex));

                this.mutex = mutex;
                this.mutex.WaitOne();
            }

            public void Dispose()
            {
                if (this.mutex is not null)
                {
                    this.mutex.ReleaseMutex();
                    // Clearing the field makes a second Dispose of this instance a no-op instead
                    // of a second release.
                    this.mutex = null;
                }
            }
        }
    }
}
