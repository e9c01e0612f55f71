/*
 * Wraps a native DXGI keyed mutex as a device sub-object. The pointer goes up as
 * IDXGIDeviceSubObject, which the keyed-mutex interface extends, so no interface query is made.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiKeyedMutex
        : DxgiDeviceSubObject
        , IDxgiKeyedMutex
    {
        private IDXGIKeyedMutex* m_pDxgiKeyedMutex
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIKeyedMutex*)GetNativeObjectNoAddRef();
        }

        internal DxgiKeyedMutex(
            IDXGIKeyedMutex* pDxgiKeyedMutex)
            : base(
                (IDXGIDeviceSubObject*)pDxgiKeyedMutex)
        {
        }
    }
}
