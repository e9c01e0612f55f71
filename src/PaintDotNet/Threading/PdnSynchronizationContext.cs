using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// The UI thread's synchronization context. <see cref="Install"/> puts it in place of the
    /// thread's current context (the window system's), which it keeps as its pump: posted
    /// callbacks wait in its own queues, by priority, and one drain at a time is posted to the
    /// pump to run them on the UI thread. While a non-alertable wait region is open on the UI
    /// thread, no posted callback runs there; the drain is put back until the region closes.
    /// </summary>
    public sealed class PdnSynchronizationContext
        : SynchronizationContext
    {
        private static PdnSynchronizationContext? instance;

        /// <summary>
        /// The installed context, or null before <see cref="Install"/>.
        /// </summary>
        public static PdnSynchronizationContext? Instance => Volatile.Read(ref instance);

        private readonly SynchronizationContext pump;
        private readonly int threadID;
        private readonly object sync = new();
        private readonly Queue<(SendOrPostCallback Callback, object? State)>[] queues;
        private readonly HashSet<Action> ensurePostedActions = new();
        private bool isDrainPosted;
        private bool isInstalled;
        private int nonAlertableWaitRegionDepth;

        private PdnSynchronizationContext(SynchronizationContext pump)
        {
            this.pump = pump;
            this.threadID = Environment.CurrentManagedThreadId;
            this.queues = new Queue<(SendOrPostCallback, object?)>[(int)SendOrPostPriority.High + 1];
            for (int i = 0; i < this.queues.Length; ++i)
            {
                this.queues[i] = new Queue<(SendOrPostCallback, object?)>();
            }
        }

        /// <summary>
        /// Installs the context on the calling thread, which becomes its UI thread; the thread's
        /// current context must be the one that runs posted work on it.
        /// </summary>
        public static PdnSynchronizationContext Install()
        {
            SynchronizationContext? current = SynchronizationContext.Current;
            if (current is null || current is PdnSynchronizationContext)
            {
                ExceptionUtil.ThrowInvalidOperationException("The thread has no synchronization context to install over");
            }

            var context = new PdnSynchronizationContext(current);
            if (Interlocked.CompareExchange(ref instance, context, null) is not null)
            {
                ExceptionUtil.ThrowInvalidOperationException("A synchronization context is already installed");
            }

            SynchronizationContext.SetSynchronizationContext(context);
            context.isInstalled = true;
            return context;
        }

        /// <summary>
        /// Puts the pump back as the thread's context; callbacks posted afterwards go straight to
        /// it.
        /// </summary>
        public void Uninstall()
        {
            VerifyAccess();
            if (this.isInstalled)
            {
                this.isInstalled = false;
                SynchronizationContext.SetSynchronizationContext(this.pump);
            }
        }

        public bool IsInstalled => this.isInstalled;

        public bool CheckAccess() => Environment.CurrentManagedThreadId == this.threadID;

        public void VerifyAccess()
        {
            if (!CheckAccess())
            {
                ExceptionUtil.ThrowInvalidOperationException("This may only be called on the UI thread");
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object? state)
        {
            Post(d, state, SendOrPostPriority.Normal);
        }

        public void Post(SendOrPostCallback d, object? state, SendOrPostPriority priority)
        {
            Validate.IsNotNull(d, nameof(d));

            if (!this.isInstalled)
            {
                this.pump.Post(d, state);
                return;
            }

            bool postDrain;
            lock (this.sync)
            {
                this.queues[(int)priority].Enqueue((d, state));
                postDrain = !this.isDrainPosted;
                this.isDrainPosted = true;
            }

            if (postDrain)
            {
                this.pump.Post(_ => Drain(), null);
            }
        }

        public void Post(Action action, SendOrPostPriority priority = SendOrPostPriority.Normal)
        {
            Validate.IsNotNull(action, nameof(action));
            Post(static s => ((Action)s!)(), action, priority);
        }

        /// <summary>
        /// Posts <paramref name="action"/> unless the same delegate is already waiting to run, so
        /// that many requests before it runs make one call.
        /// </summary>
        public void EnsurePosted(Action action, SendOrPostPriority priority = SendOrPostPriority.Normal)
        {
            Validate.IsNotNull(action, nameof(action));

            lock (this.sync)
            {
                if (!this.ensurePostedActions.Add(action))
                {
                    return;
                }
            }

            Post(
                _ =>
                {
                    lock (this.sync)
                    {
                        this.ensurePostedActions.Remove(action);
                    }

                    action();
                },
                null,
                priority);
        }

        /// <summary>
        /// Runs <paramref name="d"/> on the UI thread and waits for it; what it throws is rethrown
        /// here. On the UI thread itself it runs at once.
        /// </summary>
        public override void Send(SendOrPostCallback d, object? state)
        {
            Validate.IsNotNull(d, nameof(d));

            if (CheckAccess())
            {
                d(state);
                return;
            }

            ExceptionDispatchInfo? error = null;
            using (var done = new ManualResetEventSlim(false))
            {
                Post(
                    s =>
                    {
                        try
                        {
                            d(s);
                        }
                        catch (Exception ex)
                        {
                            error = ExceptionDispatchInfo.Capture(ex);
                        }
                        finally
                        {
                            done.Set();
                        }
                    },
                    state,
                    SendOrPostPriority.High);

                done.Wait();
            }

            error?.Throw();
        }

        /// <summary>
        /// Until the returned object is disposed, posted callbacks do not run on the UI thread
        /// (on other threads the region changes nothing).
        /// </summary>
        public IDisposable UseNonAlertableWaitRegion()
        {
            if (!CheckAccess())
            {
                return Disposable.NoOp;
            }

            ++this.nonAlertableWaitRegionDepth;
            return Disposable.FromAction(() => --this.nonAlertableWaitRegionDepth);
        }

        private bool TryDequeue(out SendOrPostCallback callback, out object? state)
        {
            lock (this.sync)
            {
                for (int i = this.queues.Length - 1; i >= 0; --i)
                {
                    if (this.queues[i].TryDequeue(out var item))
                    {
                        (callback, state) = item;
                        return true;
                    }
                }

                this.isDrainPosted = false;
                callback = null!;
                state = null;
                return false;
            }
        }

        private void Drain()
        {
            if (this.nonAlertableWaitRegionDepth > 0)
            {
                this.pump.Post(_ => Drain(), null);
                return;
            }

            // Callbacks posted while draining run in the same pass, each on a fresh dequeue so
            // that a higher-priority one posted meanwhile goes first. A throw leaves the rest for
            // a new drain.
            try
            {
                while (TryDequeue(out SendOrPostCallback callback, out object? state))
                {
                    callback(state);
                }
            }
            catch
            {
                lock (this.sync)
                {
                    this.isDrainPosted = true;
                }

                this.pump.Post(_ => Drain(), null);
                throw;
            }
        }
    }
}
