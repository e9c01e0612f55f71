/*
 * Wraps a native Win32 POINTER_PEN_INFO record as an immutable value, exposing its pointer and pen
 * fields as managed enums and integers through plain casts. Conversions to and from RawPointerInfo
 * reinterpret memory, because the pointer portion sits at the start of the pen record. Widening
 * zero-fills the pen fields, and narrowing reads only the leading part. Equality goes to a shared
 * helper, and hashing mixes a handful of identifying fields.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Input;

internal readonly partial struct RawPointerPenInfo(in POINTER_PEN_INFO data)
    : IEquatable<RawPointerPenInfo>, RawPointerPenInfo.Interface
{
    private readonly POINTER_PEN_INFO data = data;

    /// <summary>
    /// Unsigned native fields are cast to int without range checks, so in the default unchecked
    /// context values above int.MaxValue wrap to negative.
    /// </summary>
    public PointerType PointerType => (PointerType)(int)data.pointerInfo.pointerType;

    public int PointerID => (int)data.pointerInfo.pointerId;

    public int FrameID => (int)data.pointerInfo.frameId;

    public RawPointerFlags PointerFlags => (RawPointerFlags)data.pointerInfo.pointerFlags;

    public nint SourceDeviceHwnd => (nint)data.pointerInfo.sourceDevice;

    public nint HwndTarget => (nint)data.pointerInfo.hwndTarget;

    /// <summary>
    /// Views the native POINT as a Point2Int32 through Safe.As. The Raw variants below read the
    /// separate raw-location fields of the native record.
    /// </summary>
    public Point2Int32 PixelLocation => Safe.As<POINT, Point2Int32>(in data.pointerInfo.ptPixelLocation);

    public Point2Int32 HimetricLocation => Safe.As<POINT, Point2Int32>(in data.pointerInfo.ptHimetricLocation);

    public Point2Int32 PixelLocationRaw => Safe.As<POINT, Point2Int32>(in data.pointerInfo.ptPixelLocationRaw);

    public Point2Int32 HimetricLocationRaw => Safe.As<POINT, Point2Int32>(in data.pointerInfo.ptHimetricLocationRaw);

    public uint Timestamp => data.pointerInfo.dwTime;

    public int HistoryCount => (int)data.pointerInfo.historyCount;

    public int InputData => data.pointerInfo.InputData;

    public PointerModifierKeys PointerModifierKeys => (PointerModifierKeys)(int)data.pointerInfo.dwKeyStates;

    public ulong PerformanceCount => data.pointerInfo.PerformanceCount;

    public PointerButtonChangeType ButtonChangeType => (PointerButtonChangeType)data.pointerInfo.ButtonChangeType;

    public RawPenFlags PenFlags => (RawPenFlags)data.penFlags;

    public RawPenMask PenMask => (RawPenMask)data.penMask;

    public uint Pressure => data.pressure;

    public uint Rotation => data.rotation;

    public int TiltX => data.tiltX;

    public int TiltY => data.tiltY;

    public static explicit operator RawPointerPenInfo(in RawPointerInfo pointerInfo)
    {
        RawPointerPenInfo ppi = default;
        // Starting from default makes every pen-only field zero, and only the leading pointer-info
        // portion is then overwritten.
        Unsafe.As<RawPointerPenInfo, RawPointerInfo>(ref ppi) = pointerInfo;
        return ppi;
    }

    public static explicit operator RawPointerInfo(in RawPointerPenInfo pointerPenInfo)
    {
        // Reads only the leading pointer-info portion, dropping pen flags, mask, pressure,
        // rotation and tilt.
        return Safe.As<RawPointerPenInfo, RawPointerInfo>(in pointerPenInfo);
    }

    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals<RawPointerPenInfo, object>(this, obj);
    }

    public override int GetHashCode()
    {
        // Only pointer ID, frame ID, raw pixel location, timestamp, performance count and pressure
        // feed the hash, so samples that differ only in tilt, rotation or flags hash alike.
        return HashCodeUtil.CombineHashCodes(
            (int)data.pointerInfo.pointerId,
            (int)data.pointerInfo.frameId,
            PixelLocationRaw.GetHashCode(),
            (int)data.pointerInfo.dwTime,
            data.pointerInfo.PerformanceCount.GetHashCode(),
            (int)data.pressure);
    }

    /// <summary>
    /// Adds the pen-only members on top of the plain pointer interface.
    /// </summary>
    public interface Interface : RawPointerInfo.Interface
    {
        RawPenFlags PenFlags { get; }

        RawPenMask PenMask { get; }

        uint Pressure { get; }

        uint Rotation { get; }

        int TiltX { get; }

        int TiltY { get; }
    }
}
