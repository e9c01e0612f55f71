using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// The lookup and creation half of the cache, run under its lock: a cached device is reused when
/// it was made on the same adapter (or driver type), with the same creation flags, cache flags and
/// isolation tag, at a feature level that meets one of those asked; otherwise a new device is made
/// and remembered. The cache keeps its own reference; each caller gets a new one to dispose.
/// </summary>
internal sealed partial class D3D11DeviceCache
{
    private static readonly object CacheSourceKey = new();

    private InteropErrorInfo TryGetOrCreateDevice3DImpl(
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag createDeviceFlags,
        ReadOnlySpan<D3DFeatureLevel> featureLevels,
        D3D11DeviceCacheFlag cacheFlags,
        string isolationTag,
        out ID3D11Device device3D,
        out D3DFeatureLevel featureLevel)
    {
        // A device made on an adapter is told apart by the adapter's LUID, one made by driver
        // type (hardware, WARP, ...) by that type.
        (long? AdapterLuid, D3DDriverType DriverType) source = adapter is not null
            ? (adapter.Description.AdapterLuid, D3DDriverType.Unknown)
            : (null, driverType);

        for (int i = 0, n = this.cachedDevices.Count; i < n; i++)
        {
            ID3D11Device? cachedDevice = this.cachedDevices[i].Target;
            if (cachedDevice is null || cachedDevice.IsDisposed)
            {
                this.cachedDevices.RemoveAt(i);
                --i;
                --n;
                continue;
            }

            if (GetCacheFlags(cachedDevice) == cacheFlags &&
                string.Equals(GetIsolationTag(cachedDevice), isolationTag, StringComparison.Ordinal) &&
                cachedDevice.CreationFlags == createDeviceFlags &&
                CheckFeatureLevel(cachedDevice.FeatureLevel, featureLevels) &&
                AttachedData.TryGetValue<(long?, D3DDriverType)>(cachedDevice.GetInnermostRef(), CacheSourceKey, out var cachedSource) &&
                cachedSource == source)
            {
                device3D = cachedDevice.CreateRef<ID3D11Device>();
                featureLevel = cachedDevice.FeatureLevel;
                return default;
            }
        }

        InteropErrorInfo error = D3D11Device.TryCreate(
            adapter,
            driverType,
            createDeviceFlags,
            featureLevels,
            out ID3D11Device? newDevice,
            out featureLevel);

        if (error.IsError)
        {
            device3D = null!;
            return error;
        }

        SetCacheFlags(newDevice!, cacheFlags);
        if (isolationTag is not null)
        {
            SetIsolationTag(newDevice!, isolationTag);
        }

        AttachedData.SetValue(newDevice!.GetInnermostRef(), CacheSourceKey, source);
        this.cachedDevices.Add(new SoftReference<ID3D11Device>(newDevice));
        PrintDeviceCount();

        device3D = newDevice.CreateRef<ID3D11Device>();
        return default;
    }
}
