using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static partial class ComObject
{
    /// <summary>
    /// The factory that <see cref="RegisterCcwFactory{TCcw, TIManaged}"/> registers: allocates a
    /// <typeparamref name="TCcw"/>, binds it to the managed object (which the wrapper does not
    /// dispose) and hands out the interface asked for, which holds the wrapper's only reference.
    /// A managed object that is not a <typeparamref name="TIManaged"/> gives E_NOINTERFACE; since the
    /// wrapper's inner IUnknown is its own, aggregation is not offered (CLASS_E_NOAGGREGATION).
    /// </summary>
    private static unsafe int CreateCcwInstance<TCcw, TIManaged>(void* pUnkOuter, object @object, Guid* riid, void** ppvObject)
        where TCcw : unmanaged, IUnknown.Interface, IComCallableWrapper<TIManaged>
        where TIManaged : class
    {
        if (riid is null || ppvObject is null)
        {
            return E.E_POINTER;
        }

        *ppvObject = null;

        if (pUnkOuter is not null)
        {
            return CLASS_E_NOAGGREGATION;
        }

        if (@object is not TIManaged managedObject)
        {
            return E.E_NOINTERFACE;
        }

        NativeAlloc<TCcw> alloc = TryAllocComObject<TCcw>();
        if (!alloc.IsAllocated)
        {
            return E_OUTOFMEMORY;
        }

        TCcw* pCcw = alloc.Get();
        HRESULT hr = pCcw->Initialize(null, managedObject, false);
        if (hr.FAILED)
        {
            alloc.Dispose();
            return hr;
        }

        // The wrapper now owns its memory and is freed by its final Release. Its count starts at
        // zero: a successful QueryInterface takes the reference handed out, and otherwise one
        // AddRef/Release pair brings it back to zero, which frees it.
        alloc.Detach();
        hr = pCcw->QueryInterface(riid, ppvObject);
        if (hr.FAILED)
        {
            pCcw->AddRef();
            pCcw->Release();
        }

        return hr;
    }

    private const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);
    private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
}
