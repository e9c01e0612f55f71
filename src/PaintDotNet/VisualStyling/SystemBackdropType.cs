/*
 * Backdrop materials as unsigned values, with Auto at 0 and None at 1.
 */
namespace PaintDotNet.VisualStyling
{
    // EnumBoss's auto-generated code
    internal enum SystemBackdropType
        : uint
    {
        Auto = 0u,
        None = 1u,
        Mica = 2u,
        Acrylic = 3u,
        MicaAlt = 4u,
    }
}
