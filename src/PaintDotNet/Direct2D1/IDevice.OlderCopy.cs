/*
 * Three device interfaces in a chain, IDevice, then IDevice1, then IDevice2, each adding members
 * to the one before. The first two carry PreferDerivedInterface naming the next in the chain.
 * IDevice creates device contexts and manages texture memory, IDevice1 adds a rendering priority,
 * and IDevice2 exposes its DXGI device and can flush contexts.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("47dd575d-ac05-4cdd-8049-9b02cd16f44c")]
    [PreferDerivedInterface(typeof(IDevice1))]
    public interface IDevice
        : IResource
    {
        long MaximumTextureMemory { get; set; }
        /// <summary>
        /// When options are omitted, EnableMultithreadedOptimizations is passed.
        /// </summary>
        IDeviceContext CreateDeviceContext(DeviceContextOptions options = DeviceContextOptions.EnableMultithreadedOptimizations);
        /// <summary>
        /// With the default of 0, no minimum idle time is asked for.
        /// </summary>
        void ClearResources(int millisecondsSinceUse = 0);
    }

    [NativeInterfaceID("d21768e1-23a4-4823-a14b-7c3eba85d658")]
    [PreferDerivedInterface(typeof(IDevice2))]
    public interface IDevice1
        : IDevice
    {
        RenderingPriority RenderingPriority { get; set; }
    }

    [NativeInterfaceID("a44472e1-8dfb-4e60-8492-6e2861c9ca8b")]
    public interface IDevice2
        : IDevice1
    {
        IDxgiDevice DxgiDevice { get; }
        bool HasDxgiDevice { get; }
        /// <summary>
        /// Takes the bitmap whose pending drawing in this device's contexts is to be flushed.
        /// </summary>
        void FlushDeviceContexts(IDeviceBitmap bitmap);
    }
}
