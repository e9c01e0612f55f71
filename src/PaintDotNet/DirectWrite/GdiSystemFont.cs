using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// A GDI system font type.
    /// </summary>
    internal enum GdiSystemFont
    {
        /// <summary>
        /// The caption font.
        /// </summary>
        Caption = 0,

        /// <summary>
        /// The small caption font.
        /// </summary>
        SmallCaption = 1,

        /// <summary>
        /// The menu font.
        /// </summary>
        Menu = 2,

        /// <summary>
        /// The status font.
        /// </summary>
        Status = 3,

        /// <summary>
        /// The message font.
        /// </summary>
        Message = 4,
    }
}
