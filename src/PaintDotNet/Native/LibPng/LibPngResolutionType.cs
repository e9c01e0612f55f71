namespace PaintDotNet.Native.LibPng;

/// <summary>
/// The unit of pHYs (PNG_RESOLUTION_UNKNOWN: only the aspect ratio; PNG_RESOLUTION_METER: pixels
/// per metre).
/// </summary>
internal enum LibPngResolutionType
{
    Unknown = 0,
    Meter = 1
}
