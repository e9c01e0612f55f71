/*
 * Maps a raw COM pointer to a managed transform object, for both plain wrappers and proxies.
 * D2D1DrawTransform is tried first and D2D1Transform is the fallback, and the first candidate that
 * returns non-null wins.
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
    internal sealed class PaintDotNet_Direct2D1_ITransform_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            // The cast gives the ?? expression the common IObjectRef? type, since the two
            // candidates are different classes. If D2D1DrawTransform.TryCreate returns null,
            // D2D1Transform.TryCreate is tried, and null from both comes back as null.
            return (IObjectRef?)PaintDotNet.Direct2D1.D2D1DrawTransform.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1Transform.TryCreate((IUnknown*)pUnknown);
        }

        public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            // Tries the same two classes in the same order as TryCreateWrapper, forwarding
            // innerRef and proxyOptions to each.
            return PaintDotNet.Direct2D1.D2D1DrawTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1Transform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
