using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// The layout and vtable of the dynamic CCW: IUnknown followed by GetObject. Interfaces other
    /// than these two are served by the CCW factories registered for their IIDs, one inner CCW per
    /// IID, made on first request and kept until the final release.
    /// </summary>
    [Guid("32101578-fe5f-40b8-818d-953e2f8b71c6")]
    internal unsafe partial struct CDynamicCcw
    {
        private GeneratedFields generatedFields;
        private GCHandleT<DynamicCcwHolder> holderHandle;
        private GCHandleT<object> objectHandle;
        private GCHandleT<IObjectRef> lifetimeRefHandle;
        private NativeVector<CcwEntry> vecCcw;

        private static readonly Vtbl* vtblStatic;

        private struct GeneratedFields
        {
            public Vtbl* vtbl;
            public int refCount;
        }

        private struct Vtbl
        {
            public delegate* unmanaged[MemberFunction]<CDynamicCcw*, Guid*, void**, int> QueryInterface;
            public delegate* unmanaged[MemberFunction]<CDynamicCcw*, uint> AddRef;
            public delegate* unmanaged[MemberFunction]<CDynamicCcw*, uint> Release;
            public delegate* unmanaged[MemberFunction]<CDynamicCcw*, void**, int> GetObject;
        }

        private partial struct CcwEntry
        {
            public readonly Guid Iid => this.iid;

            public readonly IUnknown* Ccw => this.spCcw.Get();
        }

        private static Vtbl* CreateVtbl()
        {
            // Lives as long as the type, as the vtables of the other wrappers do.
            Vtbl* pVtbl = (Vtbl*)RuntimeHelpers.AllocateTypeAssociatedMemory(typeof(CDynamicCcw), sizeof(Vtbl));
            pVtbl->QueryInterface = &QueryInterface;
            pVtbl->AddRef = &AddRef;
            pVtbl->Release = &Release;
            pVtbl->GetObject = &GetObject;
            return pVtbl;
        }

        public HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            if (riid == null || ppvObject == null)
            {
                return E.E_POINTER;
            }

            *ppvObject = null;

            if (*riid == IID.IID_IUnknown || *riid == *NativeGuidHelper.GetIIDPointer<CDynamicCcw>())
            {
                AddRef();
                *ppvObject = GetThis();
                return S.S_OK;
            }

            this.TryLock(out bool isLocked);
            try
            {
                if (!this.objectHandle.IsAllocated)
                {
                    return E.E_NOINTERFACE;
                }

                for (nuint i = 0; i < this.vecCcw.Length; ++i)
                {
                    if (this.vecCcw[i].Iid == *riid)
                    {
                        return this.vecCcw[i].Ccw->QueryInterface(riid, ppvObject);
                    }
                }

                IUnknown* pCcw = null;
                HRESULT hr = ComObject.CreateCcwInstance(*riid, null, this.objectHandle.Target, riid, (void**)&pCcw);
                if (hr.FAILED)
                {
                    return hr;
                }

                // The entry takes a reference of its own; the one from the factory goes to the caller.
                this.vecCcw.Add(new CcwEntry(*riid, pCcw));
                *ppvObject = pCcw;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
            finally
            {
                this.Unlock(isLocked);
            }
        }
    }
}
