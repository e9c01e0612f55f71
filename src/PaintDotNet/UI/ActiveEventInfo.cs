/*
 * Pairs a routed-event sink with the event arguments being delivered to it, as an immutable value
 * that can be compared and hashed; both parts must be non-null when it is constructed.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.UI
{
    internal struct ActiveEventInfo
        : IEquatable<ActiveEventInfo>
    {
        private readonly IRoutedEventSink target;
        private readonly RoutedEventArgs eventArgs;

        public object Target => this.target;
        public RoutedEventArgs EventArgs => this.eventArgs;

        internal ActiveEventInfo(IRoutedEventSink target, RoutedEventArgs eventArgs)
        {
            // Both arguments are validated together, and Check throws if either is null, so a
            // value built by this constructor never holds a null part.
            Validate.Begin()
                .IsNotNull(target, nameof(target))
                .IsNotNull(eventArgs, nameof(eventArgs))
                .Check();

            this.target = target;
            this.eventArgs = eventArgs;
        }

        public override bool Equals(object obj) => EquatableUtil.Equals<ActiveEventInfo, object>(this, obj);
        /// <summary>
        /// Two values are equal only when both the target and the event arguments match under ==;
        /// Equals(object), both operators and the combined hash are built on this pair.
        /// </summary>
        public bool Equals(ActiveEventInfo other) => target == other.target && eventArgs == other.eventArgs;
        public static bool operator ==(ActiveEventInfo x, ActiveEventInfo y) => x.Equals(y);
        public static bool operator !=(ActiveEventInfo x, ActiveEventInfo y) => !(x == y);
        public override int GetHashCode() => HashCodeUtil.CombineHashCodes(this.target.GetHashCode(), this.eventArgs.GetHashCode());
    }
}
