using PaintDotNet.Dxgi;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System.Diagnostics;
using PaintDotNet.Direct3D;
using PaintDotNet.Interop;
namespace PaintDotNet.Direct3D11;

internal sealed partial class D3D11DeviceCache
{
    /// <summary>
    /// Private object keys mean no other code can read or overwrite these attached values by
    /// accident.
    /// </summary>
    private static readonly object CacheFlagsKey = new();
    private static readonly object CacheIsolationTagKey = new();

    /// <summary>
    /// Each thread gets its own cache; the lock below still guards the list against reentrant or
    /// cross-thread use of an instance handed to another thread.
    /// </summary>
    [ThreadStatic]
    private static D3D11DeviceCache? instance;

    /// <summary>
    /// Lazy creation needs no synchronization because the field is per thread.
    /// </summary>
    public static D3D11DeviceCache PerThread => instance ?? (instance = new());

    private readonly CriticalSection sync = new Win32CriticalSection();
    private readonly List<SoftReference<ID3D11Device>> cachedDevices = [];

    /// <summary>
    /// Initializes a new instance of the <see cref="D3D11DeviceCache"/> class.
    /// </summary>
    private D3D11DeviceCache()
    {
    }

    /// <summary>
    /// Checks if an <see cref="ID3D11Device"/> instance was obtained by this cache.
    /// </summary>
    /// <param name="device">The Direct3D 11 device.</param>
    /// <returns>
    /// <see langword="true"/> if it was obtained by this cache, otherwise
    /// <see langword="false"/>.
    /// </returns>
    public bool IsDeviceCached(ID3D11Device device)
    {
        // Devices are compared by COM identity, so different wrappers around the same native
        // device still count as a match.
        using var thisDeviceComObject = device.CastOrCreateRefUnsafe<IComObjectRef>();

        using (sync.UseLock())
        {
            for (int i = 0, n = this.cachedDevices.Count; i < n; i++)
            {
                var cachedDevice = this.cachedDevices[i].Target;
                if (cachedDevice is null)
                {
                    // Entries whose device is gone are pruned during the scan; i and n are stepped
                    // back so the element that shifts into slot i is still checked.
                    this.cachedDevices.RemoveAt(i);
                    --i;
                    --n;
                    continue;
                }

                using var cachedDeviceComObject = cachedDevice.CastOrCreateRef<IComObjectRef>();
                if (thisDeviceComObject.Ref.IsSameComObject(cachedDeviceComObject.Ref))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Gets the cache flags which are associated with the given device,
    /// or <see langword="null"/>.
    /// </summary>
    public D3D11DeviceCacheFlag? GetCacheFlags(ID3D11Device device)
    {
        // Data is attached to the innermost reference so that every wrapper of the same device
        // shares the same flags and tag.
        return AttachedData.TryGetValue<D3D11DeviceCacheFlag>(device.GetInnermostRef(), CacheFlagsKey, out var flags)
            ? flags
            : null;
    }

    /// <summary>
    /// Sets the cache flags for the given device.
    /// </summary>
    private static void SetCacheFlags(ID3D11Device device, D3D11DeviceCacheFlag flags)
        => AttachedData.SetValue(device.GetInnermostRef(), CacheFlagsKey, flags);

    /// <summary>
    /// Gets the cache isolation tag which is associated with the given device,
    /// or <see langword="null"/>.
    /// </summary>
    public string? GetIsolationTag(ID3D11Device device)
    {
        return AttachedData.TryGetValue<string>(device.GetInnermostRef(), CacheIsolationTagKey, out var tag)
            ? tag
            : null;
    }

    /// <summary>
    /// Sets the cache isolation tag for the given device.
    /// </summary>
    private static void SetIsolationTag(ID3D11Device device, string isolationTag)
        => AttachedData.SetValue(device.GetInnermostRef(), CacheIsolationTagKey, isolationTag);

    /// <summary>
    /// Gets or creates a Direct3D 11 device.
    /// </summary>
    public ID3D11Device GetOrCreateDevice3D(
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag createDeviceFlags,
        ReadOnlySpan<D3DFeatureLevel> featureLevels,
        D3D11DeviceCacheFlag cacheFlags,
        string isolationTag)
    {
        InteropErrorInfo error = this.TryGetOrCreateDevice3D(
            adapter,
            driverType,
            createDeviceFlags,
            featureLevels,
            cacheFlags,
            isolationTag,
            out ID3D11Device? device3D,
            out _);

        error.ThrowIfError();
        return device3D;
    }

    /// <summary>
    /// Tries to get or create a Direct3D 11 device.
    /// </summary>
    public InteropErrorInfo TryGetOrCreateDevice3D(
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag createDeviceFlags,
        ReadOnlySpan<D3DFeatureLevel> featureLevels,
        D3D11DeviceCacheFlag cacheFlags,
        string isolationTag,
        out ID3D11Device device3D,
        out D3DFeatureLevel featureLevel)
    {
        // Either an adapter or a concrete driver type must be given, never both and never neither;
        // for example, a null adapter with Unknown driver type throws.
        if (adapter is not null)
        {
            if (driverType != D3DDriverType.Unknown)
            {
                throw new ArgumentException($"If {nameof(adapter)} is non-null, then {nameof(driverType)} must be {nameof(D3DDriverType)}.{nameof(D3DDriverType.Unknown)}");
            }
        }
        else
        {
            if (driverType == D3DDriverType.Unknown)
            {
                throw new ArgumentException($"If {nameof(adapter)} is null, then {nameof(driverType)} must not be {nameof(D3DDriverType)}.{nameof(D3DDriverType.Unknown)}");
            }
        }

        // Lookup and creation run under one lock so that two callers cannot both miss the cache
        // and each create a device.
        using (sync.UseLock())
        {
            return TryGetOrCreateDevice3DImpl(
                adapter,
                driverType,
                createDeviceFlags,
                featureLevels,
                cacheFlags,
                isolationTag,
                out device3D,
                out featureLevel);
        }
    }

    private static bool CheckFeatureLevel(
        D3DFeatureLevel deviceFeatureLevel,
        ReadOnlySpan<D3DFeatureLevel> requestedFeatureLevels)
    {
        // Find if deviceFeatureLevel meets any of the requestedFeatureLevels
        foreach (D3DFeatureLevel requestedFeatureLevel in requestedFeatureLevels)
        {
            // A device qualifies if its level reaches any requested one; for example, a device at
            // 11_0 satisfies a request list of {11_1, 10_0} through 10_0. An empty list never
            // matches.
            if (deviceFeatureLevel >= requestedFeatureLevel)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Compiled out of release builds; calls to it disappear there.
    /// </summary>
    [Conditional("DEBUG")]
    private void PrintDeviceCount()
    {
        using (sync.UseLock())
        {
            _ = this.cachedDevices.Count;
        }
    }
}
