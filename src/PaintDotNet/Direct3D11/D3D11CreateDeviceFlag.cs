using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Options for creating a Direct3D 11 device; values equal the native D3D11_CREATE_DEVICE_FLAG.
/// Direct2D needs BgraSupport on the device it draws with.
/// </summary>
[Flags]
public enum D3D11CreateDeviceFlag
{
    None = 0,
    SingleThreaded = 0x1,
    Debug = 0x2,
    SwitchToRef = 0x4,
    PreventInternalThreadingOptimizations = 0x8,
    BgraSupport = 0x20,
    Debuggable = 0x40,
    PreventAlteringLayerSettingsFromRegistry = 0x80,
    DisableGpuTimeout = 0x100,
    VideoSupport = 0x800,
    D3D11CreateDeviceBgraSupport = BgraSupport,
    D3D11CreateDeviceDisableGpuTimeout = DisableGpuTimeout,
    D3D11_CREATE_DEVICE_BGRA_SUPPORT = BgraSupport,
}
