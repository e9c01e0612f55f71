/*
 * Turns IComObjectRef.QueryInterface HRESULTs into exceptions or bool results, and adds a COM
 * identity comparison and a reference count read.
 */
using System;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal static class ComObjectRefExtensions
{
    /// <summary>
    /// Asks each ref for IUnknown and compares the raw pointers. Under COM identity rules, two
    /// interface pointers to one object yield the same IUnknown, so equal pointers mean the same
    /// object. Both ComPtrs release their reference on exit.
    /// </summary>
    public static unsafe bool IsSameComObject(
        this IComObjectRef comObjectRef1,
        IComObjectRef comObjectRef2)
    {
        using ComPtr<IUnknown> pObject1 = default;
        ((HRESULT)comObjectRef1.QueryInterface(&pObject1)).ThrowOnError();
        using ComPtr<IUnknown> pObject2 = default;
        ((HRESULT)comObjectRef2.QueryInterface(&pObject2)).ThrowOnError();

        return pObject1.Get() == pObject2.Get();
    }

    public static unsafe void GetInterface(
        this IComObjectRef comObjectRef,
        Guid iid,
        void** ppvObject)
    {
        ((HRESULT)comObjectRef.QueryInterface(in iid, ppvObject)).ThrowOnError();
    }

    public static unsafe void GetInterface<T>(
        this IComObjectRef comObjectRef,
        T** ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        ((HRESULT)comObjectRef.QueryInterface(ppObject)).ThrowOnError();
    }

    public static unsafe bool TryGetInterface<T>(
        this IComObjectRef comObjectRef,
        T** ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        return ((HRESULT)comObjectRef.QueryInterface(ppObject)).SUCCEEDED;
    }

    public static unsafe void GetInterface<T>(
        this IComObjectRef comObjectRef,
        ComPtr<T>* ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        ((HRESULT)comObjectRef.QueryInterface(ppObject)).ThrowOnError();
    }

    public static unsafe bool TryGetInterface<T>(
        this IComObjectRef comObjectRef,
        ComPtr<T>* ppObject)
        where T : unmanaged, IUnknown.Interface
    {
        return ((HRESULT)comObjectRef.QueryInterface(ppObject)).SUCCEEDED;
    }

    public static unsafe uint GetRefCount(
        this IComObjectRef comObjectRef)
    {
        using ComPtr<IUnknown> pObject = default;
        comObjectRef.GetInterface(&pObject);
        // GetInterface added one reference. Detach takes it out of the ComPtr so it is not
        // released twice, and Release returns the count that is left. For example, an object with
        // 2 holders has 3 after the query, and Release returns 2.
        return pObject.Detach()->Release();
    }
}
