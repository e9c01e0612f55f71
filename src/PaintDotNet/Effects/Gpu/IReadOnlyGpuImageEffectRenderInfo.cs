namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// The render settings of an image effect, read-only. An image effect adds no settings to those
    /// of every GPU effect; the interface marks the kind, so that the writable
    /// IGpuImageEffectRenderInfo hands back this view from ToReadOnly.
    /// </summary>
    public interface IReadOnlyGpuImageEffectRenderInfo
        : IReadOnlyGpuEffectRenderInfo
    {
    }

    /// <summary>
    /// The render settings of a drawing effect (an image effect that draws), read-only; like the
    /// image-effect view it adds no settings.
    /// </summary>
    public interface IReadOnlyGpuDrawingEffectRenderInfo
        : IReadOnlyGpuImageEffectRenderInfo
    {
    }
}
