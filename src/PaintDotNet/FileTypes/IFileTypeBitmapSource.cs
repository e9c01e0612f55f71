/*
 * Read-side bitmap contract for file types: Lock gives access to the pixels, and color is
 * described by a color context plus an internal color profile.
 */
using System;
using System.ComponentModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
#nullable enable

namespace PaintDotNet.FileTypes
{
    public interface IFileTypeBitmapSource
        : IBitmapSource,
        IObjectRef,
        IInternalImpl
    {
        IFileTypeBitmapLock Lock();

        /// <summary>
        /// Hides the inherited Resolution and GetPalette; error: true makes any compiled use
        /// through this interface fail.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This property should not be used on this interface.", error: true)]
        Vector2Double Resolution { get; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This method should not be used on this interface.", error: true)]
        IPalette GetPalette();

        IColorContext ColorContext { get; }

        internal IColorProfile? ColorProfile { get; }
    }
}
