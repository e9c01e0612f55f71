// Stand-in for the TerraFX.Interop.Windows package, written by hand: the Windows Runtime helper
// class that the DXGI surface and swap chain files of src/PaintDotNet/Dxgi (DxgiSurface.cs,
// DxgiSwapChain.cs) name in a using alias (and call nothing on); gen/gen.py emits only what the
// SDK headers declare.
#pragma warning disable CS1591

namespace TerraFX.Interop.Windows;

public static unsafe partial class WindowsRuntimeComObjectExtensions
{
}
