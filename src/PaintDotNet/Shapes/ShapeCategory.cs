/*
 * Groups shapes into seven categories, the last being Custom.
 */
namespace PaintDotNet.Shapes;

internal enum ShapeCategory
{
    Basic,
    Lines,
    PolygonsAndStars,
    Arrows,
    Callouts,
    Symbols,
    Custom
}
