/*
 * Exposes the factory's adapter-by-GPU-preference lookup as a lazy sequence, asking for index 0,
 * 1, 2 and so on until the factory returns null.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi;

internal static partial class DxgiFactory6Extensions
{
    public static IEnumerable<IDxgiAdapter1> EnumerateAdaptersByGpuPreference(this IDxgiFactory6 factory, DxgiGpuPreference gpuPreference)
    {
        for (int i = 0; ; ++i)
        {
            using var adapter = factory.GetAdapterByGpuPreference(i, gpuPreference);

            // A null adapter ends the sequence; if the caller stops early, disposing the
            // enumerator still runs the using for the current adapter.
            if (adapter is null)
            {
                break;
            }

            var sp = adapter.TryCastOrCreateRef<IDxgiAdapter1>();
            yield return sp.DetachOrCreateRef();
        }
    }
}
