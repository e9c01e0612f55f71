/*
 * Wraps a caller-supplied IBitmap as a render target, with thread affinity taken from
 * ThreadAffinitizedObjectBase. Bitmap is set once in the constructor, and Dispose does nothing.
 */
using PaintDotNet.Threading;
using System.Drawing;
using System.Windows;

namespace PaintDotNet.Rendering
{
    public class BitmapRenderTarget
        : ThreadAffinitizedObjectBase,
          IBitmapRenderTarget
    {
        public IBitmap Bitmap
        {
            get;
            private set;
        }

        public BitmapRenderTarget(IBitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public void Dispose()
        {
        }
    }
}
