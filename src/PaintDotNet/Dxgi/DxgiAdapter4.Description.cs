/*
 * Adds a lazily read, cached description for a DXGI adapter through GetDesc3, which reports the
 * newer flag set. The result carries the adapter flags as DxgiAdapterFlags3 rather than
 * DxgiAdapterFlags, along with both preemption granularities. It hides any inherited Description
 * with the DxgiAdapterDescription3 type.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi
{
    internal unsafe partial class DxgiAdapter4
    {
        /// <summary>
        /// The adapter's description with the newer adapter flags, read once from the adapter and
        /// then kept.
        /// </summary>
        public new DxgiAdapterDescription3 Description
        {
            get
            {
                // Built once on first access; later reads return the stored description.
                if (this.description is null)
                {
                    using var self = AcquireSelfHandle();
                    DXGI_ADAPTER_DESC3 desc;
                    // A failing HRESULT throws before anything is stored, so the next read calls
                    // GetDesc3 again.
                    self.pDXGIAdapter4->GetDesc3(&desc).ThrowOnError();
                    // The flags are cast to DxgiAdapterFlags3, the newer flag type. The LUID's
                    // eight bytes are read as one long.
                    this.description = new DxgiAdapterDescription3(
                        new string(desc.Description),
                        desc.VendorId,
                        desc.DeviceId,
                        desc.SubSysId,
                        desc.Revision,
                        desc.DedicatedVideoMemory,
                        desc.DedicatedSystemMemory,
                        desc.SharedSystemMemory,
                        *(long*)&desc.AdapterLuid,
                        (DxgiAdapterFlags3)desc.Flags,
                        (DxgiGraphicsPreemptionGranularity)desc.GraphicsPreemptionGranularity,
                        (DxgiComputePreemptionGranularity)desc.ComputePreemptionGranularity);
                }

                return this.description;
            }
        }
    }
}
