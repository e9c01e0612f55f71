using TerraFX.Interop.Windows;
using System;

namespace PaintDotNet.Direct2D1;

internal static class Direct2DMultithreadExtensions
{
    /// <summary>
    /// Enters the lock at once; dispose the returned scope to leave it.
    /// </summary>
    public static LockScope UseLock(this IDirect2DMultithread multithread) => new(multithread);

    /// <summary>
    /// Enters the lock associated with a
    /// <see cref="PaintDotNet.Direct2D1.IDirect2DMultithread"/>.
    /// </summary>
    /// <param name="multithread">The multithreaded resource to acquire the lock for.</param>
    /// <param name="entered">Specifies whether the lock has been entered.</param>
    public static void Enter(this IDirect2DMultithread multithread, ref bool entered)
    {
        // The flag is set only after Enter returns, so if Enter throws the caller does not try to
        // leave a lock it never got.
        multithread.Enter();
        entered = true;
    }

    /// <summary>
    /// Enters the lock associated with a
    /// <see cref="PaintDotNet.Direct2D1.IDirect2DMultithread"/>.
    /// </summary>
    /// <param name="multithread">The multithreaded resource to acquire the lock for.</param>
    /// <param name="entered">Specifies whether the lock has been entered.</param>
    public static void EnsureEntered(this IDirect2DMultithread multithread, ref bool entered)
    {
        // Makes entering idempotent for one flag, so a lock is never entered twice through the
        // same flag.
        if (!entered)
        {
            Direct2DMultithreadExtensions.Enter(multithread, ref entered);
        }
    }

    /// <summary>
    /// Leaves the lock associated with a
    /// <see cref="PaintDotNet.Direct2D1.IDirect2DMultithread"/>.
    /// </summary>
    /// <param name="multithread">The multithreaded resource to release the lock for.</param>
    /// <param name="entered">Specifies whether the lock has been entered.</param>
    public static void Leave(this IDirect2DMultithread multithread, ref bool entered)
    {
        // The flag is cleared after Leave, so if Leave throws the flag still says the lock is
        // held.
        multithread.Leave();
        entered = false;
    }

    /// <summary>
    /// Leaves the lock associated with a
    /// <see cref="PaintDotNet.Direct2D1.IDirect2DMultithread"/>.
    /// </summary>
    /// <param name="multithread">The multithreaded resource to release the lock for.</param>
    /// <param name="entered">Specifies whether the lock has been entered.</param>
    public static void EnsureLeft(this IDirect2DMultithread multithread, ref bool entered)
    {
        // Leaves only when this flag shows the lock was entered, which suits finally blocks.
        if (entered)
        {
            Direct2DMultithreadExtensions.Leave(multithread, ref entered);
        }
    }

    /// <summary>
    /// Locks the multithreaded resource, and then unlocks it when disposed.
    /// </summary>
    public struct LockScope
        : IDisposable
    {
        private IDirect2DMultithread? multithread;

        /// <summary>
        /// Acquires the lock and creates a <see cref="LockScope"/> that will release it upon
        /// disposal.
        /// </summary>
        /// <param name="multithread">The resource to acquire a lock for.</param>
        public LockScope(IDirect2DMultithread multithread)
        {
            // The field is set after Enter, so if Enter throws there is nothing to leave.
            multithread.Enter();
            this.multithread = multithread;
        }

        /// <summary>
        /// Disposes the lock, exiting the scope and relinquishing the lock.
        /// </summary>
        public void Dispose()
        {
            // A default scope, or one already disposed, does nothing, so disposing twice does not
            // leave the lock twice.
            if (this.multithread is not null)
            {
                this.multithread.Leave();
                this.multithread = null;
            }
        }
    }
}
