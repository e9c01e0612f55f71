using System;
using System.Collections;
using System.Collections.Generic;
using PaintDotNet.ComponentModel.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.ComponentModel;

// Wraps a native object enumerator (IEnumUnknown) as an enumerable: each GetEnumerator reads a
// clone of the native enumerator from the beginning, and hands out a new ref for each object,
// which the caller disposes.
[ComObjectRefImpl<IEnumUnknown>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal class ObjectRefEnumerable
    : ComObjectRef,
    IObjectRefEnumerable
{
    public unsafe ObjectRefEnumerable(IEnumUnknown* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe IEnumerator<IObjectRef> GetEnumerator()
    {
        VerifyNotDisposed();

        using ComPtr<IEnumUnknown> spClone = default;
        ((IEnumUnknown*)DangerousGetNativeObjectNoAddRef())->Clone(spClone.GetAddressOf()).ThrowOnError();
        GC.KeepAlive(this);

        spClone.Get()->Reset().ThrowOnError();

        List<IObjectRef> objectRefs = new();
        while (true)
        {
            IUnknown* pUnknown = null;
            uint fetched = 0;
            HRESULT hr = spClone.Get()->Next(1, &pUnknown, &fetched);
            hr.ThrowOnError();

            // S_FALSE with nothing fetched is the end of the list.
            if (hr != S.S_OK || fetched != 1)
            {
                break;
            }

            try
            {
                objectRefs.Add(ComObjectRef.CreateRef<IObjectRef>(pUnknown));
            }
            finally
            {
                // The ref takes its own reference; the one Next handed out is released.
                pUnknown->Release();
            }
        }

        return objectRefs.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    internal static unsafe ObjectRefEnumerable Create(IEnumUnknown* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support IEnumUnknown.
    /// </summary>
    internal static unsafe ObjectRefEnumerable? TryCreate(IUnknown* pUnknown)
    {
        using var spTyped = default(ComPtr<IEnumUnknown>);

        return pUnknown->QueryInterface(__uuidof<IEnumUnknown>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IEnumUnknown* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new ObjectRefEnumerableProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<IEnumUnknown>);

        return pUnknown->QueryInterface(__uuidof<IEnumUnknown>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
