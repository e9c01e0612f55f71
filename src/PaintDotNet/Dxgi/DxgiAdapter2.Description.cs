/*
 * Adds a lazily read, cached description for a DXGI 1.2 adapter, filled from one native GetDesc2
 * call. Beyond the fields of the earlier adapter description, it carries the graphics and compute
 * preemption granularities, cast from the native values. It hides any inherited Description with
 * the DxgiAdapterDescription2 type.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi
{
    internal unsafe partial class DxgiAdapter2
    {
        /// <summary>
        /// The adapter's description with its preemption granularities, read once from the
        /// adapter and then kept.
        /// </summary>
        public new DxgiAdapterDescription2 Description
        {
            get
            {
                // Read from the adapter on first access only; later reads return the stored
                // object.
                if (this.description is null)
                {
                    using var self = AcquireSelfHandle();
                    DXGI_ADAPTER_DESC2 desc;
                    // The adapter handle is held only for this call; a failed HRESULT throws
                    // before anything is stored, so a later read retries.
                    self.pDXGIAdapter2->GetDesc2(&desc).ThrowOnError();
                    // The LUID's eight bytes are read as one long. The native flag and granularity
                    // numbers are cast directly to the managed enums without checks.
                    this.description = new DxgiAdapterDescription2(
                        new string(desc.Description),
                        desc.VendorId,
                        desc.DeviceId,
                        desc.SubSysId,
                        desc.Revision,
                        desc.DedicatedVideoMemory,
                        desc.DedicatedSystemMemory,
                        desc.SharedSystemMemory,
                        *(long*)&desc.AdapterLuid,
                        (DxgiAdapterFlags)desc.Flags,
                        (DxgiGraphicsPreemptionGranularity)desc.GraphicsPreemptionGranularity,
                        (DxgiComputePreemptionGranularity)desc.ComputePreemptionGranularity);
                }

                return this.description;
            }
        }
    }
}
