/*
 * Exposes a native IPropertyBag2 through the program's own property-bag interface. Count, GetName,
 * GetValue and Set each check that the wrapper is not disposed and then call the native bag
 * through a pointer that the base class gives without adding a reference. GetValue and Set convert
 * values to or from a VARIANT and clear it after the call, even when the call throws. The static
 * factories build the wrapper or a proxy from a raw pointer, and their Try forms return null when
 * QueryInterface fails.
 */
using System;
using PaintDotNet.ComponentModel.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.ComponentModel;

// Wraps a native property bag (IPropertyBag2), such as an encoder's options. Values cross as
// VARIANTs through VariantConverter, as in CPropertyBag2Ccw (the other direction).
[ComObjectRefImpl<TerraFX.Interop.Windows.IPropertyBag2>]
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
internal class PropertyBag2
    : ComObjectRef,
    PaintDotNet.ComponentModel.IPropertyBag2
{
    public unsafe PropertyBag2(TerraFX.Interop.Windows.IPropertyBag2* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// The pointer is taken without adding a reference, so each caller follows its native call with
    /// GC.KeepAlive(this) to keep the wrapper reachable until the call has returned.
    /// </summary>
    private unsafe TerraFX.Interop.Windows.IPropertyBag2* pPropertyBag2 => (TerraFX.Interop.Windows.IPropertyBag2*)DangerousGetNativeObjectNoAddRef();

    public unsafe int Count
    {
        get
        {
            VerifyNotDisposed();
            uint count = 0;
            this.pPropertyBag2->CountProperties(&count).ThrowOnError();
            GC.KeepAlive(this);
            // The checked cast throws OverflowException instead of wrapping when the count does
            // not fit in an int, for example 3,000,000,000.
            return checked((int)count);
        }
    }

    /// <summary>
    /// Returns null when the bag gives no property at index.
    /// </summary>
    public unsafe string? GetName(int index)
    {
        VerifyNotDisposed();
        PROPBAG2 propBag = default;
        uint fetched = 0;
        // The checked cast makes a negative index throw OverflowException, where an unchecked cast
        // would turn -1 into 4294967295.
        this.pPropertyBag2->GetPropertyInfo(checked((uint)index), 1, &propBag, &fetched).ThrowOnError();
        GC.KeepAlive(this);

        if (fetched == 0 || propBag.pstrName == null)
        {
            return null;
        }

        try
        {
            return new string(propBag.pstrName);
        }
        finally
        {
            // The name is CoTaskMem that the caller frees.
            CoTaskMemFree(propBag.pstrName);
        }
    }

    public unsafe object? GetValue(string name)
    {
        VerifyNotDisposed();
        VARIANT value = default;
        HRESULT hrError = default;

        fixed (char* pszName = name)
        {
            PROPBAG2 propBag = default;
            propBag.pstrName = pszName;
            // Read reports a failure of the call itself through its return value and a failure for
            // this property through hrError, so the two are checked separately.
            this.pPropertyBag2->Read(1, &propBag, null, &value, &hrError).ThrowOnError();
            GC.KeepAlive(this);
        }

        try
        {
            // hrError is checked inside the try so that the value is still cleared when this
            // throws.
            hrError.ThrowOnError();
            return VariantConverter.FromNative(&value);
        }
        finally
        {
            // Clearing frees whatever the VARIANT holds, such as a string or an interface
            // reference, once VariantConverter has copied it out.
            PropVariantClear((PROPVARIANT*)&value);
        }
    }

    public unsafe void Set(string name, object? value)
    {
        VerifyNotDisposed();
        VARIANT variant = default;
        VariantConverter.ToNative(value, &variant).ThrowOnError();

        try
        {
            // Pinning keeps the managed name at a fixed address while the native Write reads it
            // through pstrName.
            fixed (char* pszName = name)
            {
                PROPBAG2 propBag = default;
                propBag.pstrName = pszName;
                this.pPropertyBag2->Write(1, &propBag, &variant).ThrowOnError();
                GC.KeepAlive(this);
            }
        }
        finally
        {
            PropVariantClear((PROPVARIANT*)&variant);
        }
    }

    internal static unsafe PropertyBag2 Create(TerraFX.Interop.Windows.IPropertyBag2* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support IPropertyBag2.
    /// </summary>
    internal static unsafe PropertyBag2? TryCreate(IUnknown* pUnknown)
    {
        // spTyped releases the reference that QueryInterface added when the method returns, which
        // is after Create has run.
        using var spTyped = default(ComPtr<TerraFX.Interop.Windows.IPropertyBag2>);

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.Windows.IPropertyBag2>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? Create(spTyped.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.Windows.IPropertyBag2* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new PropertyBag2Proxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spTyped = default(ComPtr<TerraFX.Interop.Windows.IPropertyBag2>);

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.Windows.IPropertyBag2>(), (void**)spTyped.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spTyped.Get(), proxyOptions)
            : null;
    }
}
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
