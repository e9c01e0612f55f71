using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnSurfaceBlurEffect
    {
        internal sealed partial class Impl
        {
            private sealed partial class ShaderTransform
            {
                /// <summary>
                /// An output pixel reads the input over the sampling rect around it (its offsets
                /// from the pixel), so a rect is moved by the sampling rect's location and grown
                /// by its size, in 64 bits and then clamped to the logical bounds. The sampling
                /// rect is symmetric about the pixel, so the same mapping also gives the input
                /// rect an output rect needs.
                /// </summary>
                public void MapInvalidRect(
                    int inputIndex,
                    RectInt32 invalidInputRect,
                    out RectInt32 invalidOutputRect)
                {
                    var offsetRect = RectInt64.Offset(invalidInputRect, this.samplingRect.Location);
                    var grownRect = new RectInt64(
                        offsetRect.Location,
                        width: offsetRect.Width + this.samplingRect.Width,
                        height: offsetRect.Height + this.samplingRect.Height);
                    invalidOutputRect = (RectInt32)RectInt64.Intersect(grownRect, RectInt32.LogicallyInfinite);
                }
            }
        }
    }
}
