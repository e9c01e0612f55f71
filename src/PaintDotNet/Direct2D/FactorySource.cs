/*
 * Chooses between a global and a per-thread factory; Default has the same value as PerThread.
 */
namespace PaintDotNet.Direct2D
{
    public enum FactorySource
    {
        Global = 0,
        PerThread = 1,
        Default = PerThread
    }
}
