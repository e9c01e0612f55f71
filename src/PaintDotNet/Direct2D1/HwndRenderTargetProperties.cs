/*
 * Bundles a window handle, a pixel size and present options into a mutable value type with
 * field-wise equality. The == and != operators both route through the typed Equals, Equals(object)
 * is handed to EquatableUtil.Equals, and GetHashCode hashes the same three fields that the typed
 * Equals compares.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct HwndRenderTargetProperties
        : IEquatable<HwndRenderTargetProperties>
    {
        private IntPtr hwnd;
        public IntPtr Hwnd
        {
            get => hwnd;
            set => hwnd = value;
        }

        private SizeInt32 pixelSize;
        public SizeInt32 PixelSize
        {
            get => pixelSize;
            set => pixelSize = value;
        }

        private PresentOptions presentOptions;
        public PresentOptions PresentOptions
        {
            get => presentOptions;
            set => presentOptions = value;
        }

        public HwndRenderTargetProperties(IntPtr hwnd, SizeInt32 pixelSize, PresentOptions presentOptions)
        {
            this.hwnd = hwnd;
            this.pixelSize = pixelSize;
            this.presentOptions = presentOptions;
        }

        /// <summary>
        /// The checks short-circuit from left to right: the raw handle values are compared first,
        /// then PixelSize through SizeInt32.Equals, and last the enum by its numeric value.
        /// </summary>
        public bool Equals(HwndRenderTargetProperties other)
        {
            return this.hwnd == other.hwnd
                && this.pixelSize.Equals(other.pixelSize)
                && this.presentOptions == other.presentOptions;
        }

        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(HwndRenderTargetProperties a, HwndRenderTargetProperties b) => a.Equals(b);
        public static bool operator !=(HwndRenderTargetProperties a, HwndRenderTargetProperties b) => !(a == b);

        public override int GetHashCode()
        {
            // PresentOptions is cast to int, so its numeric value goes into the combined hash
            // directly.
            return HashCodeUtil.CombineHashCodes(
                this.hwnd.GetHashCode(),
                this.pixelSize.GetHashCode(),
                (int)this.presentOptions);
        }
    }
}
