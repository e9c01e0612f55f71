/*
 * Initializes DirectWrite support once, in the static constructor, and keeps the resulting HRESULT
 * in s_hrInit.
 */
namespace PaintDotNet.SystemLayer.Native.arm64.DirectWrite
{
    public static unsafe class DWrite
    {
        private static int s_hrInit;

        static DWrite()
        {
            s_hrInit = Module1.InitializeDirectWriteSupport();
        }
    }
}
