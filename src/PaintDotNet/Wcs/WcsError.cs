/*
 * Error codes; unchecked turns 0x800707DB into a negative int.
 */
namespace PaintDotNet.Wcs
{
    internal static class WcsError
    {
        public const int E_INVALID_COLORSPACE = 8007070;

        public const int E_INVALID_PROFILE = unchecked((int)0x800707DB);
    }
}
