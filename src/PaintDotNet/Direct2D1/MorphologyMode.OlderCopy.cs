/*
 * Chooses whether a morphology effect shrinks (Erode) or grows (Dilate) bright regions.
 */
namespace PaintDotNet.Direct2D1
{
    public enum MorphologyMode
        : int
    {
        Erode = 0,
        Dilate = 1,
    }
}
