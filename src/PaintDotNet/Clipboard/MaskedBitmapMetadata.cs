/*
 * Serializable summary of a masked bitmap: its pixel format, stored as a Guid, and the mask
 * geometry in frozen form.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Clipboard
{
    [Serializable]
    internal sealed class MaskedBitmapMetadata
    {
        private readonly Guid pixelFormat;
        private readonly GeometryList geometryMask;

        public MaskedBitmapMetadata(in PaintDotNet.Imaging.PixelFormat pixelFormat, GeometryList geometryMask)
        {
            this.pixelFormat = pixelFormat;
            this.geometryMask = geometryMask.ToFrozen();
        }

        public PaintDotNet.Imaging.PixelFormat PixelFormat => this.pixelFormat;
        public GeometryList GeometryMask => this.geometryMask;

        public ClipboardImageMetadata GetClipboardBitmapMetadata()
        {
            // The reported size is the integer bounding box of the mask geometry, not a separately
            // stored pixel size.
            return new ClipboardImageMetadata
            {
                PixelFormat = this.PixelFormat,
                Size = this.geometryMask.Bounds.Int32Bound.Size
            };
        }
    }
}
