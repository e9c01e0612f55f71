/*
 * Sets whether resources are used from one thread only or protected for use from many threads.
 */
namespace PaintDotNet.Direct2D1
{
    public enum ThreadingMode
        : int
    {
        SingleThreaded = 0,
        MultiThreaded = 1,
    }
}
