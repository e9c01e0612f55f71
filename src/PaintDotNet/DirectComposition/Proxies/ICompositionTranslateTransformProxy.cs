#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectComposition.Proxies
{
    /// <summary>
    /// Represents a <see cref="ICompositionTranslateTransform"/> that is also a proxy for
    ///  another underlying value.
    /// </summary>
    internal sealed class ICompositionTranslateTransformProxy
        : ObjectRefProxy<ICompositionTranslateTransform>,
          ICompositionTranslateTransform
    {
        /// <summary>
        /// Checks the wrapped object in the constructor, so a proxy is never built around an object
        /// that has already been released; the base constructor runs first and has already stored
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompositionTranslateTransformProxy(
            ICompositionTranslateTransform objectRef,
            ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
            // Fails at construction time rather than on the first forwarded call.
            objectRef.VerifyNotDisposed();

        }
    }
}
