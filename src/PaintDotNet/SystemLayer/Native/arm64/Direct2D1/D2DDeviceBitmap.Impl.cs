/*
 * Wraps a native bitmap as a device image. PixelSize and Size return cached fields, so reading
 * them makes no native call.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal partial class D2DDeviceBitmap
        : D2DDeviceImage,
          IDeviceBitmap
    {
        private unsafe ID2D1Bitmap* m_pBitmap => (ID2D1Bitmap*)this.GetNativeObjectNoAddRef();

        /// <summary>
        /// Backs PixelSize; read without querying the native bitmap.
        /// </summary>
        private SizeInt32 m_cachedPixelSize;

        private SizeFloat m_cachedSize;

        public SizeInt32 PixelSize => m_cachedPixelSize;

        public SizeFloat Size => m_cachedSize;
    }
}
