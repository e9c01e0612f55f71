/*
 * Resolves a raw COM pointer to a managed transform-node class chosen from eight candidates, for
 * both plain wrappers and proxies. Each candidate's static Try method is called in a fixed order
 * and the first non-null result is returned, with D2D1TransformNode last as the general fallback.
 * interfaceType is accepted but never used in the choice.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

#pragma warning disable IDE0060
#pragma warning disable CS9191
#pragma warning disable IDE0015
#pragma warning disable IDE0028
#pragma warning disable IDE0037
#pragma warning disable IDE0072

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ITransformNode_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // Order matters: ?? stops at the first non-null result, so a class placed earlier
            // shadows later ones for any pointer it accepts. For example, if D2D1DrawTransform and
            // D2D1Transform both return null but D2D1BoundsAdjustmentTransform accepts the
            // pointer, that wrapper is returned and the remaining five are never called. The
            // leading cast sets the whole chain's type to IObjectRef?.
            return (IObjectRef?)PaintDotNet.Direct2D1.D2D1DrawTransform.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1Transform.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1BoundsAdjustmentTransform.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1BlendTransform.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1BorderTransform.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1ConcreteTransform.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1OffsetTransform.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1TransformNode.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Mirrors TryCreateWrapper's eight candidates in the same order, passing innerRef, the
            // same pointer and proxyOptions to each. Null comes back only when all eight decline.
            return PaintDotNet.Direct2D1.D2D1DrawTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1Transform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1BoundsAdjustmentTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1BlendTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1BorderTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1ConcreteTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1OffsetTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1TransformNode.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
