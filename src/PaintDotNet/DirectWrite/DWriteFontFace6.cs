using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteFontFace6. Its members are those of DWriteFontFace5; DWriteFontFace7
/// derives from this and adds the paint reader members.
/// </summary>
[ComObjectRefImpl<IDWriteFontFace6>]
internal unsafe class DWriteFontFace6
    : DWriteFontFace5,
      IFontFace6
{
    /// <summary>
    /// IDWriteFontFace6 begins with the methods of IDWriteFontFace5, so the pointer serves the base class as it is.
    /// </summary>
    public DWriteFontFace6(IDWriteFontFace6* pObject)
        : base((IDWriteFontFace5*)pObject)
    {
    }

    internal static DWriteFontFace6 Create(IDWriteFontFace6* pObject)
    {
        return new DWriteFontFace6(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static new DWriteFontFace6? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontFace6> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFace6>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontFace6* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontFace6Proxy(innerRef, pObject, proxyOptions);
    }

    internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontFace6> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFace6>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }
}
