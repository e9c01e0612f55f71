using PaintDotNet.Direct2D1;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Represents information about how to run a run.
/// </summary>
/// <remarks>
/// The property values will be the defaults unless this instance is obtained from
/// <see cref="GpuEffect.RenderInfo"/>, in which case it will be populated with the
/// defaults and modified as needed by <see
/// cref="GpuEffect.ConfigureRenderInfo(IGpuEffectRenderInfo)"/>.
/// </remarks>
/// <seealso cref="GpuEffect.ConfigureRenderInfo(IGpuEffectRenderInfo)"/>
internal record GpuEffectRenderInfo
    : IGpuEffectRenderInfo
{
    /// <inheritdoc/>
    public GpuEffectRenderInfo()
        : this(ReadOnlyGpuEffectRenderInfo.Default)
    {
    }

    /// <inheritdoc/>
    public GpuEffectRenderInfo(IReadOnlyGpuEffectRenderInfo original)
    {
        Flags = original.Flags;
        ColorContext = original.ColorContext;
        // Every value is taken from the original.
        EnableInputImageCaching = original.EnableInputImageCaching;
        InputAlphaMode = original.InputAlphaMode;
        OutputAlphaMode = original.OutputAlphaMode;
        EffectBufferPrecision = original.EffectBufferPrecision;
        InputBufferPrecision = original.InputBufferPrecision;

        // The original only exposes read-only device parameters, so they are wrapped in a new
        // DeviceContextParametersInit that this instance can edit.
        DeviceContextParameters = new DeviceContextParametersInit(original.DeviceContextParameters);
    }

    /// <summary>
    /// Each call returns a new read-only instance built from the current values, so later changes
    /// here are not picked up by an earlier result.
    /// </summary>
    public virtual IReadOnlyGpuEffectRenderInfo ToReadOnly()
    {
        return new ReadOnlyGpuEffectRenderInfo(this);
    }

    private GpuEffectRenderingFlags flags;

    /// <inheritdoc/>
    public GpuEffectRenderingFlags Flags
    {
        get => this.flags;
        set => this.flags = value;
    }

    private GpuEffectColorContext colorContext;

    /// <inheritdoc/>
    public GpuEffectColorContext ColorContext
    {
        get => this.colorContext;
        set => this.colorContext = value;
    }

    private bool enableInputImageCaching;

    /// <inheritdoc/>
    public bool EnableInputImageCaching
    {
        get => this.enableInputImageCaching;
        set => this.enableInputImageCaching = value;
    }

    private GpuEffectAlphaMode inputAlphaMode;

    /// <inheritdoc/>
    public GpuEffectAlphaMode InputAlphaMode
    {
        get => this.inputAlphaMode;
        set => this.inputAlphaMode = value;
    }

    private GpuEffectAlphaMode outputAlphaMode;

    /// <inheritdoc/>
    public GpuEffectAlphaMode OutputAlphaMode
    {
        get => this.outputAlphaMode;
        set => this.outputAlphaMode = value;
    }

    /// <summary>
    /// Null means no effect buffer precision was chosen. Input precision, by contrast, always holds
    /// a value.
    /// </summary>
    private BufferPrecision? effectBufferPrecision;

    /// <inheritdoc/>
    public BufferPrecision? EffectBufferPrecision
    {
        get => this.effectBufferPrecision;
        set => this.effectBufferPrecision = value;
    }

    private BufferPrecision inputBufferPrecision;

    /// <inheritdoc/>
    public BufferPrecision InputBufferPrecision
    {
        get => this.inputBufferPrecision;
        set => this.inputBufferPrecision = value;
    }

    private IDeviceContextParametersInit deviceContextParameters;

    /// <inheritdoc/>
    public IDeviceContextParametersInit DeviceContextParameters
    {
        get => this.deviceContextParameters;
        set => this.deviceContextParameters = value;
    }

    /// <summary>
    /// Read-only callers get the same parameters object, typed through the read-only interface.
    /// </summary>
    IDeviceContextParameters IReadOnlyGpuEffectRenderInfo.DeviceContextParameters => DeviceContextParameters;

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
