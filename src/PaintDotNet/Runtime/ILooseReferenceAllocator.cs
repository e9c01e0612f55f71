namespace PaintDotNet.Runtime
{
    /// <summary>
    /// Makes the loose references that a cache keeps beside (or instead of) its strong ones, so
    /// the cache decides how long a value may outlive its last strong holder.
    /// </summary>
    internal interface ILooseReferenceAllocator
    {
        ILooseReference<T> Allocate<T>(T target)
            where T : class;
    }
}
