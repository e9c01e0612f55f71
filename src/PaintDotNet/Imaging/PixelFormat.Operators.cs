/*
 * Defines PixelFormat inequality as the negation of Equals, passing both operands by reference.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

partial struct PixelFormat
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(in PixelFormat a, in PixelFormat b)
    {
        return !a.Equals(in b);
    }
}
