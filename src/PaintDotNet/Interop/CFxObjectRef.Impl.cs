using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

// The members that CFxObjectRef.3.cs uses but does not declare: its fields (the vtable pointer and
// the reference count first, as native callers see them; then the GCHandle of the managed object and
// whether to dispose it on the final release), its IFxObjectRef vtable, and QueryInterface, which
// answers IUnknown and IFxObjectRef with the object itself.
[ComObjectImpl<IFxObjectRef>]
unsafe partial struct CFxObjectRef
    : IFxObjectRef.Interface
{
    private struct GeneratedFields
    {
        public IFxObjectRef.Vtbl<CFxObjectRef>* vtbl;
        public int refCount;
    }

    private GeneratedFields generatedFields;
    private GCHandle gcHandle;
    private bool disposeOnRelease;

    private static readonly IFxObjectRef.Vtbl<CFxObjectRef>* vtblStatic;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CFxObjectRef* AsPointer() => (CFxObjectRef*)Unsafe.AsPointer(ref this);

    /// <summary>
    /// The managed object that the GCHandle keeps alive; null once the handle is freed.
    /// </summary>
    private object? GetObject() => this.gcHandle.IsAllocated ? this.gcHandle.Target : null;

    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        if (riid is null || ppvObject is null)
        {
            return HRESULT.E_POINTER;
        }

        if (*riid == IID.IID_IUnknown || *riid == *NativeGuidHelper.GetIIDPointer<IFxObjectRef>())
        {
            *ppvObject = GetThis();
            AddRef();
            return HRESULT.S_OK;
        }

        *ppvObject = null;
        return E.E_NOINTERFACE;
    }

    // The thunks of CFxObjectRef.3.cs are [UnmanagedCallersOnly] with the platform's default
    // convention, which is the member-function convention of these slots on the platforms the
    // program runs on; their addresses are cast to the slots' types.
    private static IFxObjectRef.Vtbl<CFxObjectRef>* CreateVtbl()
    {
        IFxObjectRef.Vtbl<CFxObjectRef>* pVtbl = (IFxObjectRef.Vtbl<CFxObjectRef>*)RuntimeHelpers.AllocateTypeAssociatedMemory(typeof(CFxObjectRef), sizeof(IFxObjectRef.Vtbl<CFxObjectRef>));
        pVtbl->QueryInterface = (delegate* unmanaged[MemberFunction]<CFxObjectRef*, Guid*, void**, int>)(void*)(delegate* unmanaged<CFxObjectRef*, Guid*, void**, int>)&QueryInterface;
        pVtbl->AddRef = (delegate* unmanaged[MemberFunction]<CFxObjectRef*, uint>)(void*)(delegate* unmanaged<CFxObjectRef*, uint>)&AddRef;
        pVtbl->Release = (delegate* unmanaged[MemberFunction]<CFxObjectRef*, uint>)(void*)(delegate* unmanaged<CFxObjectRef*, uint>)&Release;
        pVtbl->GetObject = (delegate* unmanaged[MemberFunction]<CFxObjectRef*, void**, int>)(void*)(delegate* unmanaged<CFxObjectRef*, void**, int>)&GetObject;
        return pVtbl;
    }
}
