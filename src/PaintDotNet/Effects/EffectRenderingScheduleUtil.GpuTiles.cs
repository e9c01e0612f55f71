using PaintDotNet.Dxgi;

namespace PaintDotNet.Effects;

internal static partial class EffectRenderingScheduleUtil
{
    /// <summary>
    /// The largest tile edge (log2) that a GPU effect is given. A hardware adapter takes the
    /// largest default GPU tile, 12 (4096 px). Without one (no adapter, hardware not allowed, or a
    /// software adapter such as the Basic Render Driver) Direct2D renders on the CPU, so the
    /// largest CPU tile applies, 10 (1024 px).
    /// </summary>
    private static int GetMaxTileEdgeLog2ForGpuEffect(IDxgiAdapter? adapter, bool allowHardwareDevice)
    {
        if (!allowHardwareDevice || adapter is null || adapter.IsSoftwareAdapter())
        {
            return 10;
        }

        return 12;
    }
}
