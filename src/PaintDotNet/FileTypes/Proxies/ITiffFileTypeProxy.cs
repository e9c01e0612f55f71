/*
 * Provides a factory and a forwarding proxy for TIFF file type objects. The factory casts the
 * incoming object reference to ITiffFileType and wraps it, so an object of any other kind throws
 * InvalidCastException. The proxy confirms at construction that the wrapped object is not
 * disposed. After that, each property and method checks that the proxy is not disposed and then
 * forwards to InnerRef, returning its result unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class ITiffFileTypeProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Valid only for objects that implement ITiffFileType; anything else fails this cast.
            return new ITiffFileTypeProxy((ITiffFileType)objectRef, proxyOptions);
        }
    }

    internal sealed class ITiffFileTypeProxy
        : ObjectRefProxy<ITiffFileType>,
          ITiffFileType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITiffFileTypeProxy(ITiffFileType objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Construction fails for an object that is already disposed, so no proxy wraps a dead
            // object.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public IFileTypeHost Host
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Host, Info and IsBuiltIn are read from the inner object after the disposal
                // check.
                return InnerRef.Host;
            }
        }

        /// <inheritdoc/>
        public IFileTypeInfo Info
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Info;
            }
        }

        /// <inheritdoc/>
        public bool IsBuiltIn
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsBuiltIn;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLoader CreateLoader()
        {
            VerifyNotDisposed();
            // The loader and saver are created by the inner object; the proxy contributes only the
            // disposal check.
            return InnerRef.CreateLoader();
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeSaver CreateSaver()
        {
            VerifyNotDisposed();
            return InnerRef.CreateSaver();
        }

        /// <inheritdoc/>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The disposal check runs here before forwarding, as in the public members.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
