using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteFontList2 and is the base of DWriteFontFamily2. Its members are those
/// of DWriteFontList.
/// </summary>
[ComObjectRefImpl<IDWriteFontList2>]
internal unsafe class DWriteFontList2
    : DWriteFontList
{
    /// <summary>
    /// IDWriteFontList2 begins with the methods of IDWriteFontList, so the pointer serves the base class as it is.
    /// </summary>
    public DWriteFontList2(IDWriteFontList2* pObject)
        : base((IDWriteFontList*)pObject)
    {
    }

    internal static DWriteFontList2 Create(IDWriteFontList2* pObject)
    {
        return new DWriteFontList2(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static new DWriteFontList2? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontList2> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontList2>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontList2* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontList2Proxy(innerRef, pObject, proxyOptions);
    }

    internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontList2> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontList2>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }
}
