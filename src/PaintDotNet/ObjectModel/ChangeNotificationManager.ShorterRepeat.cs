/*
 * Lets any sink object hear about a WPF Freezable's Changed events without the source keeping the
 * sink alive. A ConditionalWeakTable ties one Subscriptions list to each source, so the list lives
 * only as long as the source does, and its finalizer disposes the handle tickets of each entry
 * still in it. AddChangedSink looks up or creates that list, binds it to the source, and
 * subscribes a handler that reaches the sink through a weak GC handle. RemoveChangedSink finds the
 * list and drops the matching entry. A handler that finds its sink collected calls
 * RemoveChangedSink itself, which sweeps dead entries as it searches.
 */
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace PaintDotNet.ObjectModel
{
    internal static class ChangeNotificationManager
    {
        private static readonly ConditionalWeakTable<Freezable, Subscriptions> sourceToSubscriptionsMap = new();

        /// <summary>
        /// Touched only by the DEBUG-only counters below.
        /// </summary>
        private static long count;

        /// <summary>
        /// Both objects must be used on their own dispatcher threads, since VerifyAccess throws
        /// otherwise; a sink that is not a DispatcherObject is not checked.
        /// </summary>
        private static void Verify(Freezable source, IObjectChangedSink sink)
        {
            source.VerifyAccess();

            if (sink is DispatcherObject sinkDO)
            {
                sinkDO.VerifyAccess();
            }
        }

        [SuppressMessage(
            "Performance",
            "CA1859:Use concrete types when possible for improved performance",
            Justification = "This method can be called with _any_ WPF Freezable source. Since rootedSinkContext can be almost anything, using object here for the type ensures flexibility, not performance.")]
        public static bool AddChangedSink(Freezable source, IObjectChangedSink sink, object? rootedSinkContext)
        {
            Verify(source, sink);

            // GetOrCreateValue builds the list with its parameterless constructor, so
            // EnsureInitialized must run next to record which source it belongs to before Add can
            // use it.
            Subscriptions subs = sourceToSubscriptionsMap.GetOrCreateValue(source);
            subs.EnsureInitialized(source);

            return subs.Add(sink, rootedSinkContext);
        }

        [SuppressMessage(
            "Performance",
            "CA1859:Use concrete types when possible for improved performance",
            Justification = "This method can be called with _any_ WPF Freezable source. Since rootedSinkContext can be almost anything, using object here for the type ensures flexibility, not performance.")]
        public static bool RemoveChangedSink(Freezable source, IObjectChangedSink sink, object? rootedSinkContext)
        {
            // A source that never had a sink added has no list, so there is nothing to remove.
            if (!sourceToSubscriptionsMap.TryGetValue(source, out Subscriptions? subs))
            {
                return false;
            }

            return subs.Remove(sink, rootedSinkContext);
        }

        private sealed class Subscriptions
        {
            private readonly List<Subscription> subscriptions;
            /// <summary>
            /// Set once by EnsureInitialized and never changed; Add and Remove throw while it is
            /// null.
            /// </summary>
            private Freezable? source;

            public Subscriptions()
                : base()
            {
                this.subscriptions = [];
            }

            /// <summary>
            /// Runs once the source and this list are unreachable, disposing the handle tickets of
            /// entries still in the list.
            /// </summary>
            ~Subscriptions()
            {
                foreach (Subscription sub in this.subscriptions)
                {
                    sub.Dispose();
                }
            }

            public void EnsureInitialized(Freezable source)
            {
                if (this.source is null)
                {
                    this.source = source;
                }
                else if (!ReferenceEquals(source, this.source))
                {
                    // One list belongs to exactly one source, so binding it to a second source is
                    // an error.
                    throw new InvalidOperationException();
                }
            }

            public bool Add(IObjectChangedSink sink, object? rootedSinkContext)
            {
                Freezable? source = this.source;

                if (source is null)
                {
                    throw new InvalidOperationException();
                }
                else if (source.IsFrozen)
                {
                    // A frozen Freezable never changes, so there is nothing to subscribe to and
                    // the caller gets false.
                    return false;
                }

                // The sink is held only through a weak handle, so subscribing does not keep it
                // alive; the handler reads Target on each call and sees null once the sink is
                // collected.
                var weakSink = GCHandlePool.Shared.UseRental(sink, GCHandleType.Weak);

                // The lambda captures source and rootedSinkContext strongly and is itself kept
                // alive by the source's Changed list, so the context lives as long as the handler
                // stays hooked.
                EventHandler handler =
                    (sender, e) =>
                    {
                        IObjectChangedSink? actualSink = weakSink.Handle.Target;

                        if (actualSink is null)
                        {
                            // Passing a null sink means no live entry can match by reference;
                            // Remove instead sweeps entries whose sinks are dead, including this
                            // one, and unhooks their handlers.
                            _ = RemoveChangedSink(source, null, rootedSinkContext);
                        }
                        else if (source is IDeliverChangedEvent deliverChangedEvent)
                        {
                            // Sources that implement IDeliverChangedEvent decide how the sink is
                            // told; other sources get a direct OnObjectChanged call.
                            deliverChangedEvent.DeliverChangedEvent(actualSink, rootedSinkContext);
                        }
                        else
                        {
                            actualSink.OnObjectChanged(source, rootedSinkContext);
                        }
                    };

                // Only a weak reference to the handler is stored; while it stays subscribed the
                // source's event keeps it alive, and once it is gone Handler reads null.
                var weakHandler = GCHandlePool.Shared.UseRental(handler, GCHandleType.Weak);

                var sub = new Subscription(weakSink, rootedSinkContext, weakHandler);

                // The list is locked for every add and remove.
                lock (this.subscriptions)
                {
                    this.subscriptions.Add(sub);
                }

                source.Changed += handler;
                return true;
            }

            public bool Remove(IObjectChangedSink sink, object? rootedSinkContext)
            {
                Freezable? source = this.source;

                if (source is null)
                {
                    throw new InvalidOperationException();
                }

                List<Subscription> subscriptions = this.subscriptions;
                lock (subscriptions)
                {
                    // Walks backwards so that RemoveAt never shifts an index still to be visited;
                    // dead entries met on the way are swept, and the walk stops at the first match
                    // that gets unhooked.
                    for (int i = subscriptions.Count - 1; i >= 0; --i)
                    {
                        Subscription sub = subscriptions[i];
                        IObjectChangedSink? subSink = sub.Sink;
                        EventHandler? subHandler = sub.Handler;
                        object? subSinkContext = sub.SinkContext;

                        // A collected handler can no longer be in the source's Changed list, so
                        // only the entry needs dropping.
                        if (subHandler is null)
                        {
                            sub.Dispose();
                            subscriptions.RemoveAt(i);
                        }
                        else if (subSink is null && subHandler is not null)
                        {
                            // The unhook is queued at Background priority instead of done now,
                            // since this path can run inside the handler itself during a Changed
                            // notification; the frozen check is repeated when it runs because the
                            // source may have been frozen by then.
                            source.Dispatcher.BeginInvoke(
                                () =>
                                {
                                    if (!source.IsFrozen)
                                    {
                                        source.Changed -= subHandler;
                                    }
                                },
                                DispatcherPriority.Background);

                            sub.Dispose();
                            subscriptions.RemoveAt(i);
                        }
                        else if (ReferenceEquals(sink, subSink) && ReferenceEquals(rootedSinkContext, subSinkContext))
                        {
                            // Reached only when both sink and context match by reference, so the
                            // same sink added with two contexts has two separate entries.
                            sub.Dispose();
                            subscriptions.RemoveAt(i);

                            // Changed cannot be modified on a frozen Freezable; in that case the
                            // entry is only dropped, the walk goes on and the result stays false.
                            if (subHandler is not null && !source.IsFrozen)
                            {
                                source.Changed -= subHandler;
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Conditional("DEBUG") strips calls to these counters from other builds.
        /// </summary>
        [Conditional("DEBUG")]
        private static void IncrementCount() => Interlocked.Increment(ref count);

        [Conditional("DEBUG")]
        private static void DecrementCount() => Interlocked.Decrement(ref count);

        /// <summary>
        /// Each entry reaches its sink and handler only through weak handle tickets and holds the
        /// context strongly until Dispose clears it.
        /// </summary>
        private struct Subscription : IDisposable
        {
            private GCHandlePool.Ticket<IObjectChangedSink> weakSink;
            private object? sinkContext;

            private GCHandlePool.Ticket<EventHandler> weakHandler;

            public readonly IObjectChangedSink? Sink => this.weakSink.Handle.Target;
            public readonly object? SinkContext => this.sinkContext;
            public readonly EventHandler? Handler => this.weakHandler.Handle.Target;

            public Subscription(
                GCHandlePool.Ticket<IObjectChangedSink> weakSink,
                object? sinkContext,
                GCHandlePool.Ticket<EventHandler> weakHandler)
            {
                this.weakSink = weakSink;
                this.sinkContext = sinkContext;
                this.weakHandler = weakHandler;
            }

            public void Dispose()
            {
                this.weakSink.Dispose();
                this.sinkContext = null;

                this.weakHandler.Dispose();
            }
        }
    }
}
