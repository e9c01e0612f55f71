/*
 * Holds the details of a pixel lock on an IBitmap: the scan0 pointer, stride and bounds given by
 * whoever created the lock. Unlock, Dispose and the finalizer all end in Dispose(bool). That
 * method returns the lock by passing this object to the source's UnlockPixels.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace PaintDotNet.Rendering
{
    public sealed class BitmapLock
        : System.IDisposable
    {
        private IBitmap source;
        private System.IntPtr scan0;
        private int stride;
        private Int32Rect sourceBounds;

        public IBitmap Source
        {
            get
            {
                return this.source;
            }
        }

        public System.IntPtr Scan0
        {
            get
            {
                return this.scan0;
            }
        }

        public int Stride
        {
            get
            {
                return this.stride;
            }
        }

        public Int32Rect SourceBounds
        {
            get
            {
                return sourceBounds;
            }
        }

        ~BitmapLock()
        {
            Dispose(false);
        }

        public void Unlock()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // Without this, the finalizer would later call UnlockPixels again for a lock that was
            // already released.
            System.GC.SuppressFinalize(this);
        }

        public BitmapLock(IBitmap source, System.IntPtr scan0, int stride, Int32Rect sourceBounds)
        {
            this.source = source;
            this.scan0 = scan0;
            this.stride = stride;
            this.sourceBounds = sourceBounds;
        }

        /// <summary>
        /// The disposing flag is not consulted, so the finalizer path makes the same UnlockPixels
        /// call.
        /// </summary>
        private void Dispose(bool disposing)
        {
            IBitmap isource = this.source;

            if (isource != null)
            {
                isource.UnlockPixels(this);
                isource = null;
            }
        }
    }
}
