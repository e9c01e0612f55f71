/*
 * An immutable value type holding an adapter description, with the same layout and checks as
 * DxgiAdapterDescription2 except that Flags is typed DxgiAdapterFlags3. The constructor validates
 * the description and stores each argument. Getters return the fields, and the three nuint memory
 * sizes are converted to long. No member changes state after construction. A default instance
 * bypasses the constructor and leaves Description null.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Dxgi
{
    public struct DxgiAdapterDescription3
    {
        private string description;
        private uint vendorID;
        private uint deviceID;
        private uint subSysID;
        private uint revision;
        /// <summary>
        /// These three sizes use nuint, so their width follows the process bitness; the properties
        /// convert them to long.
        /// </summary>
        private nuint dedicatedVideoMemory;
        private nuint dedicatedSystemMemory;
        private nuint sharedSystemMemory;
        private long adapterLuid;
        private DxgiAdapterFlags3 flags;
        private DxgiGraphicsPreemptionGranularity graphicsPreemptionBoundary;
        private DxgiComputePreemptionGranularity computePreemptionBoundary;

        public DxgiAdapterDescription3(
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
            // Null is rejected before the length check, which reads description.Length.
            Validate.IsNotNull(description, nameof(description));

            // Leaves room for a terminating null in 128 characters: length 127 is accepted, while
            // 128 or more throws ArgumentException naming the parameter.
            if (description.Length >= 128)
            {
                ExceptionUtil.ThrowArgumentException("description.Length must be less than 128", nameof(description));
            }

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
            this.graphicsPreemptionBoundary = graphicsPreemptionGranularity;
            this.computePreemptionBoundary = computePreemptionBoundary;
        }

        public string Description => this.description;
        public uint VendorID => this.vendorID;
        public uint DeviceID => this.deviceID;
        public uint SubSystemID => this.subSysID;
        public uint Revision => this.revision;
        public long DedicatedVideoMemory => (long)this.dedicatedVideoMemory;
        public long DedicatedSystemMemory => (long)this.dedicatedSystemMemory;
        public long SharedSystemMemory => (long)this.sharedSystemMemory;
        public long AdapterLuid => this.adapterLuid;
        /// <summary>
        /// This is the one member whose type differs from DxgiAdapterDescription2: it carries
        /// DxgiAdapterFlags3 values.
        /// </summary>
        public DxgiAdapterFlags3 Flags => this.flags;
        public DxgiGraphicsPreemptionGranularity GraphicsPreemptionGranularity => this.graphicsPreemptionBoundary;
        public DxgiComputePreemptionGranularity ComputePreemptionGranularity => this.computePreemptionBoundary;
    }
}
