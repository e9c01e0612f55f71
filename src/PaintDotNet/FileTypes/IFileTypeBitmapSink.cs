using PaintDotNet.Imaging;
#nullable enable

using System;
using System.ComponentModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Exposes a sink of pixel data. The pixel data is in a "row-major" order.
    /// </summary>
    /// <remarks>
    /// Do not call <see cref="Dispose"/> on this object. Instead, use the appropriate API for
    /// saving the data. This API will take care of disposing it.
    /// </remarks>
    public interface IFileTypeBitmapSink
        : IBitmap,
        IObjectRef,
        IInternalImpl
    {
        /// <summary>
        /// Locks a rectangle for access. The lock options choose the access mode.
        /// </summary>
        IFileTypeBitmapLock Lock(RectInt32 rect, BitmapLockOptions lockOptions);

        /// <summary>
        /// Resolution and the palette members are hidden and fail at compile time on a sink.
        /// Callers cannot set them through this interface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This property should not be used on this interface.", error: true)]
        Vector2Double Resolution { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This method should not be used on this interface.", error: true)]
        IPalette GetPalette();

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This method should not be used on this interface.", error: true)]
        void SetPalette(IPalette palette);
    }
}
