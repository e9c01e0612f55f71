/*
 * Provides a factory and a forwarding proxy for TGA file type objects. The factory casts the given
 * object reference to ITgaFileType and wraps it, so passing any other kind of object throws
 * InvalidCastException. The proxy verifies at construction that the wrapped object is not
 * disposed. Each property and method then checks that the proxy is not disposed before forwarding
 * to InnerRef and returning its result unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class ITgaFileTypeProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Valid only for objects that implement ITgaFileType; any other object fails this
            // cast.
            return new ITgaFileTypeProxy((ITgaFileType)objectRef, proxyOptions);
        }
    }

    internal sealed class ITgaFileTypeProxy
        : ObjectRefProxy<ITgaFileType>,
          ITgaFileType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITgaFileTypeProxy(ITgaFileType objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // A proxy is never created over an object that is already disposed.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public IFileTypeHost Host
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Host, Info and IsBuiltIn come straight from the inner object once the disposal
                // check passes.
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
            // Loaders and savers come straight from the inner object, and the proxy adds only the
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
            // The same disposal check as the public members runs before forwarding.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
