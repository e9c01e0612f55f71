/*
 * Lets a TextRenderer draw into a GDI+ bitmap by wrapping it in a private IBitmap adapter and
 * passing that adapter to CreateBitmapRenderTarget. The adapter accepts only 32bpp ARGB bitmaps.
 * LockPixels turns the lock intent into a GDI+ lock mode, locks the requested rectangle, and
 * records the GDI+ BitmapData under the returned BitmapLock. UnlockPixels looks that record up to
 * release the GDI+ lock, so each lock must be released through the same adapter that created it.
 */
using PaintDotNet;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Typography
{
    public static class TextRendererExtensions
    {
        public static IBitmapTextRenderTarget CreateBitmapRenderTarget(this TextRenderer textRenderer, System.Drawing.Bitmap gdipBitmap)
        {
            GdipIBitmap gdipIBitmap = new GdipIBitmap(gdipBitmap);
            IBitmapTextRenderTarget result = textRenderer.CreateBitmapRenderTarget(gdipIBitmap);
            return result;
        }

        private sealed class GdipIBitmap
            : IBitmap
        {
            /// <summary>
            /// Maps each outstanding lock to the GDI+ data needed to release it. Access is guarded
            /// by locking the dictionary itself.
            /// </summary>
            private Dictionary<BitmapLock, System.Drawing.Imaging.BitmapData> lockToDataMap = new Dictionary<BitmapLock, System.Drawing.Imaging.BitmapData>();

            private System.Drawing.Bitmap gdipBitmap;

            public int Width
            {
                get
                {
                    return gdipBitmap.Width;
                }
            }
            public int Height
            {
                get
                {
                    return gdipBitmap.Height;
                }
            }
            public BitmapPixelFormat PixelFormat
            {
                get
                {
                    // Format32bppArgb is laid out in memory as B, G, R, A bytes, which matches
                    // Bgra32.
                    return BitmapPixelFormat.Bgra32;
                }
            }

            public GdipIBitmap(System.Drawing.Bitmap gdipBitmap)
            {
                // Rejecting every other format keeps the fixed Bgra32 value reported above true.
                if (gdipBitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format32bppArgb)
                {
                    throw new ArgumentException("The bitmap must have a PixelFormat of Format32bppArgb");
                }

                this.gdipBitmap = gdipBitmap;
            }

            public BitmapLock LockPixels(BitmapLockIntent intent, System.Windows.Int32Rect bounds)
            {
                System.Drawing.Imaging.ImageLockMode imageLockMode;
               
                switch (intent)
                {
                    case BitmapLockIntent.ReadOnly:
                        imageLockMode = System.Drawing.Imaging.ImageLockMode.ReadOnly;
                        break;
                    case BitmapLockIntent.ReadWrite:
                        imageLockMode = System.Drawing.Imaging.ImageLockMode.ReadWrite;
                        break;
                    case BitmapLockIntent.WriteOnly:
                        imageLockMode = System.Drawing.Imaging.ImageLockMode.WriteOnly;
                        break;
                    default:
                        throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                // Locks using the bitmap's own format, so Scan0 and Stride describe Bgra32 rows of
                // the requested rectangle.
                System.Drawing.Imaging.BitmapData bitmapData = this.gdipBitmap.LockBits(bounds.ToGdipRectangle(), imageLockMode, gdipBitmap.PixelFormat);
                BitmapLock result = new BitmapLock(this, bitmapData.Scan0, bitmapData.Stride, bounds);

                lock (this.lockToDataMap)
                {
                    this.lockToDataMap.Add(result, bitmapData);
                }

                return result;
            }

            public void UnlockPixels(BitmapLock bitmapLock)
            {
                lock (this.lockToDataMap)
                {
                    // The indexer throws KeyNotFoundException for a lock that was not taken here
                    // or was already released. The entry is removed only after UnlockBits
                    // succeeds.
                    System.Drawing.Imaging.BitmapData data = this.lockToDataMap[bitmapLock];
                    this.gdipBitmap.UnlockBits(data);
                    this.lockToDataMap.Remove(bitmapLock);
                }
            }
        }
    }
}
