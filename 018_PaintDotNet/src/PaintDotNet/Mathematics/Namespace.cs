// PdnMosaicEffect.cs imports this namespace but uses none of its types (its packer's random source,
// vectors and arrays stand in PaintDotNet.Effects.Gpu, PaintDotNet.Rendering and PaintDotNet);
// declaring the namespace lets that import resolve.
namespace PaintDotNet.Mathematics
{
}
