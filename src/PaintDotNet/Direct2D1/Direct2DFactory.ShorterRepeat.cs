/*
 * Sealed top of the factory chain; its private constructor blocks outside instantiation.
 */
namespace PaintDotNet.Direct2D1
{
    internal sealed class Direct2DFactory 
        : Direct2DFactory1
    {
        private Direct2DFactory()
        {
        }
    }
}
