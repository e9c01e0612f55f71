/*
 * Declares two extend modes whose values, 0 and 3, are not consecutive, so no dense range can be
 * assumed.
 */
namespace PaintDotNet.Imaging
{
    public enum BitmapExtendMode
    {
        Clamp = 0,
        Zero = 3,
    }
}
