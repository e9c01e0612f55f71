/*
 * Opacity hint for a bitmap source: default, known not opaque, or known opaque.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal enum BitmapSourceOpacityMetadata
    {
        Default = 0,
        NotOpaque = 1,
        Opaque = 2
    }
}
