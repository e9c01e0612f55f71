/*
 * Chooses whether the factory is single-threaded or multithreaded.
 */
namespace PaintDotNet.Direct2D
{
    public enum Direct2DFactoryType
        : int
    {
        SingleThreaded = 0,
        MultiThreaded = 1,
    }
}
