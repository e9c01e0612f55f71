/*
 * Combines a device context, its factories and a resource cache, and adds a method that returns a
 * device context.
 */
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D1
{
    internal interface IDrawingContext
        : IDeviceContext,
          IDeviceEffectFactory,
          IDeviceColorContextFactory,
          ILookupTable3DFactory,
          IResourceCache
    {
        IDeviceContext GetDeviceContext();
    }
}
