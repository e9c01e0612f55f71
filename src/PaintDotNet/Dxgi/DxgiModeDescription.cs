using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

#pragma warning disable CS0618
/// <summary>
/// Sequential layout keeps field order so the struct can mirror the native mode description; do not
/// reorder the properties.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct DxgiModeDescription
{
    public int Width { get; set; }
    public int Height { get; set; }
    public DxgiRational RefreshRate { get; set; }
    public DxgiFormat Format { get; set; }
    public DxgiModeScanlineOrder ScanlineOrdering { get; set; }
    public DxgiModeScaling Scaling { get; set; }
}
#pragma warning restore CS0618
