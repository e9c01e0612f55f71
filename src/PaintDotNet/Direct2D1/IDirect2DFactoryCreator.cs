/*
 * Produces factories used instead of natively created Direct2D factories.
 */
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal interface IDirect2DFactoryCreator
    {
        IDirect2DFactory Create(FactoryType factoryType, DebugLevel debugLevel);
    }
}
