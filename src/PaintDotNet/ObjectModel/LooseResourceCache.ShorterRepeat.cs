/*
 * Caches resources per provider, keyed by the provider's ResourceID together with its
 * ResourceVersion. Lookups go to the nested RefCacheImpl, which builds keys from providers and
 * calls back to the owning cache's CreateResource for new values. Every returned reference passes
 * through ValidateRef with the requested interface type. Dispose frees the inner cache and
 * releases the allocator.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using System;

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
            // This must be assigned before RefCacheImpl is constructed, because that constructor
            // passes owner.looseRefAllocator to its base; assigning later would pass null.
            this.looseRefAllocator = looseRefAllocator;
            this.cache = new RefCacheImpl(name, this, default);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.cache);
            this.looseRefAllocator = null;
            base.Dispose(disposing);
        }

        public string? Name { get; }

        /// <summary>
        /// Only looks up: on a miss it returns null rather than a reference, unlike
        /// GetCachedOrCreateResource.
        /// </summary>
        public override IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            if (this.cache.TryGet(resourceProvider, out IObjectRef? objRef))
            {
                return ValidateRef(objRef!, interfaceType);
            }
            else
            {
                return null;
            }
        }

        public override IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            return ValidateRef(this.cache.Get(resourceProvider), interfaceType);
        }

        public override void TrimOldestResources()
        {
            // The null-conditional call does nothing when cache is null, as it may be after
            // Dispose.
            this.cache?.Trim();
        }

        private sealed class RefCacheImpl
            : LooseObjectRefCache<IResourceProvider, (ResourceID, long), IObjectRef>
        {
            private LooseResourceCache? owner;

            public RefCacheImpl(string? name, LooseResourceCache owner, ObjectRefProxyOptions? wrapperOptions)
                : base(name, owner.looseRefAllocator!, wrapperOptions)
            {
                this.owner = owner;
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Dropping owner releases the back-reference from the inner cache to the outer one.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                this.owner = null;
                base.Dispose(disposing);
            }

            /// <summary>
            /// Including the version means a changed provider produces a new key; for example, (id,
            /// 3) after (id, 2), so the entry made for version 2 is not returned for version 3.
            /// </summary>
            protected override (ResourceID, long) CreateKey(IResourceProvider keyProvider)
            {
                return (keyProvider.ResourceID, keyProvider.ResourceVersion);
            }

            /// <summary>
            /// Value creation is delegated to the outer cache's CreateResource with the provider
            /// that produced the key.
            /// </summary>
            protected override IObjectRef CreateValue(IResourceProvider keyProvider, (ResourceID, long) key)
            {
                return this.owner!.CreateResource(keyProvider);
            }
        }
    }
}
