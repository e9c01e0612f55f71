#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectComposition.Proxies
{
    /// <summary>
    /// Represents a <see cref="ICompositionTranslateTransform3D"/> that is also a proxy for
    ///  another underlying value.
    /// </summary>
    internal sealed class ICompositionTranslateTransform3DProxy
        : ObjectRefProxy<ICompositionTranslateTransform3D>,
          ICompositionTranslateTransform3D
    {
        /// <summary>
        /// Like the 2D translate transform proxy, it validates the wrapped object before any call
        /// can be forwarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompositionTranslateTransform3DProxy(
            ICompositionTranslateTransform3D objectRef,
            ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
            // Rejects an already released object so the proxy never starts out wrapping something
            // unusable.
            objectRef.VerifyNotDisposed();

        }
    }
}
