/*
 * Wraps a native render target as a resource and adds two helpers. One estimates a bitmap's byte
 * size to report memory pressure. The other removes the color font text option when the target
 * does not support it. Native resources are released on both disposal paths, with base disposal in
 * a finally block.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.SystemLayer.Native.arm64.ComponentModel;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal partial class D2DRenderTarget
        : D2DResource,
          IRenderTarget
    {
        private unsafe ID2D1RenderTarget* m_pRenderTarget => (ID2D1RenderTarget*)this.GetNativeObjectNoAddRef();

        private unsafe ID2D1DeviceContext* m_pDeviceContext;

        /// <summary>
        /// When false, GetSupportedDrawTextOptions removes the color font flag from requested
        /// options.
        /// </summary>
        private bool m_bIsColorFontSupported;

        private void DisposeManaged()
        {
            ReleaseNativeResources();
        }

        /// <summary>
        /// Reports a bitmap's estimated memory to its COM wrapper and returns whether this
        /// happened.
        /// </summary>
        protected static bool TryAddMemoryPressure(IDeviceBitmap bitmap)
        {
            Validate.IsNotNull(bitmap, nameof(bitmap));

            // Bitmaps that are not COM object refs get no pressure, and false is returned.
            if (bitmap is not ComObjectRef comObjectRef)
            {
                return false;
            }

            // Bits are multiplied in long so large bitmaps do not overflow int before dividing.
            // Adding 7 rounds up to whole bytes. For example, 32 bits per pixel at 100 by 50 gives
            // 160000 bits, which is 20000 bytes. One bit per pixel at 3 by 1 gives (3+7)/8, which
            // is 1 byte.
            int byteCount = (int)(((long)bitmap.PixelFormat.DxgiFormat.GetBitsPerPixel() * bitmap.PixelSize.height * bitmap.PixelSize.width + 7) / 8);
            comObjectRef.AddMemoryPressure(byteCount);
            return true;
        }

        /// <summary>
        /// Returns the options unchanged when color fonts are supported. Otherwise only the color
        /// font flag is cleared, and every other requested flag is kept.
        /// </summary>
        private D2D1_DRAW_TEXT_OPTIONS GetSupportedDrawTextOptions(D2D1_DRAW_TEXT_OPTIONS options)
        {
            var supportedOptions = options;

            if (!m_bIsColorFontSupported)
            {
                supportedOptions = options & ~D2D1_DRAW_TEXT_OPTIONS.D2D1_DRAW_TEXT_OPTIONS_ENABLE_COLOR_FONT;
            }

            GC.KeepAlive(this);
            return supportedOptions;
        }

        /// <summary>
        /// On the finalizer path only native resources are released. The finally blocks make base
        /// disposal run even if the release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    ReleaseNativeResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
