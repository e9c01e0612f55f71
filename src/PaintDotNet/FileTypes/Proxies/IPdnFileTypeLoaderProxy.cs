/*
 * Forwarding proxy for a PDN file type loader. The constructor checks that the wrapped loader is
 * not already disposed. Each member first checks that the proxy itself is not disposed, then
 * passes the call unchanged to InnerRef. Results are returned exactly as the inner loader produced
 * them, with no extra wrapping.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IPdnFileTypeLoaderProxy
        : ObjectRefProxy<IPdnFileTypeLoader>,
          IPdnFileTypeLoader
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPdnFileTypeLoaderProxy(IPdnFileTypeLoader objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Rejects an already disposed loader at construction instead of on first use.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public IFileType FileType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.FileType;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeDocument Load(Stream input)
        {
            VerifyNotDisposed();
            // Both Load overloads forward directly; the proxy adds only the disposal check.
            return InnerRef.Load(input);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeDocument Load(IFileTypeLoadContext context)
        {
            VerifyNotDisposed();
            return InnerRef.Load(context);
        }

        /// <inheritdoc/>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The same disposal check as the public members runs before forwarding.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IIccBitmapSource? TryLoadThumbnail(Stream stream)
        {
            VerifyNotDisposed();
            return InnerRef.TryLoadThumbnail(stream);
        }
    }
}
