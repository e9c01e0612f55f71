/*
 * Wraps a native DXGI output as IDxgiOutput. The pointer is handed to DxgiObject as IDXGIObject,
 * the interface it extends, and is read back through a cast.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiOutput
        : DxgiObject
        , IDxgiOutput
    {
        private IDXGIOutput* m_pDxgiOutput
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIOutput*)GetNativeObjectNoAddRef();
        }

        internal DxgiOutput(
            IDXGIOutput* pDxgiOutput)
            : base(
                (IDXGIObject*)pDxgiOutput)
        {
        }
    }
}
