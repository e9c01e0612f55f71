/*
 * Reports Direct3D 11 availability by checking whether its module handle is non-null.
 */
namespace PaintDotNet.SystemLayer.Native.arm64.Direct3D11
{
    public static unsafe class D3D11
    {
        private static HINSTANCE__* s_hD3D11DLL;

        public static bool IsComponentAvailable => s_hD3D11DLL != null;

    }
}
