/*
 * Base for DXGI objects that belong to a device, such as surfaces, swap chains and keyed mutexes.
 * It passes its pointer to DxgiObject as IDXGIObject, the interface it extends.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiDeviceSubObject
        : DxgiObject
        , IDxgiDeviceSubObject
    {
        private IDXGIDeviceSubObject* m_pDxgiDeviceSubObject
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIDeviceSubObject*)GetNativeObjectNoAddRef();
        }

        internal DxgiDeviceSubObject(
            IDXGIDeviceSubObject* pDxgiDeviceSubObject)
            : base(
                (IDXGIObject*)pDxgiDeviceSubObject)
        {
        }
    }
}
