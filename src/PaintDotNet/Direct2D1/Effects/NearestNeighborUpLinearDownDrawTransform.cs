namespace PaintDotNet.Direct2D1.Effects;

partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearDownDrawTransform
        : BaseDrawTransform
    {
    }
}
