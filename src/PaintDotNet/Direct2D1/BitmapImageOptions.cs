using System;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// How a bitmap image is made from a bitmap source (BitmapImage.Create); flags, so options can
    /// be combined; Default sets none.
    /// </summary>
    [Flags]
    public enum BitmapImageOptions
    {
        Default = 0,

        /// <summary>
        /// The image's pixels are not kept in a device cache; they are read from the source when drawn.
        /// </summary>
        DoNotCache = 1,

        /// <summary>
        /// The image gives its pixels with straight (not premultiplied) alpha.
        /// </summary>
        UseStraightAlpha = 2,

        /// <summary>
        /// The pixels are not converted from the source's color context to the device context's.
        /// </summary>
        DisableColorSpaceConversion = 4,

        /// <summary>
        /// The older name of <see cref="DisableColorSpaceConversion"/>: the caller has prepared the
        /// pixels itself, so the image keeps the source's color context and does no conversion.
        /// </summary>
        Prepared = DisableColorSpaceConversion,

        /// <summary>
        /// The source's pixels are taken as premultiplied as they stand: a straight-alpha format is
        /// read as its premultiplied twin and no alpha step runs, so the values reach the image
        /// unchanged (a caller that does its own alpha and color steps, as printing does).
        /// </summary>
        Premultiplied = 8
    }
}
