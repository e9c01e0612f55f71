/*
 * Wraps a native ID2D1ImageSource as an IImageSource. The device-image base holds the pointer as a
 * plain ID2D1Image.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DImageSource
        : D2DDeviceImage
        , IImageSource
    {
        internal unsafe D2DImageSource(ID2D1ImageSource* pImageSource)
            : base((ID2D1Image*)pImageSource)
        {
        }

        /// <summary>
        /// Reads the stored image pointer back as the image source interface.
        /// </summary>
        private unsafe ID2D1ImageSource* m_pImageSource
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1ImageSource*)GetNativeObjectNoAddRef();
        }
    }
}
