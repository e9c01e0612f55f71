/*
 * Caches resources through a LooseObjectRefCache whose keys pair a provider's ResourceID with its
 * ResourceVersion. Lookups and creation go straight to that inner cache. New values come from the
 * base class's CreateResource, which asks the provider to build one with this cache. Because the
 * version is part of the key, a provider whose version changes maps to a new key and gets a fresh
 * resource rather than an updated one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ObjectModel
{
    internal sealed class LooseResourceCache
        : ResourceCache
    {
        private RefCacheImpl? cache;
        private ILooseReferenceAllocator? looseRefAllocator;

        public LooseResourceCache(IResourceCacheHost host, ILooseReferenceAllocator looseRefAllocator)
            : this(host, null, looseRefAllocator)
        {
        }

        public LooseResourceCache(IResourceCacheHost host, string? name, ILooseReferenceAllocator looseRefAllocator)
            : base(host)
        {
            this.Name = name;
            // This must be set before the inner cache is built, because the RefCacheImpl
            // constructor reads it from the owner.
            this.looseRefAllocator = looseRefAllocator;

            this.cache = new(name, this, null);

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.cache, disposing);
            this.looseRefAllocator = null;
            base.Dispose(disposing);
        }

        public string? Name { get; }

        public override IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            if (this.cache!.TryGet(resourceProvider, out var resource))
            {
                return ValidateRef(resource, interfaceType);
            }

            return null;
        }

        public override IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            return ValidateRef(this.cache!.Get(resourceProvider), interfaceType);
        }

        public override void TrimOldestResources()
        {
            // After disposal the cache field is null, so trimming then does nothing.
            var cache = this.cache;
            if (cache is null)
            {
                return;
            }

            cache.Trim();
        }

        private sealed class RefCacheImpl
            : LooseObjectRefCache<IResourceProvider, (ResourceID resourceID, long version), IObjectRef>
        {
            private LooseResourceCache? owner;

            public RefCacheImpl(string? name, LooseResourceCache owner, ObjectRefProxyOptions? wrapperOptions)
                : base(name, owner.looseRefAllocator!, wrapperOptions)
            {
                this.owner = owner;
                GC.SuppressFinalize(this);
            }

            protected override void Dispose(bool disposing)
            {
                this.owner = null;
                base.Dispose(disposing);
            }

            /// <summary>
            /// Example: a provider with ID [7] at version 2 gives the key ([7], 2). Raising its
            /// version to 3 gives a different key.
            /// </summary>
            protected override (ResourceID resourceID, long version) CreateKey(IResourceProvider keyProvider)
            {
                return (keyProvider.ResourceID, keyProvider.ResourceVersion);
            }

            protected override IObjectRef CreateValue(
                IResourceProvider keyProvider,
                (ResourceID resourceID, long version) key)
            {
                return this.owner!.CreateResource(keyProvider);
            }
        }
    }
}
