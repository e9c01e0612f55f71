/*
 * Walks adapters in the factory's order for the given GPU preference and returns the first one the
 * caller's predicate accepts, or null if none is accepted.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi;

internal static partial class DxgiFactory6Extensions
{
    public static IDxgiAdapter? GetAdapterByGpuPreference(this IDxgiFactory6 dxgiFactory, DxgiGpuPreference gpuPreference, Func<IDxgiAdapter, bool> selector)
    {
        using var act = Systrace.BeginEvent();

        for (int i = 0; i < int.MaxValue; ++i)
        {
            IDxgiAdapter? result = dxgiFactory.GetAdapterByGpuPreference(i, gpuPreference);

            // A null adapter at index i ends the search with no match.
            if (result is null)
            {
                return null;
            }

            if (selector(result))
            {
                return result;
            }
            else
            {
                // Rejected adapters are disposed here, so the caller owns only the returned one.
                result.Dispose();
            }
        }

        return null;
    }
}
