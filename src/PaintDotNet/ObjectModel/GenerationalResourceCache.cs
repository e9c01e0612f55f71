/*
 * Caches resources made by IResourceProvider objects, keyed by ResourceID, and ages them out by
 * generation. Each entry sits in the entries map and in exactly one of six generation maps, which
 * are held in a deque with the oldest at the front. Creating or finding a resource places its
 * entry in the newest generation. TrimOldestResources disposes everything in the oldest generation
 * and reuses that emptied map as the newest. All of this state is guarded by the Sync lock.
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
        /// With six generations, an entry created just before a trim survives the next five trims
        /// and is disposed by the sixth, unless a lookup moves it to the newest generation first.
        /// </summary>
        private const int generationsCount = 6;

        private const QueueSide oldestGenerationQSide = QueueSide.Front;
        private const QueueSide newestGenerationQSide = QueueSide.Back;
        private DictionarySlim<ResourceID, Entry>? entries;
        private Deque<DictionarySlim<ResourceID, Entry>>? generations;

        // Contains all of the resource references owned by this cache that
        // have not been disposed.
        private HashSet<IObjectRef>? resourcesSet;

        internal GenerationalResourceCache(IResourceCacheHost host)
            : base(host)
        {
            this.entries = new();

            this.generations = new(
                generationsCount);

            // The deque is filled up front, so Peek on either side always finds a generation map.
            for (int i = 0; i < generationsCount; ++i)
            {
                this.generations.Enqueue(new());
            }

            this.resourcesSet = new(
                ReferenceEqualityComparer<IObjectRef>.Instance);

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (Sync)
                {
                    // Each Entry's Dispose frees the resource it holds, so passing every entry to
                    // FreeItemsAsync releases all cached resources.
                    DisposableUtil.FreeItemsAsync(this.entries?.Values);
                    this.entries = null;
                    this.generations = null;
                    this.resourcesSet = null;
                }
            }

            base.Dispose(disposing);
        }

        public override void TrimOldestResources()
        {
            VerifyNotDisposed();

            lock (Sync)
            {
                var oldestGeneration = this.generations!.Peek(oldestGenerationQSide);

                foreach (var entry in oldestGeneration.Values)
                {
                    entry.VerifyNotDisposed();
                    // The resource must still be tracked here, which keeps resourcesSet in step
                    // with the entries.
                    Validate.IsTrue(this.resourcesSet!.Remove(entry.Resource), "removed");
                    entry.Resource.Dispose();
                    this.entries!.Remove(entry.ResourceID);
                }

                oldestGeneration.Clear();

                // Moving the emptied front map to the back makes every other generation one step
                // older without allocating a new map.
                this.generations!.Enqueue(
                    this.generations.Dequeue(oldestGenerationQSide),
                    newestGenerationQSide);
            }
        }

        public override IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            Validate.IsNotNull(resourceProvider);
            VerifyNotDisposed();

            lock (Sync)
            {
                // The lookup takes the Sync lock again, which a C# lock allows. On a hit it
                // refreshes the entry's version and moves it to the newest generation.
                var existingRef = TryGetCachedResource(resourceProvider, interfaceType);

                if (existingRef is not null)
                {
                    return ValidateRef(existingRef, interfaceType);
                }
                else
                {
                    var newestGeneration = this.generations!.Peek(newestGenerationQSide);
                    var resourceID = resourceProvider.ResourceID;
                    var version = resourceProvider.ResourceVersion;
                    var resource = resourceProvider.CreateResource(this);
                    ValidateRef(resource, interfaceType);

                    Validate.IsTrue(this.resourcesSet!.Add(resource), "added");

                    var entry = new Entry(
                        resourceID,
                        version,
                        resource,
                        newestGeneration);

                    this.entries!.Add(resourceID, entry);
                    newestGeneration.Add(resourceID, entry);

                    return resource;
                }
            }
        }

        public override IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            Validate.IsNotNull(resourceProvider);
            VerifyNotDisposed();

            var resourceID = resourceProvider.ResourceID;
            var version = resourceProvider.ResourceVersion;

            lock (Sync)
            {
                if (this.entries!.TryGetValue(resourceID, out var entry))
                {
                    var existingResource = entry.Resource;
                    ValidateRef(existingResource, interfaceType);
                    var existingVersion = entry.ResourceVersion;

                    IObjectRef updatedResource;

                    // Example: if the entry holds version 3 and the provider reports 4, the
                    // resource is updated in place when CanUpdateResource allows it. Otherwise the
                    // old resource is disposed and a new one is created.
                    if (existingVersion == version)
                    {
                        updatedResource = existingResource;
                    }
                    else if (resourceProvider.CanUpdateResource(existingResource, existingVersion))
                    {
                        resourceProvider.UpdateResource(
                            this,
                            existingResource,
                            existingVersion);

                        updatedResource = existingResource;
                    }
                    else
                    {
                        existingResource.Dispose();
                        updatedResource = resourceProvider.CreateResource(this);
                    }

                    ValidateRef(updatedResource, interfaceType);
                    // Remove runs before Add because a reused resource is the same reference, and
                    // adding it first would fail since it is already in the set.
                    Validate.IsTrue(this.resourcesSet!.Remove(existingResource), "removed");
                    Validate.IsTrue(this.resourcesSet!.Add(updatedResource), "added");

                    entry.ResourceVersion = version;
                    entry.Resource = updatedResource;

                    var newestGeneration = this.generations!.Peek(newestGenerationQSide);

                    // A hit resets the entry's age by moving it from its current generation to the
                    // newest one, unless it is already there.
                    if (!ReferenceEquals(entry.Generation, newestGeneration))
                    {
                        entry.Generation.Remove(resourceID);
                        newestGeneration.Add(resourceID, entry);
                        entry.Generation = newestGeneration;
                    }

                    return updatedResource;
                }
            }

            return null;
        }

        /// <summary>
        /// Links a ResourceID to its current resource, the version that resource was built for, and
        /// the generation map that holds it. Generation must always name the map that contains this
        /// entry.
        /// </summary>
        private sealed class Entry
            : Disposable
        {
            private IObjectRef resource;

            public ResourceID ResourceID { get; }

            public long ResourceVersion
            {
                get;
                set;
            }

            public IObjectRef Resource
            {
                get => this.resource;
                set => this.resource = value;
            }

            public DictionarySlim<ResourceID, Entry> Generation
            {
                get;
                set;
            }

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

            /// <summary>
            /// The resource is the only thing an Entry owns, so disposing the entry is how the
            /// cache releases it.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.resource, disposing);
                base.Dispose(disposing);
            }
        }
    }
}
