/*
 * Holds the pair of native libpng pointers and frees them through the subclass's DestroyStruct
 * when disposed. Both pointers are zeroed after that call, so a second Dispose skips the native
 * release and goes straight to the base class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;

namespace PaintDotNet.Native.LibPng
{
    internal abstract class LibPngContext
        : NativeLibraryContext
    {
        public nint PngStructPtr { get; private set; }

        public nint PngInfoPtr { get; private set; }

        private protected LibPngContext(
            nint pngStructPtr,
            nint pngInfoPtr)
        {
            this.PngStructPtr = pngStructPtr;
            this.PngInfoPtr = pngInfoPtr;
        }

        private protected abstract void DestroyStruct(nint pngStructPtr, nint pngInfoPtr);

        protected override void Dispose(bool disposing)
        {
            // Only the struct pointer is tested; the info pointer is passed along as it is and may
            // itself be zero.
            if (this.PngStructPtr != 0)
            {
                this.DestroyStruct(this.PngStructPtr, this.PngInfoPtr);
                this.PngStructPtr = 0;
                this.PngInfoPtr = 0;
            }

            base.Dispose(disposing);
        }
    }
}
