/*
 * Wraps an IEffectImpl so that its three calls reach InnerRef, the implementation held by the
 * ObjectRefProxy<IEffectImpl> base. Because every call is forwarded, the wrapped object sees the
 * same sequence of calls that the proxy receives.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class EffectImplProxy
        : ObjectRefProxy<IEffectImpl>, IEffectImpl
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public EffectImplProxy(IEffectImpl objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The context and graph arguments are forwarded as they are; this proxy does not wrap or
        /// check them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Initialize(IEffectContext effectContext, ITransformGraph transformGraph) => InnerRef.Initialize(effectContext, transformGraph);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PrepareForRender(ChangeType changeType) => InnerRef.PrepareForRender(changeType);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetGraph(ITransformGraph transformGraph) => InnerRef.SetGraph(transformGraph);
    }
}
