namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// The phase of a duration event as SystraceWriter writes it: a begin and its matching end.
    /// Each value is the phase code of <see cref="SystraceEventTypes"/> that goes into the trace.
    /// </summary>
    internal enum SystraceEventType
        : ushort
    {
        DurationBegin = SystraceEventTypes.DurationBegin,
        DurationEnd = SystraceEventTypes.DurationEnd
    }
}
