/*
 * Builds a native cursor from a GDI+ bitmap and a hotspot, owns that cursor handle, and wraps it
 * in a WinForms Cursor the first time one is asked for. Creation goes from the bitmap to a
 * temporary icon handle, then to icon info edited into a cursor description, then to a new cursor
 * handle. Dispose releases the WinForms wrapper before the native handle it was built from.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Windows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer
{
    internal sealed class CustomCursor
        : Disposable
    {
        private SafeCursorHandle hCursor;
        private Cursor winFormsCursor;

        public static CustomCursor Create(Bitmap bitmap, int xHotspot, int yHotspot)
        {
            return new CustomCursor(bitmap, xHotspot, yHotspot);
        }

        /// <summary>
        /// Uses a 1×1 32bpp ARGB bitmap with hotspot 0,0. The bitmap is disposed on return because
        /// the finished cursor handle no longer needs it.
        /// </summary>
        public static CustomCursor CreateEmpty()
        {
            using var bitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
            return Create(bitmap, 0, 0);
        }

        private CustomCursor(Bitmap bitmap, int xHotspot, int yHotspot)
        {
            this.hCursor = CreateCustomCursor(bitmap, xHotspot, yHotspot);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.winFormsCursor, disposing);
            DisposableUtil.Free(ref this.hCursor, disposing);
            base.Dispose(disposing);
        }

        public Cursor WinFormsCursor
        {
            get
            {
                // Locking on the handle object means concurrent first reads build only one
                // wrapper, and every later call returns that same instance.
                lock (this.hCursor)
                {
                    if (this.winFormsCursor is null)
                    {
                        using (var hCursor = this.hCursor.UseHandleT())
                        {
                            this.winFormsCursor = new Cursor((nint)hCursor);
                        }
                    }

                    return this.winFormsCursor;
                }
            }
        }

        private static SafeCursorHandle CreateCustomCursor(Bitmap bitmap, int xHotspot, int yHotspot)
        {
            Validate.Begin()
                .IsNotNull(bitmap, nameof(bitmap))
                .Check();

            // The temporary icon handle is owned here and is released when the method exits, after
            // the cursor has been made from it.
            using var hIcon = new SafeIconHandle(bitmap.GetHicon(), true);
            var iconInfo = WindowsUtil.GetIconInfo(hIcon);

            try
            {
                // Clearing fIcon makes the icon info describe a cursor, so the hotspot is used.
                // The hotspots are cast unchecked, so a negative value such as -1 becomes
                // 4294967295.
                iconInfo.value.fIcon = false;
                iconInfo.value.xHotspot = (uint)xHotspot;
                iconInfo.value.yHotspot = (uint)yHotspot;
                return WindowsUtil.CreateCursorIndirect(ref iconInfo);
            }
            finally
            {
                iconInfo.Dispose();
                GC.SuppressFinalize(bitmap);
            }
        }
    }
}
