/*
 * Keeps one process-wide DXGI factory, created lazily under a static lock and handed out as new
 * references. EnableDebug and UseAlternateWarpLookup can each be set once, and only before the
 * factory exists. Each CreateRef call first frees the cached factory if it reports it is not
 * current or has been disposed, then creates a replacement. That way callers never receive a stale
 * factory.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal abstract class DxgiFactory7
{
    private static readonly Lock sync = new Lock();
    private static IDxgiFactory7? factory7;
    private const bool defaultEnableDebug = false;
    private static bool? enableDebug;
    private static bool? useAlternateWarpLookup;

    private protected DxgiFactory7()
    {
    }

    internal static bool EnableDebug
    {
        get => enableDebug ?? defaultEnableDebug;
        set
        {
            // A second set, or any set after the first factory is made, throws, because the debug
            // flag is only read when the factory is created.
            if (enableDebug is not null || factory7 is not null)
            {
                throw new AlreadyInitializedException();
            }

            enableDebug = value;
        }
    }

    internal static bool UseAlternateWarpLookup
    {
        get
        {
            lock (sync)
            {
                return useAlternateWarpLookup ?? false; // default value
            }
        }

        set
        {
            lock (sync)
            {
                if (useAlternateWarpLookup is not null || factory7 is not null)
                {
                    throw new AlreadyInitializedException();
                }

                useAlternateWarpLookup = value;
            }
        }
    }

    /// <summary>
    /// The caller must hold sync. On return factory7 is non-null, and any stale or disposed factory
    /// has been freed and replaced.
    /// </summary>
    [MemberNotNull(nameof(factory7))]
    private static void EnsureFactoryWhileLocked()
    {
        if (factory7 is not null)
        {
            if (!factory7.IsCurrent || factory7.IsDisposed)
            {
                DisposableUtil.Free(ref factory7);
            }
        }

        if (factory7 is null)
        {
            factory7 = DXGI.CreateFactory7(EnableDebug ? DxgiCreateFactoryFlags.Debug : DxgiCreateFactoryFlags.None);
        }
    }

    public static IDxgiFactory7 CreateRef()
    {
        lock (sync)
        {
            EnsureFactoryWhileLocked();
            // Hands out a separate reference for the caller to dispose; the cached factory stays
            // owned by this class.
            return factory7.CreateRef();
        }
    }

    public static unsafe HRESULT CreateRef(IDXGIFactory7** ppFactory7)
    {
        lock (sync)
        {
            EnsureFactoryWhileLocked();

            // The temporary reference is disposed on exit. QueryInterface writes an AddRef'd
            // pointer into ppFactory7, and its HRESULT is returned rather than thrown.
            using var aFactory7 = factory7.CastOrCreateRefUnsafe<IComObjectRef>();
            return aFactory7.Ref.QueryInterface(ppFactory7);
        }
    }
}
