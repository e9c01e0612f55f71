// The namespace that GammaConversionBitmapTransform names in a using directive; none of its types
// stands in the parts yet.
namespace PaintDotNet.Buffers
{
}
