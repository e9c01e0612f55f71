using PaintDotNet.Dxgi;
using PaintDotNet.Gdi;

namespace PaintDotNet.Display
{
    /// <summary>
    /// Display information read through DXGI: the output that shows the monitor reports the colour
    /// space the desktop is composed in, which is the HDR10 space (ST.2084, BT.2020) while the
    /// display is in HDR mode. DXGI does not tell wide colour gamut apart from standard range, so
    /// every other colour space reads as standard dynamic range.
    /// </summary>
    internal sealed class DisplayInformationWin10
        : DisplayInformationImpl
    {
        public DisplayInformationWin10(GdiMonitor monitor)
            : base(monitor)
        {
        }

        protected override AdvancedColorInfo GetAdvancedColorInfo()
        {
            using IDxgiFactory7 factory = DxgiFactory7.CreateRef();
            using IDxgiOutput6? output = factory.GetOutputForHMonitor((nint)this.Monitor);

            if (output is null)
            {
                return new AdvancedColorInfo(AdvancedColorKind.StandardDynamicRange, AdvancedColorInfoSource.None);
            }

            AdvancedColorKind kind = output.Description.ColorSpace == DxgiColorSpace.RgbFullGamma2084NoneP2020
                ? AdvancedColorKind.HighDynamicRange
                : AdvancedColorKind.StandardDynamicRange;

            return new AdvancedColorInfo(kind, AdvancedColorInfoSource.Dxgi);
        }
    }
}
