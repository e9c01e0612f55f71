/*
 * Turns a raw COM pointer into a D2D1DrawingStateBlock1 wrapper or proxy, delegating the check and
 * the construction to that type's static TryCreate methods and returning their nullable result.
 */
namespace Internal;
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

internal sealed class PaintDotNet_Direct2D1_IDrawingStateBlock_Factory : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // The registered name says DrawingStateBlock, yet the wrapper used here is the
        // DrawingStateBlock1 type.
        return PaintDotNet.Direct2D1.D2D1DrawingStateBlock1.TryCreate((IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Direct2D1.D2D1DrawingStateBlock1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
    }
}
