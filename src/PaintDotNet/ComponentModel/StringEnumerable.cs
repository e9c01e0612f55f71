using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.ComponentModel;

// Wraps a native string enumerator (IEnumString) as an enumerable: each GetEnumerator works on a
// clone of the native enumerator, so enumerations are independent and start at the beginning.
[ComObjectRefImpl<IEnumString>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal class StringEnumerable
    : ComObjectRef,
    IStringEnumerable
{
    public unsafe StringEnumerable(IEnumString* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe IEnumerator<string> GetEnumerator()
    {
        VerifyNotDisposed();

        using ComPtr<IEnumString> spClone = default;
        ((IEnumString*)DangerousGetNativeObjectNoAddRef())->Clone(spClone.GetAddressOf()).ThrowOnError();
        GC.KeepAlive(this);

        spClone.Get()->Reset().ThrowOnError();

        // The enumerator takes its own reference to the clone.
        return new StringEnumerator(spClone);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    internal static unsafe StringEnumerable Create(IEnumString* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support IEnumString.
    /// </summary>
    internal static unsafe StringEnumerable? TryCreate(IUnknown* pUnknown)
    {
        using var spTyped = default(ComPtr<IEnumString>);

        return pUnknown->QueryInterface(__uuidof<IEnumString>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IEnumString* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new StringEnumerableProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IEnumString>);

        return pUnknown->QueryInterface(__uuidof<IEnumString>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
