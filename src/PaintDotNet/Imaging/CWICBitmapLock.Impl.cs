using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

// The members that CWICBitmapLock.cs uses but does not declare: QueryInterface, which answers
// IUnknown and IWICBitmapLock with the object itself, and the IWICBitmapLock vtable of its thunks.
internal unsafe partial struct CWICBitmapLock
{
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        if (riid is null || ppvObject is null)
        {
            return HRESULT.E_POINTER;
        }

        if (*riid == IID.IID_IUnknown || *riid == IID.IID_IWICBitmapLock)
        {
            *ppvObject = GetThis();
            AddRef();
            return HRESULT.S_OK;
        }

        *ppvObject = null;
        return E.E_NOINTERFACE;
    }

    private static IWICBitmapLock.Vtbl<CWICBitmapLock>* CreateVtbl()
    {
        IWICBitmapLock.Vtbl<CWICBitmapLock>* pVtbl = (IWICBitmapLock.Vtbl<CWICBitmapLock>*)RuntimeHelpers.AllocateTypeAssociatedMemory(typeof(CWICBitmapLock), sizeof(IWICBitmapLock.Vtbl<CWICBitmapLock>));
        pVtbl->QueryInterface = &QueryInterface;
        pVtbl->AddRef = &AddRef;
        pVtbl->Release = &Release;
        pVtbl->GetSize = &GetSize;
        pVtbl->GetStride = &GetStride;
        pVtbl->GetDataPointer = &GetDataPointer;
        pVtbl->GetPixelFormat = &GetPixelFormat;
        return pVtbl;
    }
}
