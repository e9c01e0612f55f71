/*
 * Names the two byte orders, big-endian and little-endian.
 */
namespace PaintDotNet.Data
{
    internal enum Endianness
    {
        Big,
        Little,
    }
}
