/*
 * Chooses whether a Direct2D factory is single-threaded or multithreaded.
 */
namespace PaintDotNet.Direct2D1;

public enum FactoryType
{
    SingleThreaded = 0,
    Multithreaded = 1
}
