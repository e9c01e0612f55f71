/*
 * Holds the same nine adapter values as DxgiAdapterDescription plus the adapter flags. All of them
 * are set once in the constructor and are read-only afterwards. This class is internal, while the
 * plain description is public.
 */
namespace PaintDotNet.Dxgi
{
    internal sealed class DxgiAdapterDescription1
    {
        private readonly string description;
        private readonly uint vendorID;
        private readonly uint deviceID;
        private readonly uint subSysID;
        private readonly uint revision;
        /// <summary>
        /// Video and system memory sizes are byte counts in nuint, as wide as a pointer in the
        /// running process.
        /// </summary>
        private readonly nuint dedicatedVideoMemory;
        private readonly nuint dedicatedSystemMemory;
        private readonly nuint sharedSystemMemory;
        /// <summary>
        /// The adapter LUID held as one long; equal values mean the same adapter while the system
        /// runs.
        /// </summary>
        private readonly long adapterLuid;
        /// <summary>
        /// The adapter flags, the only value this class holds beyond what DxgiAdapterDescription
        /// has.
        /// </summary>
        private readonly DxgiAdapterFlags flags;

        internal DxgiAdapterDescription1(
            string description, 
            uint vendorID,
            uint deviceID,
            uint subSystemID,
            uint revision,
            nuint dedicatedVideoMemory, 
            nuint dedicatedSystemMemory, 
            nuint sharedSystemMemory, 
            long adapterLuid, 
            DxgiAdapterFlags flags)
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
        }

        public string Description => this.description;

        public uint VendorID => this.vendorID;

        public uint DeviceID => this.deviceID;

        public uint SubSystemID => this.subSysID;

        public uint Revision => this.revision;

        public nuint DedicatedVideoMemory => this.dedicatedVideoMemory;

        public nuint DedicatedSystemMemory => this.dedicatedSystemMemory;

        public nuint SharedSystemMemory => this.sharedSystemMemory;

        public long AdapterLuid => this.adapterLuid;

        public DxgiAdapterFlags Flags => this.flags;
    }
}
