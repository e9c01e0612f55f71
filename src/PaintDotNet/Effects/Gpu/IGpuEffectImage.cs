using PaintDotNet.Direct2D1;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// An image handed to a GPU effect, which also tells its alpha mode and colour context.
    /// </summary>
    public interface IGpuEffectImage
        : IDeviceImage,
          IDeviceImageFormatInfo
    {
    }

    /// <summary>
    /// One of the effect's input images: the source, the selection mask, a layer or the composite
    /// image of the document.
    /// </summary>
    public interface IGpuEffectInputImage
        : IGpuEffectImage
    {
    }
}
