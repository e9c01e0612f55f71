/*
 * SVG aspect-ratio alignments: None applies no alignment, and the other nine pair Min, Mid or Max
 * on X with Min, Mid or Max on Y.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SvgAspectAlign
        : int
    {
        None = 0,
        XMinYMin = 1,
        XMidYMin = 2,
        XMaxYMin = 3,
        XMinYMid = 4,
        XMidYMid = 5,
        XMaxYMid = 6,
        XMinYMax = 7,
        XMidYMax = 8,
        XMaxYMax = 9
    }
}
