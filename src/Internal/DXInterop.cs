/*
 * Factories that turn a raw IUnknown pointer into a managed wrapper or proxy for one interface,
 * with one class per interface. Each method passes the pointer to one or more TryCreate or
 * TryCreateProxy candidates and returns the first non-null result. It returns null when no
 * candidate accepts the pointer. Where several candidates are listed, their order decides which
 * wrapper a pointer gets when more than one would accept it.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;

namespace Internal;

/// <summary>
/// Accepts a pointer that any of three visual wrappers can take, so this is the widest factory of
/// the visual group.
/// </summary>
internal sealed class PaintDotNet_DirectComposition_ICompositionVisual2_Factory
    : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Candidates are tried as Visual3, then Debug, then Visual2. The cast on the first operand
        // gives the ?? chain a common IObjectRef? type, because each TryCreate returns its own
        // class.
        return DCompositionVisual3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown)
            ?? (IObjectRef?)DCompositionVisualDebug.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown)
            ?? DCompositionVisual2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        // Uses the same candidate order as TryCreateWrapper, so the wrapper and the proxy for a
        // given pointer come from the same candidate.
        return DCompositionVisual3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? DCompositionVisualDebug.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? DCompositionVisual2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Only Visual3 is accepted here. A pointer that only the Debug or Visual2 wrappers could take
/// yields null.
/// </summary>
internal sealed class PaintDotNet_DirectComposition_ICompositionVisual3_Factory
    : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        return DCompositionVisual3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return DCompositionVisual3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Accepts Visual3 or Debug but, unlike the ICompositionVisual2 factory, never falls back to
/// Visual2.
/// </summary>
internal sealed class PaintDotNet_DirectComposition_ICompositionVisualDebug_Factory
    : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        return DCompositionVisual3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown)
            ?? (IObjectRef?)DCompositionVisualDebug.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return DCompositionVisual3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
            ?? DCompositionVisualDebug.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Single-candidate factory that yields null whenever WICPixelFormatInfo2 cannot wrap the pointer.
/// </summary>
internal sealed class PaintDotNet_Imaging_IPixelFormatInfo2_Factory
    : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        return WICPixelFormatInfo2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return WICPixelFormatInfo2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}
