/*
 * Maps a chosen canvas rendering mode to one of two fixed presets of canvas format, color space,
 * tile cache format and selection animation. When the mode is Auto, the From overloads first
 * resolve it by probing a DXGI adapter or device context, then pass the concrete mode to
 * FromNotAuto, which returns the matching shared static preset. The parameterless GetAutoMode
 * opens a DXGI factory and picks which adapter to probe from the UI hardware acceleration setting.
 * All properties are required and init-only, so a settings value cannot change once built.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Gpu;
using PaintDotNet.HwInfo;
using PaintDotNet.Settings.App;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Canvas;

internal sealed partial record CanvasRenderingSettings
{
    /// <summary>
    /// Backing fields for the init-only properties, so each instance is immutable after
    /// construction and the two static presets can be returned to every caller without copying.
    /// </summary>
    private readonly CanvasRenderingMode mode;
    private readonly DxgiFormat canvasFormat;
    private readonly DeviceColorSpace canvasColorSpace;
    private readonly TilePixelFormat tileCachePixelFormat;
    private readonly bool enableMultisampleLinear;
    private readonly SelectionAnimationMode selectionAnimationMode;
    private readonly bool isSelectionOutlineAntialiased;

    public required CanvasRenderingMode Mode
    {
        get => this.mode;
        init => this.mode = value;
    }

    public required DxgiFormat CanvasFormat
    {
        get => this.canvasFormat;
        init => this.canvasFormat = value;
    }

    public required DeviceColorSpace CanvasColorSpace
    {
        get => this.canvasColorSpace;
        init => this.canvasColorSpace = value;
    }

    public required TilePixelFormat TileCachePixelFormat
    {
        get => this.tileCachePixelFormat;
        init => this.tileCachePixelFormat = value;
    }

    public required bool EnableMultisampleLinear
    {
        get => this.enableMultisampleLinear;
        init => this.enableMultisampleLinear = value;
    }

    public required SelectionAnimationMode SelectionAnimationMode
    {
        get => this.selectionAnimationMode;
        init => this.selectionAnimationMode = value;
    }

    public required bool IsSelectionOutlineAntialiased
    {
        get => this.isSelectionOutlineAntialiased;
        init => this.isSelectionOutlineAntialiased = value;
    }

    /// <summary>
    /// Baseline preset: an 8-bit BGRA canvas in sRGB with a matching premultiplied 32-bit tile
    /// cache, no linear multisampling and the low-framerate selection animation.
    /// </summary>
    public static readonly CanvasRenderingSettings Software = new()
    {
        Mode = CanvasRenderingMode.Software,
        CanvasFormat = DxgiFormat.DXGI_FORMAT_B8G8R8A8_UNORM,
        CanvasColorSpace = DeviceColorSpace.Srgb,
        TileCachePixelFormat = TilePixelFormat.Pbgra32Srgb,
        EnableMultisampleLinear = false,
        SelectionAnimationMode = SelectionAnimationMode.LowFramerate,
        IsSelectionOutlineAntialiased = true,
    };

    /// <summary>
    /// Wide-range preset: a 16-bit float RGBA canvas in scRGB with a half-float tile cache in the
    /// same color space, plus linear multisampling and the high-framerate selection animation.
    /// </summary>
    public static readonly CanvasRenderingSettings Hardware = new()
        {
            Mode = CanvasRenderingMode.Hardware,
            CanvasFormat = DxgiFormat.DXGI_FORMAT_R16G16B16A16_FLOAT,
            CanvasColorSpace = DeviceColorSpace.ScRgb,
            TileCachePixelFormat = TilePixelFormat.Prgba64HalfScRgb,
            EnableMultisampleLinear = true,
            SelectionAnimationMode = SelectionAnimationMode.HighFramerate,
            IsSelectionOutlineAntialiased = true,
        };

    /// <summary>
    /// Auto is resolved before FromNotAuto is called, so FromNotAuto never receives Auto through
    /// this path.
    /// </summary>
    public static CanvasRenderingSettings From(CanvasRenderingMode mode) =>
        mode == CanvasRenderingMode.Auto
            ? FromNotAuto(GetAutoMode())
            : FromNotAuto(mode);

    public static CanvasRenderingSettings From(
        CanvasRenderingMode mode,
        IDxgiAdapter dxgiAdapter)
    {
        return mode == CanvasRenderingMode.Auto
            ? FromNotAuto(GetAutoMode(dxgiAdapter))
            : FromNotAuto(mode);
    }

    public static CanvasRenderingSettings From(
        CanvasRenderingMode mode,
        IDeviceContext deviceContext)
    {
        return mode == CanvasRenderingMode.Auto
            ? FromNotAuto(GetAutoMode(deviceContext))
            : FromNotAuto(mode);
    }

    /// <summary>
    /// Only Hardware and Software are accepted. Auto or any other value throws instead of falling
    /// back to a default.
    /// </summary>
    public static CanvasRenderingSettings FromNotAuto(
        CanvasRenderingMode mode)
    {
        return mode switch
        {
            CanvasRenderingMode.Hardware => Hardware,
            CanvasRenderingMode.Software => Software,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode)),
        };
    }

    /// <summary>
    /// Unlike From, this returns the resolved mode rather than its preset. Auto probes the GPU
    /// again on every call.
    /// </summary>
    public static CanvasRenderingMode GetEffectiveMode(CanvasRenderingMode chosenMode) =>
        chosenMode switch
        {
            CanvasRenderingMode.Auto => GetAutoMode(),
            _ => chosenMode,
        };

    public static CanvasRenderingMode GetAutoMode()
    {
        // The factory and adapter are disposed when the method returns, after the mode has been
        // decided.
        using var f7 = DxgiFactory7.CreateRef();

        // With UI hardware acceleration off, the WARP adapter is probed instead of the first
        // enumerated adapter at index 0.
        using var adapter = PaintDotNet.Settings.App.AppSettings.Instance.Graphics.EnableHardwareAccelerationForUI.Value
            ? f7.GetAdapter(0)
            : f7.GetWarpAdapter();

        return GetAutoMode(adapter);
    }

    private static CanvasRenderingMode GetAutoMode(
        bool isSoftwareAdapter,
        bool isAdvancedEnough,
        GpuPerformanceClass gpuPerformanceClass)
    {
        // A software adapter, or one that is not advanced enough, yields Software whatever its
        // performance class.
        if (isSoftwareAdapter || !isAdvancedEnough)
        {
            return CanvasRenderingMode.Software;
        }
        else
        {
            // For example, an advanced-enough hardware adapter rated Moderate or High gives
            // Hardware, while one rated Low gives Software. Any other class is wrapped as an
            // internal error.
            return gpuPerformanceClass switch
            {
                GpuPerformanceClass.Low => CanvasRenderingMode.Software,
                GpuPerformanceClass.Moderate => CanvasRenderingMode.Hardware,
                GpuPerformanceClass.High => CanvasRenderingMode.Hardware,
                _ => throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(gpuPerformanceClass, nameof(gpuPerformanceClass))),
            };
        }
    }
}
