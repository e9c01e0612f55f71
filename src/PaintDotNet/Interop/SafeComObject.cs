/*
 * Exposes a native COM pointer as a SafeHandle, so its lifetime follows SafeHandle reference
 * counting and release. Callers give it ownership of a raw pointer with TakeHandle and query typed
 * interfaces with GetObject. The same QueryInterface also answers the runtime through
 * ICustomQueryInterface. The generic subclass adds typed constructors and a typed TakeHandle.
 */
using System;
using System.Buffers;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

/// <summary>
/// Represents a type that is a C# managed wrapper around a native COM object.
/// This API allows working with COM objects by-reference without having to
/// worry about AddRef/Release. It also supports this functionality within a
/// finalizer as well.
/// </summary>
public partial class SafeComObject
    : SafeHandleZeroOrMinusOneIsInvalid,
    ICustomQueryInterface,
    IComObject
{
    internal SafeComObject()
        : base(ownsHandle: true)
    {
    }

    internal SafeComObject(
        nint pExistingObject,
        bool ownsHandle)
        : base(ownsHandle)
    {
        SetHandle(pExistingObject);
    }

    internal unsafe SafeComObject(
        void* pExistingObject,
        bool ownsHandle)
        : this((nint)pExistingObject, ownsHandle)
    {
    }

    /// <summary>
    /// Zeroing the caller's variable moves ownership here, so the caller must not release the
    /// pointer as well.
    /// </summary>
    internal void TakeHandle(ref nint pObject)
    {
        SetHandle(pObject);
        pObject = 0;
    }

    internal unsafe HRESULT GetObject<T>(T** pObject)
        where T : unmanaged, IUnknown.Interface
    {
        var iid = (Guid)__uuidof<T>();
        return (HRESULT)QueryInterface(in iid, (void**)pObject);
    }

    unsafe CustomQueryInterfaceResult ICustomQueryInterface.GetInterface(
        ref Guid iid,
        out nint ppv)
    {
        // ppv is cleared first so that a failed query leaves zero, and fixed is needed to pass the
        // out parameter's address to native code; Failed tells the runtime not to try its own
        // lookup.
        ppv = 0;

        fixed (nint* objectp = &ppv)
        {
            var result = (HRESULT)QueryInterface(in iid, (void**)objectp);

            return result.SUCCEEDED
                ? CustomQueryInterfaceResult.Handled
                : CustomQueryInterfaceResult.Failed;
        }
    }

    unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject)
    {
        return this.QueryInterface(in iid, ppvObject);
    }
}

internal sealed class SafeComObject<T>
    : SafeComObject
    where T : unmanaged, IUnknown.Interface
{
    public SafeComObject()
    {
    }

    public unsafe SafeComObject(T* pExistingObject, bool ownsHandle) : base(pExistingObject, ownsHandle)
    {
    }

    internal unsafe void TakeHandle(ref T* pObject)
    {
        // Round-trips through nint so that the caller's typed pointer becomes null after the
        // handle takes it.
        var pObject2 = (nint)pObject;
        base.TakeHandle(ref pObject2);
        pObject = (T*)pObject2;
    }
}
