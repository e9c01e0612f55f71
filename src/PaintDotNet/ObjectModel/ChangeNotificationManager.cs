/*
 * Lets an IObjectChangedSink hear a Freezable's Changed event while the subscription holds the
 * sink only through a weak handle. AddChangedSink wraps the source, the sink and a closure handler
 * in weak GCHandles, files them in a list keyed by the source's identity hash, and then attaches
 * the handler to Changed. RemoveChangedSink and CleanSubscriptions walk those lists under the
 * shared lock, dropping entries whose source, handler or sink has been collected. A running
 * subscription count is compared with a threshold that rises in steps of 256 to decide when to ask
 * CleanupManager for a sweep. Callers must be on the source's thread, and on the sink's thread
 * when the sink is a DispatcherObject.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace PaintDotNet.ObjectModel
{ 
    internal static class ChangeNotificationManager
    {
        /// <summary>
        /// Guards the map, subscriptionsCount and cleanupThreshold. OnPerformCleanup takes it and
        /// then calls CleanSubscriptions, which takes it again; Monitor locks are reentrant, so
        /// this nesting does not deadlock.
        /// </summary>
        private static readonly object sync;
        /// <summary>
        /// Keys are identity hash codes, which two live objects can share, so one list may hold
        /// subscriptions for different sources. Entries are therefore matched by reference inside
        /// the list, never by key alone.
        /// </summary>
        private static readonly DictionarySlim<int, List<Subscription>> bucketIDToSubscriptionsMap;
        // used to guide cleanup threshold
        private static int subscriptionsCount;
        /// <summary>
        /// Registered once with CleanupManager in the static constructor; AddChangedSink asks it
        /// for a sweep when the threshold is reached.
        /// </summary>
        private static readonly OurCleanupSource cleanupSource;
        private const int cleanupThresholdIncrement = 256;
        /// <summary>
        /// Subscription count at which the next cleanup is requested. It starts at 256; the 256th
        /// add requests cleanup and raises it to 512. If the sweep then leaves 40 live entries,
        /// OnPerformCleanup resets it to 296.
        /// </summary>
        private static int cleanupThreshold;

        static ChangeNotificationManager()
        {
            sync = new object();
            bucketIDToSubscriptionsMap = new DictionarySlim<int, List<Subscription>>();
            cleanupThreshold = cleanupThresholdIncrement;
            cleanupSource = new OurCleanupSource();
            CleanupManager.AddCleanupSource(cleanupSource);
        }

        /// <summary>
        /// Throws when either argument is null, and when the caller is not on the source's
        /// dispatcher thread, or on the sink's thread if the sink is a DispatcherObject.
        /// </summary>
        private static void Verify(Freezable source, IObjectChangedSink sink)
        {
            Validate.Begin()
                .IsNotNull(source, nameof(source))
                .IsNotNull(sink, nameof(sink))
                .Check();

            source.VerifyAccess();

            if (sink is DispatcherObject dispatcherObject)
            {
                dispatcherObject.VerifyAccess();
            }
        }

        /// <summary>
        /// RuntimeHelpers.GetHashCode ignores any GetHashCode override, so the bucket stays the
        /// same for the object's lifetime even if its contents change.
        /// </summary>
        private static int GetBucketID(Freezable source)
        {
            return RuntimeHelpers.GetHashCode(source);
        }

        /// <summary>
        /// Returns false and registers nothing when the source is already frozen, because a frozen
        /// Freezable never changes. Otherwise it records the subscription first and then attaches
        /// the handler, returning true.
        /// </summary>
        public static bool AddChangedSink(Freezable source, IObjectChangedSink sink, object rootedSinkContext)
        {
            Verify(source, sink);

            if (source.IsFrozen)
            {
                return false;
            }

            // Weak handles keep the map from rooting the source or the sink.
            GCHandleT<Freezable> weakSource = GCHandleT<Freezable>.Alloc(source, GCHandleType.Weak);
            GCHandleT<IObjectChangedSink> weakSink = GCHandleT<IObjectChangedSink>.Alloc(sink, GCHandleType.Weak);

            // The closure holds the source and rootedSinkContext strongly and reaches the sink
            // only through its weak handle. Once the sink is collected, the next Changed event
            // calls RemoveChangedSink with a null sink. That call hits the dead-sink branch, which
            // detaches the handler and frees the entry.
            EventHandler handler = (sender, e) =>
            {
                IObjectChangedSink sinkObj = weakSink.Target;
                if (sinkObj == null)
                {
                    RemoveChangedSink(source, null, rootedSinkContext);
                }
                else
                {
                    // A source implementing IDeliverChangedEvent chooses how the sink is notified,
                    // for example through ChangedEventSource.OnDeliverChangedEvent.
                    if (source is IDeliverChangedEvent )
                    {
                        ((IDeliverChangedEvent)source).DeliverChangedEvent(sinkObj, rootedSinkContext);
                    }
                    else
                    {
                        sinkObj.OnObjectChanged(source, rootedSinkContext);
                    }
                } 
            };

            // The handler is held weakly here; it stays alive because source.Changed references
            // it, so it only dies together with the source.
            GCHandleT<EventHandler> weakHandler = GCHandleT<EventHandler>.Alloc(handler, GCHandleType.Weak);
            Subscription sub = new Subscription(weakSource, weakSink, rootedSinkContext, weakHandler);
            int bucketID = GetBucketID(source);

            lock (sync)
            {
                if (!bucketIDToSubscriptionsMap.TryGetValue(bucketID, out var sinkList))
                {
                    sinkList = new List<Subscription>();
                    bucketIDToSubscriptionsMap.Add(bucketID, sinkList);
                }

                sinkList.Add(sub);
                ++subscriptionsCount;

                // Uses >= rather than ==, so a count that is already past the threshold still
                // triggers cleanup on the next add.
                if (subscriptionsCount >= cleanupThreshold)
                {
                    cleanupSource.RequestCleanup();
                    cleanupThreshold += cleanupThresholdIncrement;
                }
            }

            // Attached outside the lock, after the entry is recorded, so a Changed event raised at
            // once already finds the subscription in the map.
            source.Changed += handler;
            return true;
        }

        /// <summary>
        /// Scans the source's bucket backwards so that RemoveAt never shifts an entry that has not
        /// been visited yet. Dead entries met on the way are pruned as a side effect. It returns
        /// true only when an entry matches source, sink and context by reference and the source is
        /// not frozen; it then returns immediately and leaves the rest of the bucket unscanned.
        /// </summary>
        public static bool RemoveChangedSink(Freezable source, IObjectChangedSink sink, object rootedSinkContext)
        {
            Validate.IsNotNull(source, nameof(source));

            int bucketID = GetBucketID(source);

            lock (sync)
            {
                if (!bucketIDToSubscriptionsMap.TryGetValue(bucketID, out var sinkList))
                {
                    return false;
                }

                for (int i = sinkList.Count - 1; i >= 0; --i)
                {
                    Subscription sub = sinkList[i];
                    Freezable subSource = sub.WeakSource.Target;
                    IObjectChangedSink subSink = sub.WeakSink.Target;
                    EventHandler subHandler = sub.WeakHandler.Target;
                    object subSinkContext = sub.SinkContext;

                    // The source or the handler is gone, so there is nothing left to detach; only
                    // the handles are freed.
                    if (subSource == null || subHandler == null)
                    {
                        // Remove stale entries
                        sub.Dispose();
                        sinkList.RemoveAt(i);
                        --subscriptionsCount;
                    }
                    else if (subSource != null && subSink == null && subHandler != null)
                    {
                        subSource.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                                         new Action(() =>
                                                         {
                                                             if (!subSource.IsFrozen)
                                                             {
                                                                 subSource.Changed -= subHandler;
                                                             }
                                                         }));
                        sub.Dispose();
                        sinkList.RemoveAt(i);
                        --subscriptionsCount;
                    }
                    else if (object.ReferenceEquals(source, subSource) && object.ReferenceEquals(sink, subSink) && rootedSinkContext == subSinkContext)
                    {
                        sub.Dispose();
                        sinkList.RemoveAt(i);
                        --subscriptionsCount;

                        // For a frozen source the entry is still removed, but the handler stays
                        // attached and the scan continues.
                        if (subHandler != null && !subSource.IsFrozen)
                        {
                            subSource.Changed -= subHandler;
                            return true;
                        }
                    }
                }

                // Drops an emptied bucket so the map does not keep growing with dead keys.
                if (sinkList.Count == 0)
                {
                    bucketIDToSubscriptionsMap.Remove(bucketID);
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the same two pruning rules as RemoveChangedSink to every bucket, without
        /// matching any particular sink. Emptied bucket keys are gathered and removed only after
        /// the loop, rather than during enumeration of the map.
        /// </summary>
        private static void CleanSubscriptions()
        {
            lock (sync)
            {
                List<int> removeKeys = null;

                foreach (KeyValuePair<int, List<Subscription>> bucketPair in bucketIDToSubscriptionsMap)
                {
                    int bucketID = bucketPair.Key;
                    List<Subscription> sinkList = bucketPair.Value;

                    for (int i = sinkList.Count - 1; i >= 0; i--)
                    {
                        Subscription sub = sinkList[i];
                        Freezable subSource = sub.WeakSource.Target;
                        IObjectChangedSink subSink = sub.WeakSink.Target;
                        EventHandler subHandler = sub.WeakHandler.Target;

                        if (subSource == null || subHandler == null)
                        {
                            // Remove stale entries
                            sub.Dispose();
                            sinkList.RemoveAt(i);
                            --subscriptionsCount;
                        }
                        else if (subSource != null && subSink == null && subHandler != null)
                        {
                            subSource.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                                                             new Action(() =>
                                                             {
                                                                 if (!subSource.IsFrozen)
                                                                 {
                                                                     subSource.Changed -= subHandler;
                                                                 }
                                                             }));
                            sub.Dispose();
                            sinkList.RemoveAt(i);
                            --subscriptionsCount;
                        }
                    }

                    if (sinkList.Count == 0)
                    {
                        if (removeKeys == null)
                        {
                            removeKeys = new List<int>();
                        }

                        removeKeys.Add(bucketID);
                    }
                }

                if (removeKeys != null)
                {
                    foreach (int bucketID in removeKeys)
                    {
                        bucketIDToSubscriptionsMap.Remove(bucketID);
                    }
                }
            }
        }

        /// <summary>
        /// Dispose frees all three handles. Every caller removes the entry from its list right
        /// after disposing it, so each entry is disposed once.
        /// </summary>
        private struct Subscription : IDisposable
        {
            private GCHandleT<Freezable> weakSource;
            private GCHandleT<IObjectChangedSink> weakSink;
            private object sinkContext;
            private GCHandleT<EventHandler> weakHandler;

            public GCHandleT<Freezable> WeakSource
            {
                get
                {
                    return weakSource;
                }
            }

            public GCHandleT<IObjectChangedSink> WeakSink
            {
                get
                {
                    return weakSink;
                }
            }

            public object SinkContext
            {
                get
                {
                    return sinkContext;
                }
            }

            public GCHandleT<EventHandler> WeakHandler
            {
                get
                {
                    return weakHandler;
                }
            }

            public Subscription(GCHandleT<Freezable> weakSource, GCHandleT<IObjectChangedSink> weakSink, object sinkContext, GCHandleT<EventHandler> weakHandler)
            {
                this.weakSource = weakSource;
                this.weakSink = weakSink;
                this.sinkContext = sinkContext;
                this.weakHandler = weakHandler;
            }

            public void Dispose()
            {
                this.weakSource.Free();
                this.weakSink.Free();
                this.weakHandler.Free();
            }
        }

        private sealed class OurCleanupSource
            : CleanupSource
        {
            public OurCleanupSource()
                : base()
            {
            }

            /// <summary>
            /// Runs the sweep and bases the next threshold on the live count left after it, so
            /// thresholds follow the real size instead of only rising.
            /// </summary>
            protected override void OnPerformCleanup()
            {
                lock (sync)
                {
                    int oldSubscriptionsCount = subscriptionsCount;
                    CleanSubscriptions();
                    int newSubscriptionsCount = subscriptionsCount;
                    cleanupThreshold = newSubscriptionsCount + cleanupThresholdIncrement;
                }
            }
        }
    }
}
