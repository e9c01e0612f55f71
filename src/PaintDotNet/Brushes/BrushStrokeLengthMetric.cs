/*
 * How a stroke's length is measured. For a 3 by 4 step, Euclidean gives 5 and MaxWidthOrHeight
 * gives 4, the larger side.
 */
namespace PaintDotNet.Brushes;

internal enum BrushStrokeLengthMetric
{
    Euclidean,

    // L-infinity.
    MaxWidthOrHeight,
}
