/*
 * Holds one kernel tap: a sample position and its weight.
 */
namespace PaintDotNet.Rendering;

internal readonly record struct KernelSample
{
    public Vector2Double XY { get; init; }

    public double Weight { get; init; }

    public KernelSample()
    {
    }

    public KernelSample(Vector2Double xy, double weight)
    {
        XY = xy;
        Weight = weight;
    }

    public KernelSample(double x, double y, double w)
        : this(new Vector2Double(x,y), w)
    {
    }

    /// <summary>
    /// Packs the position into the first two components, zero into the third and the weight into
    /// the fourth.
    /// </summary>
    public static implicit operator Vector4Double(KernelSample kernelSample) => new Vector4Double(kernelSample.XY, 0, kernelSample.Weight);
}
