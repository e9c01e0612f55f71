/*
 * Holds the settings for a Direct3D-backed Direct2D device context, sizes and binds its target
 * bitmap, and answers feature queries against a Direct3D 11 device. The constructor only validates
 * and stores; it takes its own references to the factory and the preferred adapter and copies the
 * plain values. InitializeTarget depends on the deviceContext field already being set, and each
 * call swaps in a fresh bitmap. CheckFeatureSupport maps one DeviceFeature value to one Direct3D
 * 11 feature query.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;
using System;
using ID3D11Device = PaintDotNet.Direct3D11.ID3D11Device;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The constructor that keeps the settings, the target bitmap that the device context draws
/// into, and the check of one Direct3D feature.
/// </summary>
internal sealed partial class D3DDeviceContextHandler
{
    /// <summary>
    /// Keeps the settings only; no device exists until EnsureCreated.
    /// </summary>
    public D3DDeviceContextHandler(
        IDirect2DFactory direct2DFactory,
        SizeInt32 targetSize,
        DevicePixelFormat targetPixelFormat,
        bool allowHardwareDevice,
        IDxgiAdapter? preferredHardwareAdapter,
        D3D11CreateDeviceFlag createDeviceFlag,
        D3DFeatureLevel minFeatureLevel,
        DeviceFeatureMask requiredDeviceFeatures,
        DeviceContextOptions deviceContextOptions,
        BufferPrecisionMask requiredBufferPrecisions,
        DxgiFormatMask requiredDxgiFormats)
    {
        // These checks run before any field is assigned, so a rejected call stores nothing; the
        // size must have a positive width and height.
        Validate.Begin()
            .IsNotNull(direct2DFactory, nameof(direct2DFactory))
            .IsPositive(targetSize.Width, "targetSize.Width")
            .IsPositive(targetSize.Height, "targetSize.Height")
            .Check();

        // The handler keeps its own reference to the factory, so the caller remains responsible
        // for its own.
        this.direct2DFactory = direct2DFactory.CreateRef();
        this.targetSize = targetSize;
        this.targetPixelFormat = targetPixelFormat;
        this.allowHardwareDevice = allowHardwareDevice;
        // A null adapter stays null, and no reference is taken for it.
        this.preferredHardwareAdapter = preferredHardwareAdapter?.CreateRef();
        this.createDeviceFlag = createDeviceFlag;
        this.minFeatureLevel = minFeatureLevel;
        this.requiredDeviceFeatures = requiredDeviceFeatures;
        this.deviceContextOptions = deviceContextOptions;
        this.requiredBufferPrecisions = requiredBufferPrecisions;
        this.requiredDxgiFormats = requiredDxgiFormats;
    }

    /// <summary>
    /// Replaces the target bitmap with one of the current size and pixel format, and makes it the
    /// device context's target.
    /// </summary>
    private void InitializeTarget()
    {
        using var pEvent = Systrace.BeginEvent("D3DDeviceContextHandler::InitializeTarget");

        // Calling this before a device context exists throws InvalidOperationException.
        IDeviceContext deviceContext = this.deviceContext ?? throw new InvalidOperationException();

        // The old bitmap is freed before the new one is made, so a resize never holds two targets
        // at once.
        DisposableUtil.Free(ref this.targetBitmap);

        // The Target option lets the device context draw into this bitmap; its size and format
        // come from the stored targetSize and targetPixelFormat.
        BitmapProperties bitmapProperties = new BitmapProperties(this.targetPixelFormat, BitmapProperties.DefaultDpi, BitmapOptions.Target);
        unsafe
        {
            // No source pixels are passed (null data, pitch 0), so the bitmap starts without
            // copied content.
            this.targetBitmap = deviceContext.CreateBitmap(this.targetSize, null, 0, in bitmapProperties);
        }

        // From here on, drawing on the device context goes into the new bitmap.
        deviceContext.SetTarget(this.targetBitmap);
    }

    /// <summary>
    /// Only Doubles and D3D10XHardwareOptions are handled. Any other value throws
    /// ArgumentOutOfRangeException instead of returning false, so a new DeviceFeature needs its own
    /// case here.
    /// </summary>
    private static bool CheckFeatureSupport(ID3D11Device device3D, DeviceFeature feature)
    {
        switch (feature)
        {
            case DeviceFeature.Doubles:
                // True only when the device reports double-precision float shader operations.
                return device3D.CheckFeatureSupport<D3D11FeatureDataDoubles>().DoublePrecisionFloatShaderOps;

            case DeviceFeature.D3D10XHardwareOptions:
                // True only when the device reports compute shaders with raw and structured
                // buffers through shader model 4.x.
                return device3D.CheckFeatureSupport<D3D11FeatureDataD3D10XHardwareOptions>().ComputeShadersPlusRawAndStructuredBuffersViaShader4x;

            default:
                throw new ArgumentOutOfRangeException(nameof(feature));
        }
    }
}
