using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteFontCollection3, the version the IFontCollection factory names. Its
/// members are those of DWriteFontCollection.
/// </summary>
[ComObjectRefImpl<IDWriteFontCollection3>]
internal unsafe class DWriteFontCollection3
    : DWriteFontCollection
{
    /// <summary>
    /// IDWriteFontCollection3 begins with the methods of IDWriteFontCollection, so the pointer serves the base class as it is.
    /// </summary>
    public DWriteFontCollection3(IDWriteFontCollection3* pObject)
        : base((IDWriteFontCollection*)pObject)
    {
    }

    internal static DWriteFontCollection3 Create(IDWriteFontCollection3* pObject)
    {
        return new DWriteFontCollection3(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static new DWriteFontCollection3? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontCollection3> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontCollection3>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontCollection3* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontCollection3Proxy(innerRef, pObject, proxyOptions);
    }

    internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontCollection3> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontCollection3>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }
}
