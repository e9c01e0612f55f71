using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal partial class DxgiAdapter
{
    /// <summary>
    /// The adapter's description, read once from the adapter and then kept: it does not change
    /// while the adapter exists.
    /// </summary>
    public unsafe DxgiAdapterDescription Description
    {
        get
        {
            if (this.description is null)
            {
                using var self = AcquireSelfHandle();
                DXGI_ADAPTER_DESC desc;
                self.pDXGIAdapter->GetDesc(&desc).ThrowOnError();
                this.description = new DxgiAdapterDescription(
                    new string(desc.Description),
                    desc.VendorId,
                    desc.DeviceId,
                    desc.SubSysId,
                    desc.Revision,
                    desc.DedicatedVideoMemory,
                    desc.DedicatedSystemMemory,
                    desc.SharedSystemMemory,
                    *(long*)&desc.AdapterLuid);
            }

            return this.description;
        }
    }
}
