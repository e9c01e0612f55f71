/*
 * Describes the image an effect works on: its size, resolution, metadata, layers, pixel format,
 * color data and a composite bitmap in a chosen format. Members marked internal are usable only
 * inside this assembly.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Effects.Rendering;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PaintDotNet.Effects
{
    public interface IEffectDocumentInfo
        : IObjectRef,
          IDisposable,
          IIsDisposed,
          IInternalImpl
    {
        SizeInt32 Size { get; }

        Resolution Resolution { get; }

        IEffectDocumentMetadata Metadata { get; }

        IReadOnlyList<IEffectLayerInfo> Layers { get; }

        PixelFormat PixelFormat { get; }

        internal IColorProfile ColorProfile { get; }

        IColorContext ColorContext { get; }

        internal IColorContext ColorContextLinear { get; }

        internal IColorProfile ColorProfileLinear { get; }

        /// <summary>
        /// The caller picks the pixel format, which is passed by read-only reference.
        /// </summary>
        IEffectInputBitmap GetCompositeBitmap(in PixelFormat pixelFormat);

        internal IBitmapSource GetCompositeBitmapInternalNoAddRef();

        /// <summary>
        /// Any call fails to compile because the Obsolete error flag is true, and the default body
        /// only forwards to GetCompositeBitmap.
        /// </summary>
        [Obsolete("This method has been renamed. Use the GetCompositeBitmap method instead.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat)
        {
            return GetCompositeBitmap(in pixelFormat);
        }
    }
}
