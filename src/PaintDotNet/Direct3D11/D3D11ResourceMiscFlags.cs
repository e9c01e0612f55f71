/*
 * Bit flags for uncommon resource options. They are numerically equal to the native constants, so
 * any combination casts directly to the native field.
 */
using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Less common resource options; values equal the native D3D11_RESOURCE_MISC_FLAG.
/// </summary>
[Flags]
public enum D3D11ResourceMiscFlags
{
    None = 0,
    /// <summary>
    /// Combine flags with bitwise or, for example Shared | SharedKeyedMutex = 0x2 | 0x100 = 0x102.
    /// Not every bit position is named here.
    /// </summary>
    GenerateMips = 0x1,
    Shared = 0x2,
    TextureCube = 0x4,
    DrawIndirectArgs = 0x10,
    BufferAllowRawViews = 0x20,
    BufferStructured = 0x40,
    ResourceClamp = 0x80,
    SharedKeyedMutex = 0x100,
    GdiCompatible = 0x200,
    SharedNTHandle = 0x800,
    RestrictedContent = 0x1000,
    RestrictSharedResource = 0x2000,
    RestrictSharedResourceDriver = 0x4000,
    Guarded = 0x8000,
    TilePool = 0x20000,
    Tiled = 0x40000,
    HardwareProtected = 0x80000,
    SharedDisplayable = 0x100000,
    SharedExclusiveWriter = 0x200000,
}
