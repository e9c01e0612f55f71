/*
 * Checks whether a Matrix4x4Float touches only its upper-left 3x3 block.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using CommunityToolkit.HighPerformance;

namespace PaintDotNet.Rendering;

internal static class Matrix4x4FloatExtensions
{
    /// <summary>
    /// Gets whether this is a 3x3 matrix.
    /// </summary>
    public static bool Is3x3Matrix(this in Matrix4x4Float matrix)
    {
        // Any NaN in a checked cell makes this false, because NaN never compares equal.
        return matrix.M14 == 0 && matrix.M24 == 0 && matrix.M34 == 0 && matrix.M41 == 0 && matrix.M42 == 0 &&
               matrix.M43 == 0 && matrix.M44 == 1;
    }
}
