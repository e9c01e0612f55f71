namespace PaintDotNet.Dxgi
{
    internal static class DxgiAdapterAccelerationExtensions
    {
        /// <summary>
        /// Hardware acceleration is allowed on an adapter that is not a software adapter (WARP, the
        /// basic render driver or the null adapter).
        /// </summary>
        public static bool IsHardwareAccelerationAllowed(this IDxgiAdapter dxgiAdapter)
        {
            return !dxgiAdapter.IsSoftwareAdapter();
        }
    }
}
