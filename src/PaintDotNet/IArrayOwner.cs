/*
 * Lends an array through an ArrayHandle, whose Dispose calls ReleaseArray.
 */
namespace PaintDotNet
{
    internal interface IArrayOwner<T>
        : ISpannable<T>,
          IReadOnlySpannable<T>
    {
        ArrayHandle<T> AcquireArray();
        void ReleaseArray();
    }
}
