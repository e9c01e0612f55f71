using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// A named stretch of code that guards itself against being entered in a way it cannot
    /// handle: nested on one thread, by two threads at once, or from more than one thread (what
    /// is checked, and how a breach is answered, is set by <see cref="ProtectedRegionOptions"/>).
    /// It does not lock: it only notices. Entered with <see cref="UseEnterScope"/> in a using
    /// statement.
    /// </summary>
    public sealed class ProtectedRegion
    {
        private readonly string name;
        private readonly ProtectedRegionOptions options;
        private readonly AsyncLocal<int>? flowDepth;
        private int threadsInside;
        private int firstThreadID;

        public ProtectedRegion(string name, ProtectedRegionOptions options)
        {
            ArgumentNullException.ThrowIfNull(name);
            this.name = name;
            this.options = options;
            if ((options & ProtectedRegionOptions.FlowToWorkItem) != 0)
            {
                this.flowDepth = new AsyncLocal<int>();
            }
        }

        public string Name => this.name;

        public ProtectedRegionOptions Options => this.options;

        /// <summary>
        /// Whether the calling thread (or, with FlowToWorkItem, the calling flow) is inside.
        /// </summary>
        public bool IsThreadEntered => this.Depth > 0;

        /// <summary>
        /// The regions the calling thread is inside, with how deep; a region leaves the map when
        /// the thread leaves it, so a region costs nothing on the threads that are not inside.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<ProtectedRegion, int>? threadDepths;

        private int Depth
        {
            get
            {
                if (this.flowDepth is not null)
                {
                    return this.flowDepth.Value;
                }

                return threadDepths is not null && threadDepths.TryGetValue(this, out int depth) ? depth : 0;
            }

            set
            {
                if (this.flowDepth is not null)
                {
                    this.flowDepth.Value = value;
                }
                else if (value > 0)
                {
                    (threadDepths ??= new Dictionary<ProtectedRegion, int>())[this] = value;
                }
                else
                {
                    threadDepths?.Remove(this);
                }
            }
        }

        private bool Has(ProtectedRegionOptions flags) => (this.options & flags) != 0;

        /// <summary>
        /// Enters the region; the returned scope leaves it when disposed, on the same thread.
        /// </summary>
        public EnterScope UseEnterScope()
        {
            int depth = this.Depth;
            int threadID = Environment.CurrentManagedThreadId;

            if (depth > 0
                && (!Has(ProtectedRegionOptions.AllowNested | ProtectedRegionOptions.RecursionSafeCallbacks)
                    || Has(ProtectedRegionOptions.ThrowOnReEntry)))
            {
                OnBreach("was entered again on a thread that is already inside it");
            }

            if (depth == 0)
            {
                int othersInside = Interlocked.Increment(ref this.threadsInside) - 1;
                if (othersInside > 0
                    && Has(ProtectedRegionOptions.ErrorOnCrossThreadReentrancy
                        | ProtectedRegionOptions.ThrowOnReEntry
                        | ProtectedRegionOptions.IfLocked
                        | ProtectedRegionOptions.ExclusiveHardFailFastAssert))
                {
                    Interlocked.Decrement(ref this.threadsInside);
                    OnBreach("was entered while another thread is inside it");
                    Interlocked.Increment(ref this.threadsInside);
                }
            }

            int firstID = Interlocked.CompareExchange(ref this.firstThreadID, threadID, 0);
            if (firstID != 0
                && firstID != threadID
                && Has(ProtectedRegionOptions.ErrorOnMultithreadedAccess)
                && !Has(ProtectedRegionOptions.AllowNonCreationThreadAccess))
            {
                LeaveCount(depth);
                OnBreach("was entered from a thread other than the one that entered it first");
                if (depth == 0)
                {
                    Interlocked.Increment(ref this.threadsInside);
                }
            }

            this.Depth = depth + 1;

            IDisposable? nonAlertable = null;
            if (Has(ProtectedRegionOptions.DisableFiber))
            {
                nonAlertable = PdnSynchronizationContext.Instance?.UseNonAlertableWaitRegion();
            }

            return new EnterScope(this, nonAlertable);
        }

        private void LeaveCount(int depthBefore)
        {
            if (depthBefore == 0)
            {
                Interlocked.Decrement(ref this.threadsInside);
            }
        }

        private void Leave(IDisposable? nonAlertable)
        {
            nonAlertable?.Dispose();

            int depth = this.Depth;
            if (depth <= 0)
            {
                OnBreach("was left more times than it was entered");
                return;
            }

            this.Depth = depth - 1;
            if (depth == 1)
            {
                Interlocked.Decrement(ref this.threadsInside);
            }
        }

        private void OnBreach(string what)
        {
            string message = $"The protected region '{this.name}' {what}";

            if (Has(ProtectedRegionOptions.CorruptFastFailAssert | ProtectedRegionOptions.ExclusiveHardFailFastAssert))
            {
                Environment.FailFast(message);
            }

            if (Has(ProtectedRegionOptions.ErrorOnPerThreadReentrancy
                | ProtectedRegionOptions.ErrorOnCrossThreadReentrancy
                | ProtectedRegionOptions.ErrorOnMultithreadedAccess
                | ProtectedRegionOptions.ThrowOnReEntry))
            {
                throw new InvalidOperationException(message);
            }

            Trace.TraceError(message);
        }

        /// <summary>
        /// Being inside the region; disposing it leaves. A default instance leaves nothing.
        /// </summary>
        public readonly struct EnterScope
            : IDisposable
        {
            private readonly ProtectedRegion? region;
            private readonly IDisposable? nonAlertable;

            internal EnterScope(ProtectedRegion region, IDisposable? nonAlertable)
            {
                this.region = region;
                this.nonAlertable = nonAlertable;
            }

            public void Dispose()
            {
                this.region?.Leave(this.nonAlertable);
            }
        }
    }
}
