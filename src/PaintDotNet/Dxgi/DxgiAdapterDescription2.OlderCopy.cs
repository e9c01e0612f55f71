/*
 * An immutable value type that holds an adapter description. The constructor checks the
 * description string, then copies every argument into a private field. Read-only properties return
 * the fields, turning the three native-width memory sizes into long. No setter exists, so the
 * checks made in the constructor still hold for each instance built through it. A
 * default-constructed instance skips those checks and has a null Description.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.InteropServices.ComTypes;

namespace PaintDotNet.Dxgi
{
    public struct DxgiAdapterDescription2
    {
        private string description;
        private uint vendorID;
        private uint deviceID;
        private uint subSysID;
        private uint revision;
        /// <summary>
        /// The memory sizes are stored at native width (nuint), so a field is 32 bits wide in a
        /// 32-bit process and 64 bits wide in a 64-bit one.
        /// </summary>
        private nuint dedicatedVideoMemory;
        private nuint dedicatedSystemMemory;
        private nuint sharedSystemMemory;
        private long adapterLuid;
        private DxgiAdapterFlags flags;
        private DxgiGraphicsPreemptionGranularity graphicsPreemptionBoundary;
        private DxgiComputePreemptionGranularity computePreemptionBoundary;

        public DxgiAdapterDescription2(
            string description,
            uint vendorID,
            uint deviceID,
            uint subSystemID,
            uint revision,
            nuint dedicatedVideoMemory,
            nuint dedicatedSystemMemory,
            nuint sharedSystemMemory,
            long adapterLuid,
            DxgiAdapterFlags flags,
            DxgiGraphicsPreemptionGranularity graphicsPreemptionGranularity,
            DxgiComputePreemptionGranularity computePreemptionBoundary)
        {
            // The null check comes first because the length test below would dereference the
            // string.
            Validate.IsNotNull(description, nameof(description));

            // The limit keeps the text plus a terminating null within 128 characters: a
            // description of 127 characters is accepted and one of 128 throws ArgumentException.
            // An empty string passes.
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
        /// <summary>
        /// Converts the native-width field to long so callers get one type on every platform; the
        /// other two memory properties do the same.
        /// </summary>
        public long DedicatedVideoMemory => (long)this.dedicatedVideoMemory;
        public long DedicatedSystemMemory => (long)this.dedicatedSystemMemory;
        public long SharedSystemMemory => (long)this.sharedSystemMemory;
        public long AdapterLuid => this.adapterLuid;
        public DxgiAdapterFlags Flags => this.flags;
        public DxgiGraphicsPreemptionGranularity GraphicsPreemptionGranularity => this.graphicsPreemptionBoundary;
        public DxgiComputePreemptionGranularity ComputePreemptionGranularity => this.computePreemptionBoundary;
    }
}
