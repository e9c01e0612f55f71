/*
 * Same shape as DxgiAdapterDescription2 except that the flags are DxgiAdapterFlags3. It holds an
 * adapter's name, IDs, memory sizes, locally unique ID and preemption granularities. The internal
 * constructor fills each field once, and getter-only properties return the values unchanged.
 */
namespace PaintDotNet.Dxgi
{
    internal sealed class DxgiAdapterDescription3
    {
        private readonly string description;
        private readonly uint vendorID;
        private readonly uint deviceID;
        private readonly uint subSysID;
        private readonly uint revision;
        /// <summary>
        /// nuint width depends on the process, so on 64-bit these memory values can exceed 4 GB
        /// while a 32-bit process tops out at 4,294,967,295.
        /// </summary>
        private readonly nuint dedicatedVideoMemory;
        private readonly nuint dedicatedSystemMemory;
        private readonly nuint sharedSystemMemory;
        private readonly long adapterLuid;
        /// <summary>
        /// The only field whose type differs from DxgiAdapterDescription2, which stores
        /// DxgiAdapterFlags.
        /// </summary>
        private readonly DxgiAdapterFlags3 flags;
        private readonly DxgiGraphicsPreemptionGranularity graphicsPreemptionBoundary;
        private readonly DxgiComputePreemptionGranularity computePreemptionBoundary;

        /// <summary>
        /// No argument is checked: a null description or zero memory sizes are stored as given.
        /// </summary>
        internal DxgiAdapterDescription3(
            string description,
            uint vendorID,
            uint deviceID,
            uint subSystemID,
            uint revision,
            nuint dedicatedVideoMemory,
            nuint dedicatedSystemMemory,
            nuint sharedSystemMemory,
            long adapterLuid,
            DxgiAdapterFlags3 flags,
            DxgiGraphicsPreemptionGranularity graphicsPreemptionGranularity,
            DxgiComputePreemptionGranularity computePreemptionBoundary)
        {
            this.description = description;
            this.vendorID = vendorID;
            this.deviceID = deviceID;
            this.subSysID = subSystemID;
            this.revision = revision;
            this.dedicatedVideoMemory = dedicatedVideoMemory;
            this.dedicatedSystemMemory = dedicatedSystemMemory;
            this.sharedSystemMemory = sharedSystemMemory;
            this.adapterLuid = adapterLuid;
            this.flags = flags;
            // The parameter named graphicsPreemptionGranularity lands in the field named
            // graphicsPreemptionBoundary.
            this.graphicsPreemptionBoundary = graphicsPreemptionGranularity;
            this.computePreemptionBoundary = computePreemptionBoundary;
        }

        public string Description => this.description;

        public uint VendorID => this.vendorID;

        public uint DeviceID => this.deviceID;

        public uint SubSystemID => this.subSysID;

        public uint Revision => this.revision;

        public nuint DedicatedVideoMemory => this.dedicatedVideoMemory;

        public nuint DedicatedSystemMemory => this.dedicatedSystemMemory;

        public nuint SharedSystemMemory => this.sharedSystemMemory;

        /// <summary>
        /// Returned exactly as the constructor stored it, as a single 64-bit value.
        /// </summary>
        public long AdapterLuid => this.adapterLuid;

        public DxgiAdapterFlags3 Flags => this.flags;

        public DxgiGraphicsPreemptionGranularity GraphicsPreemptionGranularity => this.graphicsPreemptionBoundary;

        public DxgiComputePreemptionGranularity ComputePreemptionGranularity => this.computePreemptionBoundary;
    }
}
