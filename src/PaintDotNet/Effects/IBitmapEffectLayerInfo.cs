using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// A layer of the document as a bitmap effect sees it: the layer information of IEffectLayerInfo,
    /// handed out through IBitmapEffectDocumentInfo.Layers.
    /// </summary>
    public interface IBitmapEffectLayerInfo
        : IEffectLayerInfo,
          IInternalImpl
    {
        new IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat);
    }
}
