/*
 * Forwards calls that set and read a document's color context and profile to the wrapped
 * IFileTypeDocumentColorContextProvider, and runs the proxy's VerifyNotDisposed before each call.
 * The constructor runs the same check on the wrapped object after passing it to the base class.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

#nullable enable

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeDocumentColorContextProviderProxy
        : ObjectRefProxy<IFileTypeDocumentColorContextProvider>, IFileTypeDocumentColorContextProvider
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeDocumentColorContextProviderProxy(
            IFileTypeDocumentColorContextProvider objectRef,
            ObjectRefProxyOptions proxyOptions
            )
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetColorContext(PaintDotNet.Imaging.IColorContext colorContext)
        {
            VerifyNotDisposed();
            InnerRef.SetColorContext(colorContext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IColorContext GetColorContext()
        {
            VerifyNotDisposed();
            return InnerRef.GetColorContext();
        }

        /// <summary>
        /// Returns the wrapped provider's result unchanged, including null, which the nullable
        /// IColorProfile? return type allows, so callers must handle a missing profile.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IColorProfile? TryGetColorProfile()
        {
            VerifyNotDisposed();
            return InnerRef.TryGetColorProfile();
        }
    }
}
