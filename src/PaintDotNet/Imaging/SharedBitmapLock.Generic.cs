/*
 * A typed lock over part of a shared bitmap's memory. All state lives in SharedBitmapLockBase, and
 * this class only reinterprets the base's untyped pointer as TPixel.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed class SharedBitmapLock<TPixel>
        : SharedBitmapLockBase,
          IBitmapLock<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public unsafe SharedBitmapLock(
            IObjectRef owner,
            SizeInt32 size,
            void* pBuffer,
            int stride,
            nuint bufferSize)
            : base(owner, size, pBuffer, stride, bufferSize)
        {
        }

        /// <summary>
        /// The new modifier hides the base Buffer, so code holding a base-typed reference still
        /// gets the untyped pointer.
        /// </summary>
        public new unsafe TPixel* Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TPixel*)base.Buffer;
        }
    }
}
