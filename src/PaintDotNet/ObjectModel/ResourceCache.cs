/*
 * Base for resource caches. It creates resources from providers, leaves storage and trimming to
 * subclasses, and serves as a service provider. Services are kept in a list that starts with the
 * cache itself, registered as IResourceCache. GetService may add interface references made by the
 * host, which the cache then owns and disposes, and the host itself is released on disposal.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;

namespace PaintDotNet.ObjectModel
{
    internal abstract class ResourceCache
        : RefTrackedObject,
          IResourceCacheController,
          IResourceCache,
          IServiceProvider
    {
        private IResourceCacheHost? host;
        private PooledArrayList<KeyValuePair<Type, IObjectRef>>? services;
        /// <summary>
        /// Holds only the references the host made, which this cache must dispose. The services
        /// list also contains the cache itself, which it must not dispose.
        /// </summary>
        private PooledArrayList<IObjectRef>? serviceRefs;

        protected ResourceCache(IResourceCacheHost host)
        {
            this.host = host;

            this.services = PooledArrayList<KeyValuePair<Type, IObjectRef>>.Get();

            this.services.Add(
                KeyValuePair.Create<Type, IObjectRef>(
                    typeof(IResourceCache),
                    this));

            this.serviceRefs = PooledArrayList<IObjectRef>.Get();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.services, disposing);

            if (disposing)
            {
                lock (Sync)
                {
                    if (this.serviceRefs is not null)
                    {
                        foreach (var serviceRef in this.serviceRefs)
                        {
                            serviceRef.Dispose();
                        }

                        this.serviceRefs.Dispose();
                        this.serviceRefs = null;
                    }
                }
            }
            else
            {
                // On the finalizer path the service references are not disposed here, only
                // dropped.
                this.serviceRefs = null;
            }

            DisposableUtil.Free(ref this.host, disposing);
            base.Dispose(disposing);
        }

        protected IResourceCacheHost? Host => this.host;

        public abstract void TrimOldestResources();

        public object GetService(Type serviceType)
        {
            Validate.IsNotNull(serviceType);
            VerifyNotDisposed();

            lock (Sync)
            {
                // loop #1 - look for exact matches for a service
                foreach (var kvp in this.services!)
                {
                    // An exact type match is checked first, so a registered interface finds its
                    // own entry before any broader match is tried.
                    if (kvp.Key == serviceType)
                    {
                        return kvp.Value;
                    }
                }

                // loop #2 - look for something that could instead be used
                foreach (var kvp in this.services!)
                {
                    // Example: a request for IServiceProvider has no exact key, but the cache
                    // itself, registered as IResourceCache, implements it and is returned here.
                    if (serviceType.IsAssignableFrom(kvp.Value.GetType()))
                    {
                        return kvp.Value;
                    }
                }

                // Only interface types deriving from IObjectRef are requested from the host. What
                // it makes is registered under the requested type, so the next request for that
                // type hits the first loop.
                if (typeof(IObjectRef).IsAssignableFrom(serviceType) &&
                    serviceType.IsInterface)
                {
                    var serviceRef = this.host!.TryCreateServiceRef(serviceType);

                    if (serviceRef is not null)
                    {
                        this.services.Add(
                            KeyValuePair.Create(
                                serviceType,
                                serviceRef));

                        this.serviceRefs!.Add(serviceRef);
                        return serviceRef;
                    }
                }
            }

            throw new KeyNotFoundException(serviceType.FullName);
        }

        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            Validate.IsNotNull(resourceProvider);
            // No caching happens here: every call asks the provider for a new resource and passes
            // this cache along.
            return resourceProvider.CreateResource(this);
        }

        public abstract IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType);

        public abstract IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType);

        protected static IObjectRef ValidateRef(IObjectRef objectRef, Type interfaceType)
        {
            // Checks that the reference has not been disposed and returns it unchanged, so callers
            // can check and return in one expression.
            objectRef.VerifyNotDisposed();
            return objectRef;
        }
    }
}
