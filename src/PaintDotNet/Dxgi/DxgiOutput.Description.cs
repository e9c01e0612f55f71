/*
 * Adds a lazily read, cached description of a DXGI output, built from one native GetDesc call. It
 * converts the desktop rectangle from its four edges, casts the rotation to the managed enum and
 * keeps the monitor handle as a plain nint.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Dxgi
{
    internal partial class DxgiOutput
    {
        /// <summary>
        /// The output's name, desktop rectangle, rotation and monitor, read once from the output and
        /// then kept.
        /// </summary>
        public unsafe DxgiOutputDescription Description
        {
            get
            {
                // Fetched on first read only; later reads return the stored object.
                if (this.description is null)
                {
                    using var self = AcquireSelfHandle();
                    DXGI_OUTPUT_DESC desc;
                    self.pDXGIOutput->GetDesc(&desc).ThrowOnError();
                    // The desktop rectangle comes from its edges via FromEdges; for example, left
                    // 0, top 0, right 1920, bottom 1080 gives a rectangle 1920 by 1080. A failed
                    // GetDesc throws before this point, so nothing is stored.
                    this.description = new DxgiOutputDescription(
                        new string(desc.DeviceName),
                        RectInt32.FromEdges(desc.DesktopCoordinates.left, desc.DesktopCoordinates.top, desc.DesktopCoordinates.right, desc.DesktopCoordinates.bottom),
                        desc.AttachedToDesktop,
                        (DxgiModeRotation)desc.Rotation,
                        (nint)desc.Monitor.Value);
                }

                return this.description;
            }
        }
    }
}
