/*
 * Root of the DXGI wrappers. It takes an IDXGIObject pointer and passes it to ComObjectRef as
 * IUnknown, so adapters, devices, factories, outputs and device sub-objects share one
 * reference-holding base.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiObject
        : ComObjectRef
        , IDxgiObject
    {
        private IDXGIObject* m_pDxgiObject
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIObject*)GetNativeObjectNoAddRef();
        }

        internal DxgiObject(
            IDXGIObject* pDxgiObject)
            : base(
                (IUnknown*)pDxgiObject)
        {
        }
    }
}
