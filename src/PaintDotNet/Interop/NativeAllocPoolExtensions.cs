/*
 * Overloads that turn signed lengths or element counts of an unmanaged type into a byte count,
 * with overflow checks, then call the pool's byte-based Rent and Return.
 */
namespace PaintDotNet.Interop;

internal static class NativeAllocPoolExtensions
{
    public static unsafe NativeAlloc Rent(
        this NativeAllocPool pool,
        nint minimumLength,
        bool zeroFill = true)
    {
        // The checked cast throws OverflowException on a negative length instead of wrapping to a
        // huge size.
        return pool.Rent(checked((nuint)minimumLength), zeroFill);
    }

    public static unsafe NativeAlloc<T> Rent<T>(
        this NativeAllocPool pool,
        nuint minimumLength,
        bool zeroFill = true)
        where T : unmanaged
    {
        // Bytes are elements times sizeof(T), so 10 ints ask for 40 bytes; checked makes an
        // overflowing product throw rather than rent a too-small buffer.
        return NativeAlloc<T>.Take(pool.Rent(checked(minimumLength * (nuint)sizeof(T)), zeroFill));
    }

    public static NativeAlloc<T> Rent<T>(
        this NativeAllocPool pool,
        nint minimumLength,
        bool zeroFill = true)
        where T : unmanaged
    {
        return Rent<T>(pool, checked((nuint)minimumLength), zeroFill);
    }

    public static unsafe void Return<T>(
        this NativeAllocPool pool,
        NativeAlloc<T> allocT)
        where T : unmanaged
    {
        var alloc = allocT.DetachNativeAlloc();
        pool.Return(alloc);
    }
}
