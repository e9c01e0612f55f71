/*
 * Brush categories; Basic is the only member.
 */
namespace PaintDotNet.Brushes;

internal enum BrushCategory
{
    Basic,
}
