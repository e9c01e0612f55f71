/*
 * Declares creating a Direct2D factory from a factory type and a debug level.
 */
#pragma warning disable CA1822

namespace PaintDotNet.Direct2D1
{
    internal interface IDirect2DFactoryCreator
    {
        IDirect2DFactory Create(FactoryType factoryType, DebugLevel debugLevel);
    }
}
