/*
 * Wraps the extended native bitmap interface on top of the device bitmap wrapper, with a private
 * accessor that casts the stored pointer back.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDeviceBitmap1
        : D2DDeviceBitmap,
          IDeviceBitmap1
    {
        private unsafe ID2D1Bitmap1* m_pBitmap1 => (ID2D1Bitmap1*)this.GetNativeObjectNoAddRef();

        /// <summary>
        /// Passes the extended bitmap pointer to the bitmap base cast to the base bitmap interface.
        /// </summary>
        internal unsafe D2DDeviceBitmap1(ID2D1Bitmap1* pDeviceBitmap1)
            : base((ID2D1Bitmap*)pDeviceBitmap1)
        {
        }
    }
}
