/*
 * Two holders of the same nine device context settings. DeviceContextParameters is fixed once it
 * is constructed or initialized, and DeviceContextParametersInit stays writable. Each type's copy
 * constructor reads all nine values from any IDeviceContextParameters, so either type can be made
 * from the other. Later changes to the source do not reach the copy.
 */
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Device context parameters that are set once, in an object initializer or by copying another
    /// set, and read through IDeviceContextParameters afterwards.
    /// </summary>
    internal sealed class DeviceContextParameters
        : IDeviceContextParameters
    {
        /// <summary>
        /// Every setting starts at its default, with AllowHardwareDevice false and no preferred
        /// adapter, unless an object initializer sets it.
        /// </summary>
        public DeviceContextParameters()
        {
        }

        /// <summary>
        /// A null copyFrom throws NullReferenceException at the first read. A setting added to the
        /// interface must also be copied here, or the copy silently gets its default.
        /// </summary>
        public DeviceContextParameters(IDeviceContextParameters copyFrom)
        {
            this.AllowHardwareDevice = copyFrom.AllowHardwareDevice;
            // Only the adapter reference is copied; unlike the device context handler, no new
            // reference is taken, so the copy shares the source's adapter object.
            this.PreferredHardwareAdapter = copyFrom.PreferredHardwareAdapter;
            this.CreateDeviceFlag = copyFrom.CreateDeviceFlag;
            this.MinFeatureLevel = copyFrom.MinFeatureLevel;
            this.RequiredDeviceFeatures = copyFrom.RequiredDeviceFeatures;
            this.DeviceContextOptions = copyFrom.DeviceContextOptions;
            this.RequiredBufferPrecisions = copyFrom.RequiredBufferPrecisions;
            this.RequiredDxgiFormats = copyFrom.RequiredDxgiFormats;
            this.TargetPixelFormat = copyFrom.TargetPixelFormat;
        }

        /// <summary>
        /// Init-only, so the values cannot change after construction and the object initializer.
        /// </summary>
        public bool AllowHardwareDevice { get; init; }
        public IDxgiAdapter? PreferredHardwareAdapter { get; init; }
        public D3D11CreateDeviceFlag CreateDeviceFlag { get; init; }
        public D3DFeatureLevel MinFeatureLevel { get; init; }
        public DeviceFeatureMask RequiredDeviceFeatures { get; init; }
        public DeviceContextOptions DeviceContextOptions { get; init; }
        public BufferPrecisionMask RequiredBufferPrecisions { get; init; }
        public DxgiFormatMask RequiredDxgiFormats { get; init; }
        public DevicePixelFormat TargetPixelFormat { get; init; }
    }

    /// <summary>
    /// The editable form: a copy of another set of parameters that its owner may change before
    /// the device is chosen.
    /// </summary>
    internal sealed class DeviceContextParametersInit
        : IDeviceContextParametersInit
    {
        /// <summary>
        /// Every setting starts at its default until its owner sets it.
        /// </summary>
        public DeviceContextParametersInit()
        {
        }

        /// <summary>
        /// Copies the same nine values as DeviceContextParameters' copy constructor; the two lists
        /// must be kept in step.
        /// </summary>
        public DeviceContextParametersInit(IDeviceContextParameters copyFrom)
        {
            this.AllowHardwareDevice = copyFrom.AllowHardwareDevice;
            // The adapter object is shared with the source, not duplicated.
            this.PreferredHardwareAdapter = copyFrom.PreferredHardwareAdapter;
            this.CreateDeviceFlag = copyFrom.CreateDeviceFlag;
            this.MinFeatureLevel = copyFrom.MinFeatureLevel;
            this.RequiredDeviceFeatures = copyFrom.RequiredDeviceFeatures;
            this.DeviceContextOptions = copyFrom.DeviceContextOptions;
            this.RequiredBufferPrecisions = copyFrom.RequiredBufferPrecisions;
            this.RequiredDxgiFormats = copyFrom.RequiredDxgiFormats;
            this.TargetPixelFormat = copyFrom.TargetPixelFormat;
        }

        /// <summary>
        /// Writable at any time, so readers see whatever the owner set last.
        /// </summary>
        public bool AllowHardwareDevice { get; set; }
        public IDxgiAdapter? PreferredHardwareAdapter { get; set; }
        public D3D11CreateDeviceFlag CreateDeviceFlag { get; set; }
        public D3DFeatureLevel MinFeatureLevel { get; set; }
        public DeviceFeatureMask RequiredDeviceFeatures { get; set; }
        public DeviceContextOptions DeviceContextOptions { get; set; }
        public BufferPrecisionMask RequiredBufferPrecisions { get; set; }
        public DxgiFormatMask RequiredDxgiFormats { get; set; }
        public DevicePixelFormat TargetPixelFormat { get; set; }
    }
}
