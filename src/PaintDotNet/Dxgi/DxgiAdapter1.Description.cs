/*
 * Adds a lazily read, cached description for a DXGI 1.1 adapter, built from a native GetDesc1
 * call. It hides the base Description with the richer DxgiAdapterDescription1, while the explicit
 * IDxgiAdapter implementation keeps returning the base class's description.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi
{
    internal unsafe partial class DxgiAdapter1
    {
        /// <summary>
        /// The adapter's description with its flags (software adapter, ...), read once from the
        /// adapter and then kept.
        /// </summary>
        public new DxgiAdapterDescription1 Description
        {
            get
            {
                // The description is fetched on first read only; later reads return the stored
                // object.
                if (this.description is null)
                {
                    // Holds the native interface for the duration of the call and releases it when
                    // the block ends.
                    using var self = AcquireSelfHandle();
                    DXGI_ADAPTER_DESC1 desc;
                    // A failing HRESULT becomes an exception before anything is stored, so the
                    // next read tries again.
                    self.pDXGIAdapter1->GetDesc1(&desc).ThrowOnError();
                    // The name is copied from the fixed character buffer up to its terminator. The
                    // eight-byte adapter LUID is reinterpreted as one long.
                    this.description = new DxgiAdapterDescription1(
                        new string(desc.Description),
                        desc.VendorId,
                        desc.DeviceId,
                        desc.SubSysId,
                        desc.Revision,
                        desc.DedicatedVideoMemory,
                        desc.DedicatedSystemMemory,
                        desc.SharedSystemMemory,
                        *(long*)&desc.AdapterLuid,
                        (DxgiAdapterFlags)desc.Flags);
                }

                return this.description;
            }
        }

        /// <summary>
        /// Explicit implementation so callers using IDxgiAdapter get the base description type that
        /// the `new` property above hides.
        /// </summary>
        DxgiAdapterDescription IDxgiAdapter.Description => base.Description;
    }
}
