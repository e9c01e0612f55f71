/*
 * Records which sink an in-flight routed event is being delivered to, along with its event args.
 * EventManager pushes one record per delivery onto a per-thread stack. Two records are equal only
 * when both parts are the same object instances.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.UI;

internal readonly struct ActiveEventInfo
    : IEquatable<ActiveEventInfo>
{
    private readonly IRoutedEventSink target;
    private readonly RoutedEventArgs eventArgs;

    public object Target => this.target;

    public RoutedEventArgs EventArgs => this.eventArgs;

    internal ActiveEventInfo(IRoutedEventSink target, RoutedEventArgs eventArgs)
    {
        this.target = target;
        this.eventArgs = eventArgs;
    }

    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Args that match by value but are different instances do not compare equal.
    /// </summary>
    public bool Equals(ActiveEventInfo other)
    {
        return ReferenceEquals(this.target, other.target) &&
            ReferenceEquals(this.eventArgs, other.eventArgs);
    }

    public static bool operator ==(ActiveEventInfo x, ActiveEventInfo y) => x.Equals(y);

    public static bool operator !=(ActiveEventInfo x, ActiveEventInfo y) => !(x == y);

    public override int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(this.target.GetHashCode(), this.eventArgs.GetHashCode());
    }
}
