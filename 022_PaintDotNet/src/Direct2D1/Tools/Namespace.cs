// AffineTransform2DEffect2.19.cs imports this namespace but uses none of its types, which stand
// nowhere in the parts; declaring the namespace lets that import resolve.
namespace PaintDotNet.Direct2D1.Tools
{
}
