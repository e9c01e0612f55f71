/*
 * Immutable holder for an output's device name, desktop rectangle, attachment state, rotation and
 * monitor handle; the constructor stores each argument as given, with no checks, and the
 * properties only read the fields back.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiOutputDescription
{
    private readonly string deviceName;
    private readonly RectInt32 desktopCoordinates;
    private readonly bool isAttachedToDesktop;
    private readonly DxgiModeRotation rotation;
    /// <summary>
    /// The monitor handle is kept as a plain nint; nothing here opens or releases it.
    /// </summary>
    private readonly nint hMonitor;

    public DxgiOutputDescription(
        string deviceName,
        RectInt32 desktopCoordinates,
        bool isAttachedToDesktop,
        DxgiModeRotation rotation,
        nint hMonitor)
    {
        this.deviceName = deviceName;
        this.desktopCoordinates = desktopCoordinates;
        this.isAttachedToDesktop = isAttachedToDesktop;
        this.rotation = rotation;
        this.hMonitor = hMonitor;
    }

    public string DeviceName => deviceName;

    public RectInt32 DesktopCoordinates => desktopCoordinates;

    public bool IsAttachedToDesktop => isAttachedToDesktop;

    public DxgiModeRotation Rotation => rotation;

    public nint Monitor => hMonitor;
}
