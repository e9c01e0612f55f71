/*
 * Immutable holder for the same output facts as DxgiOutputDescription plus colour data: bits per
 * colour, colour space, red, green and blue primaries, white point and three luminance values. The
 * constructor copies each argument into a readonly field and every property reads one back, so an
 * instance does not change after construction.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Dxgi;

internal sealed class DxgiOutputDescription1
{
    private readonly string deviceName;
    private readonly RectInt32 desktopCoordinates;
    private readonly bool isAttachedToDesktop;
    private readonly DxgiModeRotation rotation;
    private readonly nint hMonitor;
    /// <summary>
    /// Kept as a signed int; nothing here limits its range.
    /// </summary>
    private readonly int bitsPerColor;
    private readonly DxgiColorSpace colorSpace;
    /// <summary>
    /// Each primary and the white point is one Point2Float pair, stored as given.
    /// </summary>
    private readonly Point2Float redPrimary;
    private readonly Point2Float greenPrimary;
    private readonly Point2Float bluePrimary;
    private readonly Point2Float whitePoint;
    /// <summary>
    /// The three luminance values are independent floats; the class does not relate or order them.
    /// </summary>
    private readonly float minLuminance;
    private readonly float maxLuminance;
    private readonly float maxFullFrameLuminance;

    /// <summary>
    /// No argument is validated: a null device name, a negative bit count or a minimum luminance
    /// above the maximum are all stored unchanged, so callers must pass values already checked.
    /// </summary>
    public DxgiOutputDescription1(
        string deviceName,
        RectInt32 desktopCoordinates,
        bool isAttachedToDesktop,
        DxgiModeRotation rotation,
        nint hMonitor,
        int bitsPerColor,
        DxgiColorSpace colorSpace,
        Point2Float redPrimary,
        Point2Float greenPrimary,
        Point2Float bluePrimary,
        Point2Float whitePoint,
        float minLuminance,
        float maxLuminance,
        float maxFullFrameLuminance)
    {
        this.deviceName = deviceName;
        this.desktopCoordinates = desktopCoordinates;
        this.isAttachedToDesktop = isAttachedToDesktop;
        this.rotation = rotation;
        this.hMonitor = hMonitor;
        this.bitsPerColor = bitsPerColor;
        this.colorSpace = colorSpace;
        this.redPrimary = redPrimary;
        this.greenPrimary = greenPrimary;
        this.bluePrimary = bluePrimary;
        this.whitePoint = whitePoint;
        this.minLuminance = minLuminance;
        this.maxLuminance = maxLuminance;
        this.maxFullFrameLuminance = maxFullFrameLuminance;
    }

    public string DeviceName => deviceName;

    public RectInt32 DesktopCoordinates => desktopCoordinates;

    public bool IsAttachedToDesktop => isAttachedToDesktop;

    public DxgiModeRotation Rotation => rotation;

    public nint Monitor => hMonitor;

    public int BitsPerColor => bitsPerColor;

    public DxgiColorSpace ColorSpace => colorSpace;

    public Point2Float RedPrimary => redPrimary;

    public Point2Float GreenPrimary => greenPrimary;

    public Point2Float BluePrimary => bluePrimary;

    public Point2Float WhitePoint => whitePoint;

    public float MinLuminance => minLuminance;

    public float MaxLuminance => maxLuminance;

    public float MaxFullFrameLuminance => maxFullFrameLuminance;
}
