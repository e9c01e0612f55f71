using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Cache of Direct2D devices keyed by the underlying Direct3D 11 device and the factory. Each
/// thread gets its own instance, so callers on different threads never share an entry.
/// </summary>
internal sealed class D2D1DeviceCache
{
    [ThreadStatic]
    private static D2D1DeviceCache? instance;
    /// <summary>
    /// Being thread-static, the first access on each thread creates that thread's cache, and later
    /// calls on the same thread reuse it.
    /// </summary>
    public static D2D1DeviceCache PerThread => instance ??= new();

    private readonly CriticalSection sync = new Win32CriticalSection();

    private readonly D3D11DeviceCache d3d11DeviceCache = D3D11DeviceCache.PerThread;

    /// <summary>
    /// Entries are soft references, so a device nobody else holds can be reclaimed. Dead entries
    /// are pruned lazily during lookup.
    /// </summary>
    private readonly List<SoftReference<IDevice>> cachedDevices = [];

    /// <summary>
    /// Key under which each Direct2D device keeps its Direct3D 11 device alive through attached
    /// data.
    /// </summary>
    private static readonly object D3D11DeviceAttachedDataKey = new();

    private D2D1DeviceCache()
    {
    }

    /// <summary>
    /// Gets or creates a WARP device.
    /// </summary>
    /// <param name="d2dFactory">The <see cref="IDirect2DFactory"/> factory.</param>
    /// <param name="cacheFlags">Any applicable caching flags.</param>
    /// <param name="isolationTag">If applicable, this input string controls which devices are "the same."</param>
    /// <returns>The new or existing device.</returns>
    public IDevice GetOrCreateWarpDevice(IDirect2DFactory d2dFactory, D3D11DeviceCacheFlag cacheFlags, string? isolationTag)
    {
        return this.GetOrCreateDevice(
            d2dFactory,
            adapter: null,
            D3DDriverType.Warp,
            cacheFlags,
            isolationTag);
    }

    public IDevice GetOrCreateDevice(
        IDirect2DFactory d2dFactory,
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11DeviceCacheFlag cacheFlags,
        string? isolationTag)
    {
        // The default creation asks for BGRA support and feature level 11_0 only.
        return this.GetOrCreateDevice(
            d2dFactory,
            adapter,
            driverType,
            D3D11CreateDeviceFlag.BgraSupport,
            [D3DFeatureLevel.Level_11_0],
            cacheFlags,
            isolationTag);
    }

    public IDevice GetOrCreateDevice(
        IDirect2DFactory d2dFactory,
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag createDeviceFlags,
        ReadOnlySpan<D3DFeatureLevel> featureLevels,
        D3D11DeviceCacheFlag cacheFlags,
        string? isolationTag)
    {
        // The Direct3D device comes from the per-thread Direct3D cache first. Two requests with
        // the same adapter, settings and isolation tag therefore map to the same COM object, which
        // is what the identity check below matches on.
        using var device3D = this.d3d11DeviceCache.GetOrCreateDevice3D(
            adapter,
            driverType,
            createDeviceFlags,
            featureLevels,
            cacheFlags,
            isolationTag);

        // The lock covers both the pruning and the add, so the list is never changed while another
        // caller walks it.
        using var sl = this.sync.UseLock();
        using RefHandle<IComObjectRef> device3DRef = device3D.CastOrCreateRef<IComObjectRef>();

        for (int i = 0, count = this.cachedDevices.Count; i < count; ++i)
        {
            if (!this.cachedDevices[i].TryGetTarget(out IDevice? cachedDevice))
            {
                // Removing at i shifts the next entry into slot i. Stepping i and count back keeps
                // that entry from being skipped and the loop inside the shrunken list.
                this.cachedDevices.RemoveAt(i);
                --i;
                --count;
                continue;
            }

            using (ID3D11Device cachedDevice3D = cachedDevice.DxgiDevice.NotNull("cachedDevice.DxgiDevice").CreateRef<ID3D11Device>())
            {
                bool cachedDevice3DIsActive = this.d3d11DeviceCache.IsDeviceCached(cachedDevice3D);

                if (!cachedDevice3DIsActive)
                {
                    // The device underlying this cachedDevice is no longer in the ID3D11DeviceCache, so
                    // it is probably in the process of being destroyed. Let's evict it from our cache.
                    cachedDevice.Dispose();
                    this.cachedDevices.RemoveAt(i);
                    --i;
                    --count;
                    continue;
                }

                using RefHandle<IComObjectRef> cachedDevice3DRef = cachedDevice3D.CastOrCreateRef<IComObjectRef>();

                // Both the Direct3D COM identity and the factory must match. The same Direct3D
                // device used through a different factory gets its own Direct2D device.
                if (device3DRef.Ref.IsSameComObject(cachedDevice3DRef.Ref)
                    && cachedDevice.HasFactory(d2dFactory))
                {
                    // A new reference is handed out, so the caller owns it while the cache keeps
                    // only its soft reference.
                    return cachedDevice.CreateRef();
                }
            }
        }

        // There wasn't a match in the cache, let's create a new object.

        using IDxgiDevice dxgiDevice = device3D.CreateRef<IDxgiDevice>();

        IDevice newDevice = d2dFactory.CreateDevice(dxgiDevice);

        // This must happen before the device is shared, so the Direct3D device outlives every user
        // of the new Direct2D device.
        SetAttachedD3D11Device(newDevice, device3D);

        this.cachedDevices.Add(new SoftReference<IDevice>(newDevice));

        // The cache holds the original object softly and returns a separate reference for the
        // caller to dispose.
        return newDevice.CreateRef();
    }

    private static void SetAttachedD3D11Device(IDevice device2D, ID3D11Device d3d11Device)
    {
        // From MSDN:
        // ID2D1Device retains a strong reference to the DXGI device. This prevents the DXGI device from being
        // deleted, which in turn will also keep its adapter and the adapter's factory alive. However, it does
        // not prevent the following:
        // - Changing the device's factory: If this is done, the next properties retrieved from the device, such
        //   as its DXGI device, will have their factory changed if they exist and otherwise obtain the factory
        //   from the DXGI device's parents.
        // - Device removed: In any situation where the underlying graphics device is removed, the objects used
        //   to query and create it, such as the DXGI device, will also be removed.
        // Therefore, we must use an 'AttachedData' to keep the underlying ID3D11Device alive, for the duration
        // of the lifetime of the ID2D1Device.

        IObjectRef device2DComObject = device2D.GetInnermostRef();

        IObjectRef d3d11DeviceComObject = d3d11Device.GetInnermostRef();

        // The value is stored against the innermost objects, so any wrapper of the same COM object
        // finds the same attached data.
        AttachedData.SetValue(device2DComObject, D3D11DeviceAttachedDataKey, d3d11DeviceComObject);
    }
}
