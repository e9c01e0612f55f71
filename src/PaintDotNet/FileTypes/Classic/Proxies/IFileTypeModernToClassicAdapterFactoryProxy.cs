/*
 * Wraps an IFileTypeModernToClassicAdapterFactory in a proxy that checks for disposal before each
 * call. The factory class casts the incoming object reference and builds the proxy, and each proxy
 * member calls VerifyNotDisposed and then forwards the same call to InnerRef.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Classic.Proxies
{
    internal sealed class IFileTypeModernToClassicAdapterFactoryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The object reference must implement the adapter factory interface, otherwise this
            // cast throws.
            return new IFileTypeModernToClassicAdapterFactoryProxy((IFileTypeModernToClassicAdapterFactory)objectRef, proxyOptions);
        }
    }

    internal sealed class IFileTypeModernToClassicAdapterFactoryProxy
        : ObjectRefProxy<IFileTypeModernToClassicAdapterFactory>,
        IFileTypeModernToClassicAdapterFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeModernToClassicAdapterFactoryProxy(IFileTypeModernToClassicAdapterFactory objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        
            // Checks the wrapped object rather than the proxy, so a proxy can't be created around
            // an already disposed factory.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.FileType CreateModernToClassicAdapter()
        {
            // Each forwarding member follows this pattern: the proxy's own disposal check first,
            // then the same call on the wrapped object.
            this.VerifyNotDisposed();
            return this.InnerRef.CreateModernToClassicAdapter();
        }
        public IFileTypeHost Host
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.Host;
            }
        }
        public IFileTypeInfo Info
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.Info;
            }
        }
        public bool IsBuiltIn
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return InnerRef.IsBuiltIn;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLoader CreateLoader()
        {
            this.VerifyNotDisposed();
            return InnerRef.CreateLoader();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeSaver CreateSaver()
        {
            this.VerifyNotDisposed();
            return InnerRef.CreateSaver();
        }
        /// <summary>
        /// Marked obsolete as an error, so source that refers to this member directly won't
        /// compile; otherwise it checks disposal and forwards like the others.
        /// </summary>
        [Obsolete("", true)]
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void PaintDotNet.IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();
            ((PaintDotNet.IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }

    }
}
