using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Animation.Proxies;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Animation;

/// <summary>
/// Wraps a native interpolator of the animation manager (one the manager made, or one of the
/// program's own interpolators seen through its COM wrapper). The program calls nothing on it: it
/// is handed to the transition factory, which builds a transition from it.
/// </summary>
[ComObjectRefImpl<IUIAnimationInterpolator>]
internal class UIAnimationInterpolator
    : ComObjectRef,
    IAnimationInterpolator
{
    public unsafe UIAnimationInterpolator(IUIAnimationInterpolator* pObject)
        : base((IUnknown*)pObject)
    {
    }

    internal static unsafe UIAnimationInterpolator Create(IUIAnimationInterpolator* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support IUIAnimationInterpolator.
    /// </summary>
    internal static unsafe UIAnimationInterpolator? TryCreate(IUnknown* pUnknown)
    {
        using var spTyped = default(ComPtr<IUIAnimationInterpolator>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationInterpolator>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IUIAnimationInterpolator* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new UIAnimationInterpolatorProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IUIAnimationInterpolator>);

        return pUnknown->QueryInterface(__uuidof<IUIAnimationInterpolator>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
