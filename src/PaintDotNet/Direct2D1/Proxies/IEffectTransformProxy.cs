/*
 * Wraps an IEffectTransform so that reading its Effect or Transform first checks that the proxy is
 * not disposed, then returns the wrapped object's value. A factory builds the proxy from an
 * untyped object reference by casting it.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IEffectTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IEffectTransformProxy((IEffectTransform)objectRef, proxyOptions);
    }

    internal sealed class IEffectTransformProxy
        : ObjectRefProxy<IEffectTransform>
        , IEffectTransform // Forward everything
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectTransformProxy(IEffectTransform objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped transform itself, so no proxy is built around one that is already
            // disposed.
            objectRef.VerifyNotDisposed();
        }

        public IDeviceEffect Effect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The effect is returned as the inner object gives it; the proxy does not wrap it.
                return InnerRef.Effect;
            }
        }

        public ITransformNode Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Transform;
            }
        }
    }
}
