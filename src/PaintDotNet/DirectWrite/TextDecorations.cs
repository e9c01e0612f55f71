using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Additional decorations to apply to text.
    /// </summary>
    [Flags]
    public enum TextDecorations
    {
        /// <summary>
        /// No decorations.
        /// </summary>
        None = 0,

        /// <summary>
        /// Underline.
        /// </summary>
        Underline = 1,

        /// <summary>
        /// Strike-through.
        /// </summary>
        Strikethrough = 2,
    }
}
