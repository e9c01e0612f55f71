/*
 * Wraps IComObject with helpers that read its reference count, call QueryInterface with the IID
 * taken from a type parameter, and turn a queried interface into a managed IObjectRef wrapper. The
 * out-parameter TryQueryRef does the real work: it finds the native IID for the wrapper type,
 * queries for it, and builds the wrapper. The nullable TryQueryRef and the throwing QueryRef both
 * call it.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal static class ComObjectExtensions
{
    public static unsafe uint GetRefCount(this IComObject comObject)
    {
        ComPtr<IUnknown> pUnknown = default;
        try
        {
            ((HRESULT)comObject.QueryInterface(&pUnknown)).ThrowOnError();
            // Release returns the count after releasing, which cancels the AddRef that
            // QueryInterface made, so the value is the count as it stood before this call.
            // Detaching first keeps the finally from releasing the same pointer a second time.
            return pUnknown.Detach()->Release();
        }
        finally
        {
            pUnknown.Dispose();
        }
    }

    /// <inheritdoc cref="IComObject.QueryInterface(in Guid, void**)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe int QueryInterface<T>(this IComObject comObject, T** ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        Guid iid = __uuidof<T>();
        return comObject.QueryInterface(in iid, (void**)ppObject);
    }

    /// <inheritdoc cref="IComObject.QueryInterface(in Guid, void**)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe int QueryInterface<T>(this IComObject comObject, ComPtr<T>* ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        Guid iid = __uuidof<T>();
        return comObject.QueryInterface(in iid, (void**)ppObject);
    }

    public static T? TryQueryRef<T>(this IComObject comObject)
        where T : class, IObjectRef
    {
        if (TryQueryRef<T>(comObject, out var objectRef))
            return objectRef;

        return null;
    }

    public static T QueryRef<T>(this IComObject comObject)
        where T : class, IObjectRef
    {
        if (!TryQueryRef<T>(comObject, out var objectRef))
            throw new InterfaceNotSupportedException(typeof(T));

        return objectRef;
    }

    public static unsafe bool TryQueryRef<T>(this IComObject comObject, [NotNullWhen(true)] out T? objectRef)
        where T : class, IObjectRef
    {
        // A wrapper type with no known native IID fails here without calling QueryInterface at
        // all.
        var iid = NativeInterfaceUtil.TryGetNativeInterfaceID(typeof(T));
        if (!iid.HasValue)
        {
            objectRef = null;
            return false;
        }

        ComPtr<IUnknown> res = default;

        try
        {
            Guid iidValue = iid.Value;
            HRESULT hr = comObject.QueryInterface(in iidValue, (void**)&res);

            // Any failing HRESULT, not only E_NOINTERFACE, gives false with a null result.
            if (hr.FAILED)
            {
                objectRef = null;
                return false;
            }
            else
            {
                objectRef = ComObjectRef.TryCreateRef<T>(res.Get());
                return objectRef is not null;
            }
        }
        finally
        {
            // Releases the reference that QueryInterface added on every path, whether the wrapper
            // was created or not.
            res.Dispose();
        }
    }

    public static unsafe HRESULT AddRef<T>(this IComObject<T> comObject, ComPtr<T>* ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        return comObject.AddRef((T**)ppObject);
    }

    public static unsafe void GetRef<T>(this IComObject<T> comObject, ComPtr<T>* ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        // Unlike AddRef, a failing HRESULT here is thrown instead of returned.
        AddRef(comObject, ppObject).ThrowOnError();
    }
}
