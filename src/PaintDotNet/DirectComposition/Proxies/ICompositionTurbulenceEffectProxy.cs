#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectComposition.Proxies
{
    /// <summary>
    /// Represents a <see cref="ICompositionTurbulenceEffect"/> that is also a proxy for
    ///  another underlying value.
    /// </summary>
    internal sealed class ICompositionTurbulenceEffectProxy
        : ObjectRefProxy<ICompositionTurbulenceEffect>,
          ICompositionTurbulenceEffect
    {
        /// <summary>
        /// The proxy adds no members of its own, so validating in the constructor is its only
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICompositionTurbulenceEffectProxy(
            ICompositionTurbulenceEffect objectRef,
            ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
            // Throws for a released object before the proxy can be handed out.
            objectRef.VerifyNotDisposed();

        }
    }
}
