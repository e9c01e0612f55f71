namespace PaintDotNet.Direct2D1;

/// <summary>
/// Marks a wrapper of a native Direct2D object that is not thread-safe by itself: every call into it
/// goes through the lock of the factory it is bound to (see D2D1ThreadUnsafeObject).
/// </summary>
internal interface IDirect2DThreadUnsafe
{
}
