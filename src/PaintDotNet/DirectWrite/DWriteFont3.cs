using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteFont3, the version the IFont factory names. Its members are those of
/// DWriteFont.
/// </summary>
[ComObjectRefImpl<IDWriteFont3>]
internal unsafe class DWriteFont3
    : DWriteFont
{
    /// <summary>
    /// IDWriteFont3 begins with the methods of IDWriteFont, so the pointer serves the base class as it is.
    /// </summary>
    public DWriteFont3(IDWriteFont3* pObject)
        : base((IDWriteFont*)pObject)
    {
    }

    internal static DWriteFont3 Create(IDWriteFont3* pObject)
    {
        return new DWriteFont3(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static new DWriteFont3? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFont3> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFont3>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFont3* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFont3Proxy(innerRef, pObject, proxyOptions);
    }

    internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFont3> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFont3>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }
}
