/*
 * Counts a factory's adapters by requesting index 0, 1, 2 and so on until null comes back,
 * disposing each one; with two adapters, index 2 ends the loop and 2 is returned.
 */
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal static partial class DxgiFactoryExtensions
{
    public static int GetAdapterCount(this IDxgiFactory factory)
    {
        int adapterCount = 0;

        while (true)
        {
            using var adapter = factory.GetAdapter(adapterCount)!;

            if (adapter is null)
            {
                break;
            }

            ++adapterCount;
        }

        return adapterCount;
    }
}
