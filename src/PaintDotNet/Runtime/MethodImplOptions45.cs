/*
 * Re-exposes the framework's AggressiveInlining flag as a constant in this namespace.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Runtime
{
    public static class MethodImplOptions45
    {
        public const MethodImplOptions AggressiveInlining = MethodImplOptions.AggressiveInlining;
    }
}
