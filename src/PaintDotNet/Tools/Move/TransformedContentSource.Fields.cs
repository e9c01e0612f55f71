namespace PaintDotNet.Tools.Move;

using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

/// <summary>
/// What the transformed content source keeps from its constructor: the shared context that renders
/// the content, the source area it covers, the transform (with its inverse, as the renderers take
/// it), how it resamples, whether the coverage mask's edges are antialiased, the gamma it
/// resamples in, and a token that reports its own cancellation to the context.
/// </summary>
partial class TransformedContentSource
{
    private readonly TransformedContentContext context;
    private readonly RectInt32 srcCoverageBounds;
    private readonly Matrix3x2DoubleHelper matrixHelper;
    private readonly AffineTransform2DInterpolationMode2 interpolationMode;
    private readonly bool enableCoverageMaskAntialiasing;
    private readonly GammaMode gammaMode;
    private readonly ICancellationToken cancelToken;
}
