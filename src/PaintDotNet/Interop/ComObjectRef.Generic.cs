/*
 * Typed layer over ComObjectRef for interface T. It stores the pointer as IUnknown and hands out
 * new references typed as T through QueryInterface.
 */
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal class ComObjectRef<T>
    : ComObjectRef,
    IComObjectRef<T>
    where T : unmanaged, IUnknown.Interface
{
    public unsafe ComObjectRef(T* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe int AddRef(T** ppObject)
    {
        return this.QueryInterface(ppObject);
    }

    unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject)
    {
        return QueryInterface(in iid, ppvObject);
    }
}
