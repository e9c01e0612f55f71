/*
 * Extension methods that lock and unlock a CriticalSection while keeping a caller-owned lockTaken
 * flag in step with the real lock state, plus struct scopes for using blocks. Enter and Exit throw
 * if the flag already says the opposite state. The Ensure variants check the flag first, so they
 * can run again safely, for example from a finally block. The If and IfNotNull variants skip the
 * lock when the condition is false or the section is null. LockScope holds the lock from
 * construction until Dispose, and UnlockScope releases it for the same span.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Threading
{
    internal static class CriticalSectionExtensions
    {
        public static void Enter(
            this CriticalSection mutex, 
            ref bool lockTaken)
        {
            // A set flag means this caller already holds the lock, so entering again under the
            // same flag would lose track of one Enter.
            if (lockTaken)
            {
                throw new ArgumentException("lockTaken must be false");
            }

            mutex.Enter();
            // The flag is set only after Enter returns, so if Enter throws the flag stays false
            // and a later Exit will not release a lock that was never taken.
            lockTaken = true;
        }

        public static void EnterIf(
            this CriticalSection mutex,
            bool enter,
            ref bool lockTaken)
        {
            if (enter)
            {
                mutex.Enter(ref lockTaken);
            }
            else
            {
                // This clears the flag even if it was true, so a following Exit or EnsureExited
                // through this flag does nothing.
                lockTaken = false;
            }
        }

        public static void EnterIfNotNull(
            this CriticalSection mutex,
            ref bool lockTaken)
        {
            if (mutex is not null)
            {
                mutex.Enter(ref lockTaken);
            }
            else
            {
                lockTaken = false;
            }
        }

        public static void EnsureEntered(
            this CriticalSection mutex,
            ref bool lockTaken)
        {
            // If the flag is already true this is a no-op, so repeated calls enter only once.
            if (!lockTaken)
            {
                mutex.Enter(ref lockTaken);
            }
        }

        public static void EnsureEnteredIf(
            this CriticalSection mutex,
            bool enter,
            ref bool lockTaken)
        {
            // Unlike EnterIf, a false condition leaves the flag exactly as it was.
            if (enter)
            {
                mutex.EnsureEntered(ref lockTaken);
            }
        }

        public static void EnsureEnteredIfNotNull(
            this CriticalSection mutex,
            ref bool lockTaken)
        {
            if (mutex is not null)
            {
                mutex.EnsureEntered(ref lockTaken);
            }
        }

        public static void Exit(
            this CriticalSection mutex,
            ref bool lockTaken)
        {
            if (!lockTaken)
            {
                throw new ArgumentException("lockTaken must be true");
            }

            mutex.Exit();
            // The flag is cleared only after Exit returns, so a throwing Exit leaves the flag
            // true.
            lockTaken = false;
        }

        public static void EnsureExited(
            this CriticalSection mutex,
            ref bool lockTaken)
        {
            if (lockTaken)
            {
                mutex.Exit(ref lockTaken);
            }
        }

        public static LockScope UseLock(
            this CriticalSection mutex)
        {
            return new LockScope(mutex);
        }

        public static LockScope UseLockIf(
            this CriticalSection mutex,
            bool enter)
        {
            // A default LockScope has a null mutex, so its Dispose does nothing.
            return enter ? new LockScope(mutex) : default;
        }
        
        public static LockScope UseLockIfNotNull(
            this CriticalSection mutex)
        {
            return mutex is not null ? mutex.UseLock() : default;
        }

        public static UnlockScope UseUnlock(
            this CriticalSection mutex)
        {
            return new UnlockScope(mutex);
        }

        public struct LockScope
            : IDisposable
        {
            private CriticalSection mutex;

            internal LockScope(CriticalSection mutex)
            {
                mutex.IsNotNull(nameof(mutex));

                this.mutex = mutex;
                // The lock is taken here, so it is held from construction until Dispose.
                this.mutex.Enter();
            }

            public void Dispose()
            {
                if (this.mutex is not null)
                {
                    this.mutex.Exit();
                    // Clearing the field makes a second Dispose of this same instance a no-op.
                    this.mutex = null;
                }
            }
        }

        public struct UnlockScope
            : IDisposable
        {
            private CriticalSection mutex;

            internal UnlockScope(CriticalSection mutex)
            {
                mutex.IsNotNull(nameof(mutex));

                this.mutex = mutex;
                // The section is released here and re-entered on Dispose, so code inside the using
                // block runs without the lock.
                this.mutex.Exit();
            }

            public void Dispose()
            {
                if (this.mutex is not null)
                {
                    this.mutex.Enter();
                    this.mutex = null;
                }
            }
        }
    }
}
