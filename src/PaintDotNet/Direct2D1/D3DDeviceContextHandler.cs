/*
 * Keeps one Direct2D device context and its target bitmap, built lazily by EnsureCreated and torn
 * down by EnsureDestroyed or Dispose. Create first tries a hardware device when allowed, discards
 * it if it cannot use the target pixel format or the target size exceeds its maximum bitmap size,
 * and then falls back to WARP, whose failure throws. Each candidate goes through
 * TryCreateDeviceContext, which builds a D3D11 device, checks the required features, buffer
 * precisions and DXGI formats, and only then returns a context. Setters for device-affecting
 * settings destroy the current context so the next EnsureCreated rebuilds it; TargetSize only
 * re-runs InitializeTarget.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using ID3D11Device = PaintDotNet.Direct3D11.ID3D11Device;

namespace PaintDotNet.Direct2D1;

internal sealed partial class D3DDeviceContextHandler
    : RefTrackedObject, IDeviceContextHandler
{
    private IDirect2DFactory direct2DFactory;

    private SizeInt32 targetSize;
    private bool allowHardwareDevice;
    private IDxgiAdapter? preferredHardwareAdapter;
    private D3D11CreateDeviceFlag createDeviceFlag;
    private D3DFeatureLevel minFeatureLevel;
    private DeviceFeatureMask requiredDeviceFeatures;
    private DeviceContextOptions deviceContextOptions;
    private BufferPrecisionMask requiredBufferPrecisions;
    private DxgiFormatMask requiredDxgiFormats;
    private DevicePixelFormat targetPixelFormat;

    /// <summary>
    /// Set by CreateDeviceContext and read through IsUsingHardwareDevice, which refuses to answer
    /// while no context exists.
    /// </summary>
    private bool isUsingHardwareDevice;

    /// <summary>
    /// Null means "not created"; IsCreated, DeviceContext and Destroy all key off this field.
    /// </summary>
    private IDeviceContext? deviceContext;
    private IDeviceBitmap? targetBitmap;

    /// <summary>
    /// Copies every setting out of the parameters object so later changes to that object do not
    /// affect this handler.
    /// </summary>
    public D3DDeviceContextHandler(
        IDirect2DFactory direct2DFactory,
        SizeInt32 targetSize,
        IDeviceContextParameters parameters)
        : this(
              direct2DFactory,
              targetSize,
              parameters.TargetPixelFormat,
              parameters.AllowHardwareDevice,
              parameters.PreferredHardwareAdapter,
              parameters.CreateDeviceFlag,
              parameters.MinFeatureLevel,
              parameters.RequiredDeviceFeatures,
              parameters.DeviceContextOptions,
              parameters.RequiredBufferPrecisions,
              parameters.RequiredDxgiFormats)
    {
    }

    /// <summary>
    /// The context and bitmap are only torn down on the disposing path; the factory and adapter are
    /// released on both paths, after the context that was built from them.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.EnsureDestroyed();
        }

        DisposableUtil.Free(ref this.direct2DFactory, disposing);

        DisposableUtil.Free(ref this.preferredHardwareAdapter, disposing);

        base.Dispose(disposing);
    }

    public IDirect2DFactory Factory => this.direct2DFactory;

    /// <summary>
    /// Unwraps the factory to its COM object and asks it for ID2D1Factory7, returning the
    /// QueryInterface result; a factory with no COM object behind it throws InternalErrorException
    /// instead of returning a failure code.
    /// </summary>
    unsafe HRESULT IFactoryProperty.GetFactory(ID2D1Factory7** ppFactory)
    {
        using var baseFactory = this.direct2DFactory.TryCastOrCreateRefUnsafe<IComObjectRef>();

        if (!baseFactory.HasRef)
        {
            throw new InternalErrorException();
        }

        return (HRESULT)baseFactory.Ref.QueryInterface(ppFactory);
    }

    #region TargetSize
    public SizeInt32 TargetSize
    {
        get => this.targetSize;

        // Only a real size change does work, and the device is kept: if already created, just the
        // target is re-initialized; otherwise the new size is used by the next Create, including
        // its maximum-bitmap-size check.
        set
        {
            if (value != this.targetSize)
            {
                this.targetSize = value;

                if (this.IsCreated)
                {
                    this.InitializeTarget();
                }
            }
        }
    }
    #endregion

    #region AllowHardwareDevice
    public bool AllowHardwareDevice
    {
        get => this.allowHardwareDevice;

        // The context is destroyed before the new value is stored, so the next EnsureCreated
        // chooses between hardware and WARP with the new setting; an equal value changes nothing.
        // The setters below follow the same pattern.
        set
        {
            if (value != this.allowHardwareDevice)
            {
                this.EnsureDestroyed();
                this.allowHardwareDevice = value;
            }
        }
    }
    #endregion

    #region PreferredHardwareAdapter
    public IDxgiAdapter? PreferredHardwareAdapter => this.preferredHardwareAdapter;
    #endregion

    #region IsUsingHardwareDevice
    /// <summary>
    /// Throws InvalidOperationException before creation, since the flag only describes a context
    /// that exists.
    /// </summary>
    public bool IsUsingHardwareDevice
    {
        get
        {
            if (!this.IsCreated)
            {
                throw new InvalidOperationException();
            }

            return this.isUsingHardwareDevice;
        }
    }
    #endregion

    #region CreateDeviceFlag
    public D3D11CreateDeviceFlag CreateDeviceFlag
    {
        get => this.createDeviceFlag;

        set
        {
            if (value != this.createDeviceFlag)
            {
                this.EnsureDestroyed();
                this.createDeviceFlag = value;
            }
        }
    }
    #endregion

    #region MinFeatureLevel
    public D3DFeatureLevel MinFeatureLevel
    {
        get => this.minFeatureLevel;

        set
        {
            if (value != this.minFeatureLevel)
            {
                this.EnsureDestroyed();
                this.minFeatureLevel = value;
            }
        }
    }
    #endregion

    #region RequiredDeviceFeatures
    public DeviceFeatureMask RequiredDeviceFeatures
    {
        get => this.requiredDeviceFeatures;

        set
        {
            if (value != this.requiredDeviceFeatures)
            {
                this.EnsureDestroyed();
                this.requiredDeviceFeatures = value;
            }
        }
    }
    #endregion

    #region DeviceContextOptions
    public DeviceContextOptions DeviceContextOptions
    {
        get => this.deviceContextOptions;

        set
        {
            if (value != this.deviceContextOptions)
            {
                this.EnsureDestroyed();
                this.deviceContextOptions = value;
            }
        }
    }
    #endregion

    #region RequiredBufferPrecisions
    public BufferPrecisionMask RequiredBufferPrecisions
    {
        get => this.requiredBufferPrecisions;

        set
        {
            if (value != this.requiredBufferPrecisions)
            {
                this.EnsureDestroyed();
                this.requiredBufferPrecisions = value;
            }
        }
    }
    #endregion

    #region RequiredDxgiFormats
    public DxgiFormatMask RequiredDxgiFormats
    {
        get => this.requiredDxgiFormats;

        set
        {
            if (value != this.requiredDxgiFormats)
            {
                this.EnsureDestroyed();
                this.requiredDxgiFormats = value;
            }
        }
    }
    #endregion

    #region TargetPixelFormat
    public DevicePixelFormat TargetPixelFormat
    {
        get => this.targetPixelFormat;

        set
        {
            if (value != this.targetPixelFormat)
            {
                this.EnsureDestroyed();
                this.targetPixelFormat = value;
            }
        }
    }
    #endregion

    /// <summary>
    /// DeviceContext and TargetBitmap use the null-forgiving operator, so callers must call
    /// EnsureCreated before reading them.
    /// </summary>
    public bool IsCreated => this.deviceContext is not null;

    public IDeviceContext DeviceContext => this.deviceContext!;

    public IDeviceBitmap TargetBitmap => this.targetBitmap!;

    /// <summary>
    /// Unlike the Factory property, this returns a new reference that the caller must dispose.
    /// </summary>
    public IDirect2DFactory GetDirect2DFactory()
    {
        return this.direct2DFactory.CreateRef();
    }

    public void EnsureCreated()
    {
        if (!this.IsCreated)
        {
            this.Create();
        }
    }

    private void Create()
    {
        using var pEvent = Systrace.BeginEvent("D3DDeviceContextHandler::Create");

        if (this.allowHardwareDevice)
        {
            // This may itself fall back to WARP when the hardware attempt fails, in which case the
            // checks below run on the WARP context.
            this.CreateDeviceContext(true);

            if (this.deviceContext is not null
                && !this.deviceContext.IsDxgiFormatSupported(this.targetPixelFormat.DxgiFormat))
            {
                DisposableUtil.Free(ref this.deviceContext);
            }

            if (this.deviceContext is not null)
            {
                // Example: with a maximum of 16384 and a 20000 x 100 target, the width does not
                // fit, so the context is freed and WARP is used.
                int maximumBitmapSize = this.deviceContext.MaximumBitmapSize;

                if (maximumBitmapSize < this.targetSize.Width || maximumBitmapSize < this.targetSize.Height)
                {
                    DisposableUtil.Free(ref this.deviceContext);
                }
            }
        }

        // Reached when hardware was not allowed or was rejected above; this call always returns a
        // WARP context or throws.
        if (this.deviceContext is null)
        {
            this.CreateDeviceContext(false);
        }

        this.InitializeTarget();
    }

    [MemberNotNull(nameof(deviceContext))]
    private void CreateDeviceContext(bool allowHardwareDevice)
    {
        // Frees any previous context first, so a context is never leaked when this is called
        // again.
        DisposableUtil.Free(ref this.deviceContext);

        if (allowHardwareDevice)
        {
            // Hardware failure is non-fatal here: a null result just leads to the WARP attempt
            // below.
            this.deviceContext = this.TryCreateDeviceContext(
                this.preferredHardwareAdapter,
                D3DDriverType.Hardware,
                throwOnCreateDevice3DFailure: false);

            if (this.deviceContext is not null)
            {
                this.isUsingHardwareDevice = true;
            }
        }

        if (this.deviceContext is null)
        {
            // WARP is the last resort, so D3D11 failure throws here rather than returning null.
            this.deviceContext = this.TryCreateDeviceContext(
                null,
                D3DDriverType.Warp,
                throwOnCreateDevice3DFailure: true)
                .NotNull("TryCreateDeviceContext(null, D3DDriverType.Warp, true)");

            this.isUsingHardwareDevice = false;
        }
    }

    /// <summary>
    /// Requests exactly one feature level, minFeatureLevel, and discards the level the device
    /// reports back.
    /// </summary>
    private static InteropErrorInfo TryCreateDevice3D(
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag flags,
        D3DFeatureLevel minFeatureLevel,
        out ID3D11Device? device3D)
    {
        return D3D11Device.TryCreate(adapter, driverType, flags, [minFeatureLevel], out device3D, out _);
    }

    private static ID3D11Device? TryCreateDevice3D(
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag flags,
        D3DFeatureLevel minFeatureLevel)
    {
        var errorInfo = TryCreateDevice3D(adapter, driverType, flags, minFeatureLevel, out ID3D11Device? device);
        // Swallows the error details and reports failure only as null.
        return errorInfo.IsError ? null : device;
    }

    private static ID3D11Device CreateDevice3D(
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag flags,
        D3DFeatureLevel minFeatureLevel)
    {
        var errorInfo = TryCreateDevice3D(adapter, driverType, flags, minFeatureLevel, out ID3D11Device? device);
        errorInfo.ThrowIfError();
        // ThrowIfError has already thrown on failure, so device is set when this line runs.
        return device!;
    }

    private static ID3D11Device? CreateDevice3D(
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag flags,
        D3DFeatureLevel minFeatureLevel,
        bool throwOnFailure)
    {
        // Picks the throwing or the null-returning path, so TryCreateDeviceContext can use one
        // call for both the hardware and the WARP attempts.
        return throwOnFailure
            ? CreateDevice3D(adapter, driverType, flags, minFeatureLevel)
            : TryCreateDevice3D(adapter, driverType, flags, minFeatureLevel);
    }

    private IDeviceContext? TryCreateDeviceContext(
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        bool throwOnCreateDevice3DFailure)
    {
        return TryCreateDeviceContext(
            this.direct2DFactory,
            adapter,
            driverType,
            this.createDeviceFlag,
            this.minFeatureLevel,
            this.requiredDeviceFeatures,
            this.deviceContextOptions,
            this.requiredBufferPrecisions,
            this.requiredDxgiFormats,
            throwOnCreateDevice3DFailure);
    }

    private static IDeviceContext? TryCreateDeviceContext(
        IDirect2DFactory direct2DFactory,
        IDxgiAdapter? adapter,
        D3DDriverType driverType,
        D3D11CreateDeviceFlag createDeviceFlag,
        D3DFeatureLevel minFeatureLevel,
        DeviceFeatureMask requiredDeviceFeatures,
        DeviceContextOptions deviceContextOptions,
        BufferPrecisionMask requiredBufferPrecisions,
        DxgiFormatMask requiredDxgiFormats,
        bool throwOnCreateDevice3DFailure)
    {
        // Traces each attempt, so a hardware try followed by a WARP fallback shows up as two
        // events.
        using var performanceEvent = Systrace.BeginEvent("TryCreateDeviceContext");

        // The D2D1 context requires a corresponding D3D11 device. So we will create one of those first,
        // and if it meets our requirements, we can create the corresponding D2D1 context.

        using ID3D11Device? device3D = CreateDevice3D(
            adapter,
            driverType,
            createDeviceFlag,
            minFeatureLevel,
            throwOnCreateDevice3DFailure);

        // Only reachable on the non-throwing path, that is, a failed hardware attempt.
        if (device3D is null)
        {
            return null;
        }

        // Early-out: Check to see if the D3D11 device supports all of the features required.
        if (driverType != D3DDriverType.Warp && !CheckFeatureSupport(device3D, requiredDeviceFeatures))
        {
            return null;
        }

        using IDxgiDevice dxgiDevice = device3D.CreateRef<IDxgiDevice>();

        using IDevice device2D = direct2DFactory.CreateDevice(dxgiDevice);

        // The local device3D, dxgiDevice and device2D references are released on return; only the
        // context goes back to the caller, who owns it.
        IDeviceContext deviceContext = device2D.CreateDeviceContext(deviceContextOptions);

        if (driverType == D3DDriverType.Warp)
        {
            // The WARP driver claims to support all buffer precisions, even precisions not supported on any
            // hardware. We shouldn't check these capabilities in this case.
            return deviceContext;
        }

        // Every required buffer precision must be supported; the first one that is not disposes
        // the context and returns null, so the caller falls back to WARP.
        foreach (BufferPrecision requiredBufferPrecision in requiredBufferPrecisions.EnumerateBufferPrecisions())
        {
            if (!deviceContext.IsBufferPrecisionSupported(requiredBufferPrecision))
            {
                deviceContext.Dispose();
                return null;
            }
        }

        // Same rule for DXGI formats: one unsupported format rejects the whole hardware context.
        foreach (DxgiFormat requiredDxgiFormat in requiredDxgiFormats.EnumerateDxgiFormats())
        {
            if (!deviceContext.IsDxgiFormatSupported(requiredDxgiFormat))
            {
                deviceContext.Dispose();
                return null;
            }
        }

        return deviceContext;
    }

    /// <summary>
    /// Uses &amp;= rather than an early return, so every feature in the mask is queried even after
    /// one fails; an empty mask yields true.
    /// </summary>
    private static bool CheckFeatureSupport(ID3D11Device device3D, DeviceFeatureMask featureMask)
    {
        bool foundEverything = true;

        // Loop over each feature and check for its support
        foreach (var feature in featureMask.EnumerateDeviceFeatures())
        {
            foundEverything &= CheckFeatureSupport(device3D, feature);
        }

        return foundEverything;
    }

    /// <summary>
    /// Safe to call repeatedly; it does nothing when no context exists.
    /// </summary>
    public void EnsureDestroyed()
    {
        if (this.IsCreated)
        {
            this.Destroy();
        }
    }

    /// <summary>
    /// Releases the bitmap first, then the context; afterwards IsCreated is false, so the next
    /// EnsureCreated rebuilds both, while settings such as the target size are kept.
    /// </summary>
    private void Destroy()
    {
        using var pEvent = Systrace.BeginEvent("D3DDeviceContextHandler::Destroy");

        DisposableUtil.Free(ref this.targetBitmap);
        DisposableUtil.Free(ref this.deviceContext);
    }

    /// <summary>
    /// Has no body; it only satisfies IInternalImpl.
    /// </summary>
    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
