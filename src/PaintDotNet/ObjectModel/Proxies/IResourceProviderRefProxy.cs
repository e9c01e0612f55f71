/*
 * Wraps an IResourceProviderRef in an ObjectRefProxy. The factory casts the incoming reference and
 * builds the proxy with the given options. Both properties and all three methods run the proxy's
 * VerifyNotDisposed first and then forward to InnerRef, passing arguments and results through
 * unchanged. The constructor checks the wrapped provider with VerifyNotDisposed when the proxy is
 * built.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ObjectModel.Proxies
{
    internal sealed class IResourceProviderRefProxyFactory : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException when objectRef is not an IResourceProviderRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IResourceProviderRefProxy((IResourceProviderRef)objectRef, proxyOptions);
    }

    internal sealed class IResourceProviderRefProxy
        : ObjectRefProxy<IResourceProviderRef>,
        IResourceProviderRef
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IResourceProviderRefProxy(IResourceProviderRef objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        #region IResourceProviderRef

        /// <summary>
        /// Property reads go through the disposed check too, so even ResourceID cannot be read
        /// through a disposed proxy.
        /// </summary>
        public ResourceID ResourceID
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ResourceID;
            }
        }

        public long ResourceVersion
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ResourceVersion;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CanUpdateResource(IObjectRef resource, long oldVersion)
        {
            VerifyNotDisposed();
            return InnerRef.CanUpdateResource(resource, oldVersion);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef CreateResource(IServiceProvider services)
        {
            VerifyNotDisposed();
            return InnerRef.CreateResource(services);
        }

        /// <summary>
        /// oldVersion is passed through as given; the proxy does not compare it with
        /// ResourceVersion.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
        {
            VerifyNotDisposed();
            InnerRef.UpdateResource(services, resource, oldVersion);
        }

        #endregion IResourceProviderRef
    }
}
