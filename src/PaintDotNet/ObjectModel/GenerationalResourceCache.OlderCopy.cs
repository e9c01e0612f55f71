/*
 * Caches resources by ID in six generation buckets held in a deque, oldest at the front and newest
 * at the back, next to one lookup table of all entries. Each lookup hit or creation puts the entry
 * in the newest bucket. Each TrimOldestResources call disposes everything in the oldest bucket and
 * rotates that emptied bucket to the back. A resource not requested again is therefore disposed on
 * the sixth trim after its last use. All table access happens under the Sync lock.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;

namespace PaintDotNet.ObjectModel
{
    internal sealed class GenerationalResourceCache
        : ResourceCache
    {
        /// <summary>
        /// Holds one cached resource with the provider version it was built or updated for; each
        /// entry sits in the lookup table and in exactly one generation bucket.
        /// </summary>
        private sealed class Entry
            : Disposable
        {
            private IObjectRef resource;

            public ResourceID ResourceID { get; }
            public long ResourceVersion { get; set; }

            public IObjectRef Resource
            {
                get
                {
                    return this.resource;
                }

                set
                {
                    this.resource = value;
                }
            }

            /// <summary>
            /// Back-reference to the bucket holding this entry, so a lookup can remove it from that
            /// bucket directly instead of searching all six.
            /// </summary>
            public DictionarySlim<ResourceID, Entry> Generation { get; set; }

            public Entry(
                ResourceID resourceID,
                long version,
                IObjectRef resource,
                DictionarySlim<ResourceID, Entry> generation)
            {
                this.ResourceID = resourceID;
                this.ResourceVersion = version;
                this.Resource = resource;
                this.Generation = generation;
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.resource, disposing);
                base.Dispose(disposing);
            }
        }

        private const int generationsCount = 6;
        /// <summary>
        /// Front holds the oldest generation and back the newest; trimming and the move-to-newest
        /// step both depend on this pairing.
        /// </summary>
        private const QueueSide oldestGenerationQSide = QueueSide.Front;
        private const QueueSide newestGenerationQSide = QueueSide.Back;
 
        private DictionarySlim<ResourceID, Entry> entries;
        private Deque<DictionarySlim<ResourceID, Entry>> generations;

        internal GenerationalResourceCache(IResourceCacheHost host)
            : base(host)
        {
            this.entries = new DictionarySlim<ResourceID, Entry>();
            this.generations = new Deque<DictionarySlim<ResourceID, Entry>>(generationsCount);

            for (int i = 0; i < generationsCount; ++i)
            {
                this.generations.Enqueue(new DictionarySlim<ResourceID, Entry>());
            }

            // With finalization suppressed, Dispose(false) never runs from a finalizer, so cleanup
            // happens only through an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this.Sync)
                {
                    // The null-conditional covers a repeated Dispose, when entries has already
                    // been set to null.
                    DisposableUtil.FreeItemsAsync(this.entries?.Values);
                    this.entries = null;
                    this.generations = null;
                }
            }

            base.Dispose(disposing);
        }

        public override void TrimOldestResources()
        {
            lock (this.Sync)
            {
                // For example, a resource added to the newest bucket starts at index 5; each trim
                // shifts it one step toward the front, and the sixth trim finds it here and
                // disposes it.
                var oldestGen = this.generations.Peek(oldestGenerationQSide);

                foreach (var entry in oldestGen.Values)
                {
                    entry.Resource.Dispose();
                    this.entries.Remove(entry.ResourceID);
                }

                oldestGen.Clear();

                // The emptied bucket is reused as the new newest generation, which keeps the count
                // at six without allocating.
                var dqOldestGen = this.generations.Dequeue(oldestGenerationQSide);
                this.generations.Enqueue(dqOldestGen, newestGenerationQSide);
            }
        }

        public override IObjectRef GetCachedOrCreateResource(
            IResourceProvider resourceProvider,
            Type interfaceType)
        {
            Validate.IsNotNull(resourceProvider, nameof(resourceProvider));

            lock (this.Sync)
            {
                // TryGetCachedResource takes the same lock again, which works because lock is
                // reentrant for the owning thread; a hit there has already refreshed the version
                // and moved the entry to the newest bucket.
                IObjectRef resourceRef = this.TryGetCachedResource(resourceProvider, interfaceType);

                if (resourceRef is object)
                {
                    return ValidateRef(resourceRef, interfaceType);
                }

                var newestGen = this.generations.Peek(newestGenerationQSide);

                var resourceID = resourceProvider.ResourceID;
                var resourceVersion = resourceProvider.ResourceVersion;
                // On a miss a fresh resource is built and recorded in both the lookup table and
                // the newest bucket.
                var createdResourceRef = resourceProvider.CreateResource(this);

                var entry = new Entry(
                    resourceID,
                    resourceVersion,
                    createdResourceRef,
                    newestGen);

                this.entries.Add(resourceID, entry);
                newestGen.Add(resourceID, entry);

                return ValidateRef(createdResourceRef, interfaceType);
            }
        }

        public override IObjectRef TryGetCachedResource(
            IResourceProvider resourceProvider,
            Type interfaceType)
        {
            Validate.IsNotNull(resourceProvider, nameof(resourceProvider));

            var resourceID = resourceProvider.ResourceID;
            var resourceVersion = resourceProvider.ResourceVersion;

            lock (this.Sync)
            {
                if (this.entries.TryGetValue(resourceID, out var entry))
                {
                    var cachedResource = entry.Resource;
                    var cachedVersion = entry.ResourceVersion;
                    IObjectRef updatedResourceRef;

                    // Equal versions reuse the resource as is; otherwise an updatable resource is
                    // patched in place, and any other resource is disposed and rebuilt.
                    if (cachedVersion == resourceVersion)
                    {
                        updatedResourceRef = cachedResource;
                    }
                    else if (resourceProvider.CanUpdateResource(cachedResource, cachedVersion))
                    {
                        resourceProvider.UpdateResource(this, cachedResource, cachedVersion);

                        updatedResourceRef = cachedResource;
                    }
                    else
                    {
                        cachedResource.Dispose();

                        updatedResourceRef = resourceProvider.CreateResource(this);
                    }

                    // The entry always takes the provider's current version, so a later call with
                    // the same version takes the reuse path.
                    entry.ResourceVersion = resourceVersion;
                    entry.Resource = updatedResourceRef;

                    var newestGen = this.generations.Peek(newestGenerationQSide);

                    // This is a reference comparison; an entry already in the newest bucket stays
                    // there and is not added twice.
                    if (entry.Generation != newestGen)
                    {
                        entry.Generation.Remove(resourceID);
                        newestGen.Add(resourceID, entry);
                        entry.Generation = newestGen;
                    }

                    return ValidateRef(updatedResourceRef, interfaceType);
                }
            }

            // An unknown ID returns null without creating anything.
            return null;
        }
    }
}
