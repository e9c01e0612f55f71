/*
 * Declares an empty static class named UIA in the arm64 Animation namespace.
 */
using System.Runtime.CompilerServices;

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable SA1625

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    public static class UIA
    {
    }
}
