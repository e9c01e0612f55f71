using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static partial class ComObject
{
    /// <summary>
    /// The factory that <see cref="RegisterCcwFactory{TCcw, TIManaged}"/> registers: it makes a
    /// <typeparamref name="TCcw"/> in COM memory for an object that implements
    /// <typeparamref name="TIManaged"/> and hands out the interface asked for. A new wrapper's count
    /// starts at zero; the first reference is taken here and dropped after the query, so a failed
    /// query frees the wrapper again. Objects of another type answer E_NOINTERFACE, so the next
    /// factory is tried. Aggregation is not offered (CLASS_E_NOAGGREGATION): the inner IUnknown that
    /// it needs is private to each wrapper.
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

        if (@object is not TIManaged managedObject)
        {
            return E.E_NOINTERFACE;
        }

        if (pUnkOuter is not null)
        {
            return CLASS_E_NOAGGREGATION;
        }

        TCcw* pCcw = TryAllocComObject<TCcw>().Detach();
        if (pCcw is null)
        {
            return E_OUTOFMEMORY;
        }

        HRESULT hr = pCcw->Initialize(null, managedObject, disposeObject: false);
        if (hr.FAILED)
        {
            FreeComObject(ref *pCcw);
            return hr.Value;
        }

        pCcw->AddRef();
        hr = pCcw->QueryInterface(riid, ppvObject);
        pCcw->Release();
        return hr.Value;
    }

    /// <summary>
    /// CLASS_E_NOAGGREGATION (winerror.h): the class cannot be created as part of an aggregate.
    /// </summary>
    private const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);

    /// <summary>
    /// E_OUTOFMEMORY (winerror.h): the wrapper's memory could not be had.
    /// </summary>
    private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
}
