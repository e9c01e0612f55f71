/*
 * Lets managed code call a native IFxObjectRef through its vtable. Each method reads the function
 * pointer at its slot in lpVtbl, passes the struct's own address as the COM this, and returns the
 * native result unchanged. Interface is what implementing types declare. Vtbl<TSelf> lays out the
 * table such an implementation fills, in the same slot order.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

// The native side of IFxObjectRef, in the form of the TerraFX interface structs: IUnknown's three
// slots, then GetObject, which hands out the GCHandle of the managed object that the COM object
// holds (see IFxObjectRefExtensions).
internal unsafe partial struct IFxObjectRef
    : IFxObjectRef.Interface
{
    /// <summary>
    /// Must stay the first field, so that the struct's address is the COM object pointer and
    /// lpVtbl[n] is slot n.
    /// </summary>
    public void** lpVtbl;

    [VtblIndex(0)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        // The struct's own address is passed as this, so these methods must be called on the
        // struct behind a native pointer, never on a copy.
        return (HRESULT)((delegate* unmanaged[MemberFunction]<IFxObjectRef*, Guid*, void**, int>)(lpVtbl[0]))((IFxObjectRef*)Unsafe.AsPointer(ref this), riid, ppvObject);
    }

    [VtblIndex(1)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return ((delegate* unmanaged[MemberFunction]<IFxObjectRef*, uint>)(lpVtbl[1]))((IFxObjectRef*)Unsafe.AsPointer(ref this));
    }

    [VtblIndex(2)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return ((delegate* unmanaged[MemberFunction]<IFxObjectRef*, uint>)(lpVtbl[2]))((IFxObjectRef*)Unsafe.AsPointer(ref this));
    }

    [VtblIndex(3)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetObject(void** pGCHandle)
    {
        return (HRESULT)((delegate* unmanaged[MemberFunction]<IFxObjectRef*, void**, int>)(lpVtbl[3]))((IFxObjectRef*)Unsafe.AsPointer(ref this), pGCHandle);
    }

    public interface Interface : IUnknown.Interface
    {
        [VtblIndex(3)]
        HRESULT GetObject(void** pGCHandle);
    }

    public partial struct Vtbl<TSelf>
        where TSelf : unmanaged, Interface
    {
        /// <summary>
        /// Field order is slot order: moving or inserting a field shifts every later slot and
        /// breaks the native calls.
        /// </summary>
        [NativeTypeName("QueryInterface")]
        public delegate* unmanaged[MemberFunction]<TSelf*, Guid*, void**, int> QueryInterface;

        [NativeTypeName("AddRef")]
        public delegate* unmanaged[MemberFunction]<TSelf*, uint> AddRef;

        [NativeTypeName("Release")]
        public delegate* unmanaged[MemberFunction]<TSelf*, uint> Release;

        [NativeTypeName("GetObject")]
        public delegate* unmanaged[MemberFunction]<TSelf*, void**, int> GetObject;
    }
}
