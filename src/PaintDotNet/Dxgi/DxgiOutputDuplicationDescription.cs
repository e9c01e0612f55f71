/*
 * Read-only view over a native DXGI_OUTDUPL_DESC held as its single field, so the struct has the
 * same layout and can be bit-cast from it.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Dxgi;

internal readonly struct DxgiOutputDuplicationDescription
{
    private readonly DXGI_OUTDUPL_DESC desc;

    public DxgiModeDescription ModeDescription => Unsafe.BitCast<DXGI_MODE_DESC, DxgiModeDescription>(desc.ModeDesc);

    public DxgiModeRotation Rotation => (DxgiModeRotation)desc.Rotation;

    public bool DesktopImageInSystemMemory => desc.DesktopImageInSystemMemory;
}
