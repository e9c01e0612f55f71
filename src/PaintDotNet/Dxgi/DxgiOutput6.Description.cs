/*
 * Reads the output's extended native description on first access, converts it to managed types and
 * caches it in the description field. It hides the shorter Description of the base output.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Dxgi;

internal partial class DxgiOutput6
{
    /// <summary>
    /// The output's extended description (colour depth, colour space, primaries and luminance
    /// range), read once from the output and then kept.
    /// </summary>
    public new unsafe DxgiOutputDescription1 Description
    {
        get
        {
            if (this.description is null)
            {
                // Throws if the output is disposed, and keeps the output alive until GetDesc1
                // returns.
                using var self = AcquireSelfHandle();
                DXGI_OUTPUT_DESC1 desc;
                self.pDXGIOutput6->GetDesc1(&desc).ThrowOnError();
                // Desktop coordinates arrive as edges, so left 0, top 0, right 1920, bottom 1080
                // gives a 1920 by 1080 rectangle. Each primary and the white point come from a
                // two-float x, y array.
                this.description = new DxgiOutputDescription1(
                    new string(desc.DeviceName),
                    RectInt32.FromEdges(desc.DesktopCoordinates.left, desc.DesktopCoordinates.top, desc.DesktopCoordinates.right, desc.DesktopCoordinates.bottom),
                    desc.AttachedToDesktop,
                    (DxgiModeRotation)desc.Rotation,
                    (nint)desc.Monitor.Value,
                    (int)desc.BitsPerColor,
                    (DxgiColorSpace)desc.ColorSpace,
                    new Point2Float(desc.RedPrimary[0], desc.RedPrimary[1]),
                    new Point2Float(desc.GreenPrimary[0], desc.GreenPrimary[1]),
                    new Point2Float(desc.BluePrimary[0], desc.BluePrimary[1]),
                    new Point2Float(desc.WhitePoint[0], desc.WhitePoint[1]),
                    desc.MinLuminance,
                    desc.MaxLuminance,
                    desc.MaxFullFrameLuminance);
            }

            return this.description;
        }
    }
}
