/*
 * Bit-flag enums for DXGI calls. Most members copy the TerraFX DXGI constants, and the rest spell
 * out their bits as literals, each a distinct power of two. Members combine with | and are tested
 * with a mask, and None is 0 wherever it appears.
 */
using System;
using TerraFX.Interop.DirectX;
using static TerraFX.Interop.DirectX.DXGI_ADAPTER_FLAG;
using static TerraFX.Interop.DirectX.DXGI_ADAPTER_FLAG3;
using static TerraFX.Interop.DirectX.DXGI_HARDWARE_COMPOSITION_SUPPORT_FLAGS;
using static TerraFX.Interop.DirectX.DXGI_OVERLAY_SUPPORT_FLAG;
using static TerraFX.Interop.DirectX.DXGI_OVERLAY_COLOR_SPACE_SUPPORT_FLAG;
using static TerraFX.Interop.DirectX.DXGI_SWAP_CHAIN_COLOR_SPACE_SUPPORT_FLAG;
using static TerraFX.Interop.DirectX.DXGI_SWAP_CHAIN_FLAG;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Debug asks for a factory that has the DXGI debug layer enabled.
/// </summary>
[Flags]
internal enum DxgiCreateFactoryFlags
{
    None = 0,
    Debug = 0x1,
};

[Flags]
internal enum DxgiHardwareCompositionSupportFlags
{
    None = 0,
    Fullscreen = DXGI_HARDWARE_COMPOSITION_SUPPORT_FLAG_FULLSCREEN,
    Windowed = DXGI_HARDWARE_COMPOSITION_SUPPORT_FLAG_WINDOWED,
    CursorStretched = DXGI_HARDWARE_COMPOSITION_SUPPORT_FLAG_CURSOR_STRETCHED
};

/// <summary>
/// Stops parts of DXGI's watching of a window: NoAltEnter (0x2) on its own turns off the Alt+Enter
/// fullscreen toggle, and NoWindowChanges (0x1) stops all monitoring of that window.
/// </summary>
[Flags]
internal enum DxgiMakeWindowAssociationFlags
{
    None = 0,
    NoWindowChanges = 0x1,
    NoAltEnter = 0x2,
    NoPrintScreen = 0x4,
};

[Flags]
internal enum DxgiOverlaySupportFlags 
{
    None = 0,
    Direct = DXGI_OVERLAY_SUPPORT_FLAG_DIRECT,
    Scaling = DXGI_OVERLAY_SUPPORT_FLAG_SCALING,
};

[Flags]
internal enum DxgiOutputDuplicationFlags
{
    None = 0,

    CompositedUICaptureOnly = 1,
};

internal enum DxgiOverlayColorSpaceSupportFlags
{
    None = 0,
    Present = DXGI_OVERLAY_COLOR_SPACE_SUPPORT_FLAG_PRESENT
};

/// <summary>
/// The literal bits are not in ascending order; for example, DoNotWait | AllowTearing = 0x8 | 0x200
/// = 0x208. Test presents nothing and only checks status.
/// </summary>
[Flags]
internal enum DxgiPresent
{
    None = 0,
    DoNotSequence = 0x2,
    Test = 0x1,
    Restart = 0x4,
    DoNotWait = 0x8,
    RestrictToOutput = 0x40,
    StereoPreferRight = 0x10,
    StereoTemporaryMono = 0x20,
    UseDuration = 0x100,
    AllowTearing = 0x200,
};

[Flags]
internal enum DxgiSwapChainColorSpaceSupportFlags
{
    None = 0,
    Present = DXGI_SWAP_CHAIN_COLOR_SPACE_SUPPORT_FLAG_PRESENT,
    OverlayPresent = DXGI_SWAP_CHAIN_COLOR_SPACE_SUPPORT_FLAG_OVERLAY_PRESENT
};

/// <summary>
/// AllowTearing here is what permits DxgiPresent.AllowTearing on a present, and support for it is
/// checked with DxgiFeature.PresentAllowTearing.
/// </summary>
[Flags]
internal enum DxgiSwapChainFlags
{
    None = 0,
    NonPrerotated = DXGI_SWAP_CHAIN_FLAG_NONPREROTATED,
    AllowModeSwitch = DXGI_SWAP_CHAIN_FLAG_ALLOW_MODE_SWITCH,
    GdiCompatible = DXGI_SWAP_CHAIN_FLAG_GDI_COMPATIBLE,
    RestrictedContent = DXGI_SWAP_CHAIN_FLAG_RESTRICTED_CONTENT,
    RestrictSharedResourceDriver = DXGI_SWAP_CHAIN_FLAG_RESTRICT_SHARED_RESOURCE_DRIVER,
    DisplayOnly = DXGI_SWAP_CHAIN_FLAG_DISPLAY_ONLY,
    FrameLatencyWaitableObject = DXGI_SWAP_CHAIN_FLAG_FRAME_LATENCY_WAITABLE_OBJECT,
    ForegroundLayer = DXGI_SWAP_CHAIN_FLAG_FOREGROUND_LAYER,
    FullscreenVideo = DXGI_SWAP_CHAIN_FLAG_FULLSCREEN_VIDEO,
    YuvVideo = DXGI_SWAP_CHAIN_FLAG_YUV_VIDEO,
    HWProtected = DXGI_SWAP_CHAIN_FLAG_HW_PROTECTED,
    AllowTearing = DXGI_SWAP_CHAIN_FLAG_ALLOW_TEARING,
    RestrictedToAllHolographicDisplays = DXGI_SWAP_CHAIN_FLAG_RESTRICTED_TO_ALL_HOLOGRAPHIC_DISPLAYS
};

/// <summary>
/// Has no zero member, so an empty combination has no name; for example, ShaderInput |
/// RenderTargetOutput is 0x30.
/// </summary>
[Flags]
internal enum DxgiUsage
{
    BackBuffer = 0x40,
    DiscardOnPresent = 0x200,
    ReadOnly = 0x100,
    RenderTargetOutput = 0x20,
    ShaderInput = 0x10,
    Shared = 0x80,
    UnorderedAccess = 0x400,
};

/// <summary>
/// Software marks an adapter that renders on the CPU rather than on graphics hardware.
/// </summary>
[Flags]
internal enum DxgiAdapterFlags
{
    None = (int)DXGI_ADAPTER_FLAG_NONE,

    Remote = (int)DXGI_ADAPTER_FLAG_REMOTE,
    Software = (int)DXGI_ADAPTER_FLAG_SOFTWARE,
};

[Flags]
internal enum DxgiAdapterFlags3
{
    None = (int)DXGI_ADAPTER_FLAG3_NONE,
    Remote = (int)DXGI_ADAPTER_FLAG3_REMOTE,
    Software = (int)DXGI_ADAPTER_FLAG3_SOFTWARE,
    AcgCompatible = (int)DXGI_ADAPTER_FLAG3_ACG_COMPATIBLE,
    SupportMonitoredFences = (int)DXGI_ADAPTER_FLAG3_SUPPORT_MONITORED_FENCES,
    SupportNonMonitoredFences = (int)DXGI_ADAPTER_FLAG3_SUPPORT_NON_MONITORED_FENCES,
    KeyedMutexConformance = (int)DXGI_ADAPTER_FLAG3_KEYED_MUTEX_CONFORMANCE
};
