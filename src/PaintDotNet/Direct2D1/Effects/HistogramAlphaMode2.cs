/*
 * Alpha mode for the histogram effect, premultiplied or straight, numbered from 1.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_HISTOGRAM_ALPHA_MODE
    public enum HistogramAlphaMode2
    {
        Premultiplied = 1,
        Straight = 2
    }
}
