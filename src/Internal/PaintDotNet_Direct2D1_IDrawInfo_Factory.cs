/*
 * Maps a raw COM interface pointer to a D2D1DrawInfo wrapper, or wraps an existing object
 * reference in a proxy, by handing both calls to that type's own TryCreate methods.
 */
namespace Internal;
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

internal sealed class PaintDotNet_Direct2D1_IDrawInfo_Factory : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // The cast only retypes the pointer, and a null from TryCreate passes straight back.
        return PaintDotNet.Direct2D1.D2D1DrawInfo.TryCreate((IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Direct2D1.D2D1DrawInfo.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
    }
}
