/*
 * Runs a deferred garbage collection, at the strongest level requested since the last run,
 * whenever OnPerformCleanup is invoked. Any thread can raise the pending level through
 * SetNextCleanupMode. Cleanup takes that level and resets it under the shared lock, then collects
 * outside the lock.
 */
using System;
using System.Runtime;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Runtime
{
    internal sealed class GCCollectCleanupSource
        : CleanupSource
    {
        private CleanupMode nextCleanupMode = default;
        private readonly object sync = new object();

        public GCCollectCleanupSource()
        {
        }

        public void SetNextCleanupMode(CleanupMode cleanupMode)
        {
            lock (this.sync)
            {
                // Keeps the mode with the larger underlying integer, so a weaker request made
                // later never replaces a stronger pending one.
                this.nextCleanupMode = (CleanupMode)Math.Max((int)this.nextCleanupMode, (int)cleanupMode);
            }
        }

        protected override void OnPerformCleanup()
        {
            this.Cleanup();
        }

        private void Cleanup()
        {
            CleanupMode cleanupMode;
            // Reading and resetting under one lock means a request that arrives during the
            // collection is kept for the next run instead of being lost.
            lock (this.sync)
            {
                cleanupMode = this.nextCleanupMode;
                this.nextCleanupMode = CleanupMode.Normal;
            }

            switch (cleanupMode)
            {
                case CleanupMode.Normal:
                    break;

                case CleanupMode.IncludeGC:
                    Collect();
                    break;

                case CleanupMode.IncludeFullGC:
                    FullCollect(false);
                    break;

                case CleanupMode.IncludeFullGCAndLohCompaction:
                    FullCollect(true);
                    break;
            }
        }

        private static void Collect()
        {
            using (Systrace.BeginEvent("Collect"))
            {
                using (Systrace.BeginEvent("GC::Collect"))
                {
                    // Collects generations up to one below the maximum (gen 1 when MaxGeneration
                    // is 2), as a blocking collection without compaction.
                    GC.Collect(Math.Max(0, GC.MaxGeneration - 1), GCCollectionMode.Forced, true, false);
                }

                using (Systrace.BeginEvent("GC::WaitForPendingFinalizers"))
                {
                    GC.WaitForPendingFinalizers();
                }
            }
        }

        private static void FullCollect(bool enableLohCompaction)
        {
            using (Systrace.BeginEvent(enableLohCompaction ? "FullCollectWithLohCompaction" : "FullCollect"))
            {
                // Runs one blocking, compacting full collection per generation (three passes when
                // MaxGeneration is 2), waiting for finalizers after each pass so objects released
                // by finalizers can be reclaimed by a later pass.
                for (int generation = 0; generation <= GC.MaxGeneration; ++generation)
                {
                    using (Systrace.BeginEvent("GC::Collect"))
                    {
                        // CompactOnce applies to the next blocking full collection and then
                        // resets; when MaxGeneration is 2 it is set just before the second pass.
                        if (generation == GC.MaxGeneration - 1 && enableLohCompaction)
                        {
                            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                        }

                        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true, true);
                    }

                    using (Systrace.BeginEvent("GC::WaitForPendingFinalizers"))
                    {
                        GC.WaitForPendingFinalizers();
                    }
                }
            }
        }
    }
}
