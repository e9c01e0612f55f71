using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Interop;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Convenience overloads for feeding constant bytes to a pixel shader transform.
    /// </summary>
    internal static class PixelShaderTransformExtensions
    {
        /// <summary>
        /// Writes the specified constant data into the HLSL constant buffer.
        /// </summary>
        /// <param name="transform">The transform being extended.</param>
        /// <param name="buffer">The input constant data to copy.</param>
        public static void SetConstants(this IPixelShaderTransform transform, ReadOnlyMemory<byte> buffer)
        {
            // Only the current contents of the memory are passed on. The byte count must match the
            // layout of the shader's constant buffer.
            transform.SetConstants(buffer.Span);
        }
    }
}
