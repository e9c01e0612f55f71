/*
 * Adds a parameterless Pin that pins an IPinnable at element index zero.
 */
using System.Buffers;
using PaintDotNet.Rendering;

namespace PaintDotNet
{
    internal static class PinnableExtensions
    {
        public static MemoryHandle Pin(this IPinnable pinnable) => pinnable.Pin(0);
    }
}
