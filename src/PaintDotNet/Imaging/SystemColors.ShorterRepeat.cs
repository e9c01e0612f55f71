/*
 * Named access to system colors, each property building a SystemColor from the SystemColorKey of
 * the same name.
 */
namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Holds no state. Its 30 properties map one-to-one onto SystemColorKey members with matching
    /// names, so a new color needs both a key and a property here.
    /// </summary>
    internal static class SystemColors
    {
        /// <summary>
        /// The expression-bodied getter builds a new SystemColor on every read; nothing is cached,
        /// and each read simply wraps the key. Whatever a color later resolves to is decided by
        /// SystemColor and its key, not by this class, so this list stays a plain table of names.
        /// </summary>
        public static SystemColor ActiveBorder => new(SystemColorKey.ActiveBorder);

        public static SystemColor ActiveCaption => new(SystemColorKey.ActiveCaption);

        public static SystemColor ActiveCaptionText => new(SystemColorKey.ActiveCaptionText);

        public static SystemColor AppWorkspace => new(SystemColorKey.AppWorkspace);

        public static SystemColor Control => new(SystemColorKey.Control);

        public static SystemColor ControlDark => new(SystemColorKey.ControlDark);

        public static SystemColor ControlDarkDark => new(SystemColorKey.ControlDarkDark);

        public static SystemColor ControlLight => new(SystemColorKey.ControlLight);

        public static SystemColor ControlLightLight => new(SystemColorKey.ControlLightLight);

        public static SystemColor ControlText => new(SystemColorKey.ControlText);

        public static SystemColor Desktop => new(SystemColorKey.Desktop);

        public static SystemColor GradientActiveCaption => new(SystemColorKey.GradientActiveCaption);

        public static SystemColor GradientInactiveCaption => new(SystemColorKey.GradientInactiveCaption);

        public static SystemColor GrayText => new(SystemColorKey.GrayText);

        public static SystemColor Highlight => new(SystemColorKey.Highlight);

        public static SystemColor HighlightText => new(SystemColorKey.HighlightText);

        public static SystemColor HotTrack => new(SystemColorKey.HotTrack);

        public static SystemColor InactiveBorder => new(SystemColorKey.InactiveBorder);

        public static SystemColor InactiveCaption => new(SystemColorKey.InactiveCaption);

        public static SystemColor InactiveCaptionText => new(SystemColorKey.InactiveCaptionText);

        public static SystemColor Info => new(SystemColorKey.Info);

        public static SystemColor InfoText => new(SystemColorKey.InfoText);

        public static SystemColor Menu => new(SystemColorKey.Menu);

        public static SystemColor MenuBar => new(SystemColorKey.MenuBar);

        public static SystemColor MenuHighlight => new(SystemColorKey.MenuHighlight);

        public static SystemColor MenuText => new(SystemColorKey.MenuText);

        public static SystemColor ScrollBar => new(SystemColorKey.ScrollBar);

        public static SystemColor Window => new(SystemColorKey.Window);

        public static SystemColor WindowFrame => new(SystemColorKey.WindowFrame);

        /// <summary>
        /// Like every other entry, this one passes its key through unchanged, so a rename here must
        /// match the key's name to keep the pairing clear.
        /// </summary>
        public static SystemColor WindowText => new(SystemColorKey.WindowText);
    }
}
