/*
 * Defines two content layer values, Interior as zero and Outline as one.
 */
namespace PaintDotNet.Tools.Shapes
{
    internal enum ShapeToolContentLayer
    {
        Interior = 0,
        Outline = 1
    }
}
