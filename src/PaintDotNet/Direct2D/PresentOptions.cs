using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes options that can be performed while flipping a presentation buffer.
    /// </summary>
    [Flags]
    public enum PresentOptions
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Specifies that the buffer being flipped should be retained for future flips.
        /// </summary>
        /// <remarks>
        /// If this value is specified the backbuffer cannot be resized.
        /// </remarks>
        RetainContents = 0x00000001,

        /// <summary>
        /// Specifies that the present should not wait for VBlank.
        /// </summary>
        /// <remarks>
        /// Presents with option Immediately are not scheduled with a scanline alignment generally
        /// resulting in tearing.
        /// </remarks>
        Immediately = 0x00000002,
    }
}
