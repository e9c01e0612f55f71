/*
 * Keys for system colors, numbered from zero in declaration order, so each key can index a table.
 */
namespace PaintDotNet.Imaging
{
    internal enum SystemColorKey
    {
        ActiveBorder,
        ActiveCaption,
        ActiveCaptionText,
        AppWorkspace,
        Control,
        ControlDark,
        ControlDarkDark,
        ControlLight,
        ControlLightLight,
        ControlText,
        Desktop,
        GradientActiveCaption,
        GradientInactiveCaption,
        GrayText,
        Highlight,
        HighlightText,
        HotTrack,
        InactiveBorder,
        InactiveCaption,
        InactiveCaptionText,
        Info,
        InfoText,
        Menu,
        MenuBar,
        MenuHighlight,
        MenuText,
        ScrollBar,
        Window,
        WindowFrame,
        WindowText,

        /// <summary>
        /// _Count equals the number of keys above it (30, ActiveBorder through WindowText), so it
        /// can size an array indexed by key. New keys must go above it or the count breaks.
        /// </summary>
        _Count,
    }
}
