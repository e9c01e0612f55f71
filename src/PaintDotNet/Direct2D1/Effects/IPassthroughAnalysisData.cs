/*
 * Analysis result that holds pixel data with its location, readable as a bitmap in a chosen format
 * or as a float4 region pointer.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    public interface IPassthroughAnalysisData
        : IObjectRef,
          IInternalImpl
    {
        Point2Int32 Location { get; }
        IBitmap GetBitmap(in PixelFormat format);
        RegionPtr<Vector4Float> AsRegionPtr();
    }
}
