/*
 * Wraps one raw pointer input event in a pooled event-args object with six values: the handled
 * flag, the pointer ID, two views of one sample history, the wheel direction and the wheel delta.
 * Every Get overload ends in a five-argument form. That form rejects an empty history, copies it
 * into a pooled list and derives a projected list of the other sample type, so both plain and pen
 * views exist whichever kind the caller passed. Reads go through the stored pen history, and
 * ClearValues disposes that history when it is disposable.
 */
using PaintDotNet.Collections;

namespace PaintDotNet.Input;

internal sealed class RawPointerInputEventArgs
    : PooledEventArgs<RawPointerInputEventArgs, bool, int, IReadOnlyList<RawPointerInfo>, IReadOnlyList<RawPointerPenInfo>, PointerWheelDirection, int>,
    IRawPointerInputEventArgs,
    IRawPointerPenInputEventArgs,
    IRawPointerWheelEventArgs
{
    public static RawPointerInputEventArgs Get(
        bool handled,
        int pointerID,
        IReadOnlyList<RawPointerInfo> pointerInfoHistory)
    {
        // Non-wheel input gets a vertical direction with zero delta.
        return Get(handled, pointerID, pointerInfoHistory, PointerWheelDirection.Vertical, 0);
    }

    public static RawPointerInputEventArgs Get(
        bool handled,
        int pointerID,
        IReadOnlyList<RawPointerInfo> pointerInfoHistory,
        PointerWheelDirection wheelDirection,
        int wheelDelta)
    {
        if (pointerInfoHistory.Count < 1)
        {
            throw new ArgumentException("pointerInfoHistory is empty");
        }

        IReadOnlyList<RawPointerInfo> pointerInfoHistoryClone = pointerInfoHistory.ToPooledList();
        // Casting plain samples to pen samples leaves the pen fields zero, so pressure, tilt and
        // rotation read 0 for input that came without pen data.
        IReadOnlyList<RawPointerPenInfo> pointerPenInfoHistory = pointerInfoHistoryClone.SelectRO(pi => (RawPointerPenInfo)pi);

        return Get(handled, pointerID, pointerInfoHistoryClone, pointerPenInfoHistory, wheelDirection, wheelDelta);
    }

    public static RawPointerInputEventArgs Get(
        bool handled,
        int pointerID,
        IReadOnlyList<RawPointerPenInfo> pointerPenInfoHistory)
    {
        return Get(handled, pointerID, pointerPenInfoHistory, PointerWheelDirection.Vertical, 0);
    }

    public static RawPointerInputEventArgs Get(
        bool handled,
        int pointerID,
        IReadOnlyList<RawPointerPenInfo> pointerPenInfoHistory,
        PointerWheelDirection wheelDirection,
        int wheelDelta)
    {
        if (pointerPenInfoHistory.Count < 1)
        {
            throw new ArgumentException("pointerPenInfoHistory is empty");
        }

        IReadOnlyList<RawPointerPenInfo> pointerPenInfoHistoryClone = pointerPenInfoHistory.ToPooledList();
        IReadOnlyList<RawPointerInfo> pointerInfoHistory = pointerPenInfoHistoryClone.SelectRO(ppi => (RawPointerInfo)ppi);

        return Get(handled, pointerID, pointerInfoHistory, pointerPenInfoHistoryClone, wheelDirection, wheelDelta);
    }

    public bool Handled
    {
        get => Value1;
        set => Value1 = value;
    }

    public int PointerID => Value2;

    public PointerType PointerType => PointerInfo.PointerType;

    /// <summary>
    /// Index 0 exists because both five-argument Get overloads throw on an empty history.
    /// </summary>
    public RawPointerInfo PointerInfo => PointerInfoHistory[0];

    /// <summary>
    /// Built from Value4 rather than Value3, so both history properties read the same stored pen
    /// list.
    /// </summary>
    public IReadOnlyList<RawPointerInfo> PointerInfoHistory => new ReadOnlyReinterpretList<RawPointerPenInfo, RawPointerInfo>(PointerPenInfoHistory);

    public RawPointerPenInfo PointerPenInfo => PointerPenInfoHistory[0];

    public IReadOnlyList<RawPointerPenInfo> PointerPenInfoHistory => Value4;

    public PointerWheelDirection WheelDirection => Value5;

    public int WheelDelta => Value6;

    protected override void ClearValues()
    {
        if (PointerPenInfoHistory is IDisposable d)
        {
            d.Dispose();
        }

        base.ClearValues();
    }
}
