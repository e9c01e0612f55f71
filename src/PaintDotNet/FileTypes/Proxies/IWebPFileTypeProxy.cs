/*
 * Provides a factory and a forwarding proxy for WebP file type objects. The factory casts the
 * supplied object reference to IWebPFileType and wraps it, so an object of another kind throws
 * InvalidCastException. The proxy checks at construction that the wrapped object is not disposed.
 * Then each property and method verifies that the proxy is not disposed before forwarding to
 * InnerRef and returning whatever it returns.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IWebPFileTypeProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Valid only for objects that implement IWebPFileType; other objects fail this cast.
            return new IWebPFileTypeProxy((IWebPFileType)objectRef, proxyOptions);
        }
    }

    internal sealed class IWebPFileTypeProxy
        : ObjectRefProxy<IWebPFileType>,
          IWebPFileType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IWebPFileTypeProxy(IWebPFileType objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Refuses to wrap an object that is already disposed, so failures show up at proxy
            // creation.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public IFileTypeHost Host
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Host, Info and IsBuiltIn pass through from the inner object after the disposal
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
            // The loader and saver come from the inner object unchanged; only the disposal check
            // is added.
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
            // The disposal check runs before forwarding, matching the public members.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
