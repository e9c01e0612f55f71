/*
 * Builds and defines a proxy for IResourceTexture. CreateProxy casts the incoming IObjectRef and
 * wraps it. Update calls VerifyNotDisposed on the proxy and then passes the dimension count,
 * optional extents, data and strides to the wrapped texture.
 */
namespace PaintDotNet.Direct2D1.Proxies
{
    using System.Runtime.CompilerServices;
    using ComponentModel;

    internal sealed class IResourceTextureProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws for a non-null object of another type.
            return new IResourceTextureProxy((IResourceTexture)objectRef, proxyOptions);
        }
    }
}
namespace PaintDotNet.Direct2D1.Proxies
{
    using System;
    using System.Runtime.CompilerServices;
    using ComponentModel;

    internal sealed class IResourceTextureProxy
        : ObjectRefProxy<IResourceTexture>,
          IResourceTexture
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IResourceTextureProxy(
            IResourceTexture objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// extents is a nullable struct passed with in, and a null value is forwarded as null. No
        /// check here ties dimensions to the size of data or dataStrides.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Update(int dimensions, in ResourceTextureExtents? extents, ExtentPtr<byte> data, ResourceTextureStrides dataStrides)
        {
            VerifyNotDisposed();
            InnerRef.Update(dimensions, in extents, data, dataStrides);
        }

        /// <summary>
        /// Obsolete as an error, so no source can call it; the body forwards through a cast because
        /// the inner member is explicit.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Interface calls pass through the public Update, so they get the same check before
        /// reaching the texture.
        /// </summary>
        void IResourceTexture.Update(int dimensions, in ResourceTextureExtents? extents, ExtentPtr<byte> data, ResourceTextureStrides dataStrides)
        {
            Update(dimensions, in extents, data, dataStrides);
        }
    }
}
