/*
 * Walks a factory's adapters by index, from 0 until the first index where GetAdapter returns null.
 */
using System.Collections.Generic;

namespace PaintDotNet.Dxgi;

internal static class DxgiFactory1Extensions
{
    public static IEnumerable<IDxgiAdapter1> EnumerateAdapters(this IDxgiFactory1 factory)
    {
        int adapterIndex = 0;
        while (true)
        {
            IDxgiAdapter1? adapter = factory.GetAdapter(adapterIndex);
            if (adapter is null)
            {
                break;
            }

            // Adapters are fetched lazily, one per step, and the caller owns each one yielded.
            yield return adapter;
            ++adapterIndex;
        }
    }

    public static int GetAdapterCount(this IDxgiFactory1 factory)
    {
        int adapterCount = 0;
        while (true)
        {
            using IDxgiAdapter1? adapter = factory.GetAdapter(adapterCount);
            if (adapter is null)
            {
                break;
            }

            ++adapterCount;
        }

        return adapterCount;
    }

    internal static IDxgiAdapter1? GetDefaultAdapter(this IDxgiFactory1 factory)
    {
        return factory.GetAdapter(0);
    }
}
