/*
 * Holds the settings a GPU effect renders with, as an immutable record whose values are set once
 * through init accessors. Each instance starts from another IReadOnlyGpuEffectRenderInfo and
 * copies its values. The parameterless constructor starts from the static Default. Default itself
 * is built by that same constructor, and its object initializer then overwrites those values.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct3D11;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Provides read-only rendering information to an <see cref="IGpuEffect" />
    /// whether it's an <see cref="IGpuImageEffect" /> or not.
    /// </summary>
    internal record ReadOnlyGpuEffectRenderInfo
        : IReadOnlyGpuEffectRenderInfo
        , IInternalImpl
    {
        /// <summary>
        /// Chains to the copy constructor with Default, so a new instance takes every value that
        /// Default holds.
        /// </summary>
        public ReadOnlyGpuEffectRenderInfo()
            : this(Default)
        {
        }

        public ReadOnlyGpuEffectRenderInfo(IReadOnlyGpuEffectRenderInfo original)
        {
            // While Default's own initializer runs this constructor, the static field is still
            // null, and this branch lets that first instance be built. Default's object
            // initializer then replaces the values set here.
            if (original == null)
            {
                // Only ColorContext and DeviceContextParameters get values on this path. The other
                // properties keep their type defaults, such as false, zero or null.
                this.ColorContext = GpuEffectColorContext.WorkingSpace;
                this.DeviceContextParameters = new DeviceContextParameters();
                return;
            }

            // Each property is copied one by one, so a property added to the interface needs its
            // own line here.
            this.Flags = original.Flags;
            this.ColorContext = original.ColorContext;
            this.EnableInputImageCaching = original.EnableInputImageCaching;
            this.InputAlphaMode = original.InputAlphaMode;
            this.OutputAlphaMode = original.OutputAlphaMode;
            this.EffectBufferPrecision = original.EffectBufferPrecision;
            this.InputBufferPrecision = original.InputBufferPrecision;
            // Builds a new DeviceContextParameters from the original's rather than storing the
            // same reference.
            this.DeviceContextParameters = new DeviceContextParameters(original.DeviceContextParameters);
        }

        public GpuEffectRenderingFlags Flags { get; init; }

        public GpuEffectColorContext ColorContext { get; init; }

        public bool EnableInputImageCaching { get; init; }

        public GpuEffectAlphaMode InputAlphaMode { get; init; }

        public GpuEffectAlphaMode OutputAlphaMode { get; init; }

        /// <summary>
        /// Unlike InputBufferPrecision, this property is nullable, and Default leaves it null.
        /// </summary>
        public BufferPrecision? EffectBufferPrecision { get; init; }

        public BufferPrecision InputBufferPrecision { get; init; }

        public IDeviceContextParameters DeviceContextParameters { get; init; }

        void IInternalImpl.InternalImplementationOnly()
        {
        }

        /// <summary>
        /// The default rendering info for a IReadOnlyGpuEffectRenderInfo.
        /// </summary>
        public static readonly IReadOnlyGpuEffectRenderInfo Default = new ReadOnlyGpuEffectRenderInfo()
        {
            Flags = GpuEffectRenderingFlags.None,
            ColorContext = GpuEffectColorContext.WorkingSpaceLinear,
            EnableInputImageCaching = true,
            InputAlphaMode = GpuEffectAlphaMode.Premultiplied,
            OutputAlphaMode = GpuEffectAlphaMode.Premultiplied,
            InputBufferPrecision = BufferPrecision.Float32,
            EffectBufferPrecision = null,
            DeviceContextParameters = new DeviceContextParameters()
            {
                AllowHardwareDevice = true,
                PreferredHardwareAdapter = null,
                CreateDeviceFlag = D3D11CreateDeviceFlag.D3D11CreateDeviceBgraSupport | D3D11CreateDeviceFlag.D3D11CreateDeviceDisableGpuTimeout,
                MinFeatureLevel = Direct3D.D3DFeatureLevel.D3DFeatureLevel110,
                RequiredDeviceFeatures = DeviceFeatureMask.D3D10XHardwareOptions,
                DeviceContextOptions = DeviceContextOptions.EnableMultiThreadedOptimizations,
                RequiredBufferPrecisions =
                    BufferPrecisionMask.Unsigned8Bit
                    | BufferPrecisionMask.Unsigned16Bit
                    | BufferPrecisionMask.Float16Bit
                    | BufferPrecisionMask.Float32Bit,
                RequiredDxgiFormats =
                    DxgiFormatMask.Bgra8Unorm
                    | DxgiFormatMask.Rgba8Unorm
                    | DxgiFormatMask.Rgba16Unorm
                    | DxgiFormatMask.Rgba16Float
                    | DxgiFormatMask.Rgba32Float,
                TargetPixelFormat = DevicePixelFormats.Prgba128Float,
            },
        };
    }
}
