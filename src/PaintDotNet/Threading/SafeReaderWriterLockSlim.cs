using System;
using System.Threading;

namespace PaintDotNet.Threading;

/// <summary>
/// A reader/writer lock taken through scopes: <c>using var scope = rwLock.UseReadLock();</c> holds
/// the read lock until the scope is disposed, so that no path forgets to release it. Many readers
/// may hold the lock together; a writer holds it alone. Recursion is not allowed: taking the lock
/// again on a thread that holds it throws instead of deadlocking.
/// </summary>
internal sealed class SafeReaderWriterLockSlim
    : IDisposable
{
    private readonly ReaderWriterLockSlim rwLock = new(LockRecursionPolicy.NoRecursion);

    public bool IsReadLockHeld => this.rwLock.IsReadLockHeld;

    public bool IsWriteLockHeld => this.rwLock.IsWriteLockHeld;

    public ReadLockScope UseReadLock()
    {
        this.rwLock.EnterReadLock();
        return new ReadLockScope(this.rwLock);
    }

    public WriteLockScope UseWriteLock()
    {
        this.rwLock.EnterWriteLock();
        return new WriteLockScope(this.rwLock);
    }

    public void Dispose() => this.rwLock.Dispose();

    /// <summary>Holds the read lock until disposed; disposing twice releases it once.</summary>
    public struct ReadLockScope
        : IDisposable
    {
        private ReaderWriterLockSlim? rwLock;

        internal ReadLockScope(ReaderWriterLockSlim rwLock) => this.rwLock = rwLock;

        public void Dispose()
        {
            ReaderWriterLockSlim? local = this.rwLock;
            this.rwLock = null;
            local?.ExitReadLock();
        }
    }

    /// <summary>Holds the write lock until disposed; disposing twice releases it once.</summary>
    public struct WriteLockScope
        : IDisposable
    {
        private ReaderWriterLockSlim? rwLock;

        internal WriteLockScope(ReaderWriterLockSlim rwLock) => this.rwLock = rwLock;

        public void Dispose()
        {
            ReaderWriterLockSlim? local = this.rwLock;
            this.rwLock = null;
            local?.ExitWriteLock();
        }
    }
}
