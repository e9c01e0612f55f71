/*
 * Event arguments for a pointer event, holding Handled, pointer id, pointer type, a history of
 * points, modifier keys, wheel direction and wheel delta in the base's seven value slots. Every
 * Get overload funnels into the seven-argument one. That overload rejects an empty history and
 * stores the ToPooledList result of it. ClearValues disposes that stored list when the values are
 * cleared. Clone passes the current history through Get again, so the clone holds its own
 * ToPooledList result.
 */
using System;
using PaintDotNet.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Input
{
    internal sealed class PointerEventArgs
        : PooledEventArgs<
              PointerEventArgs,
              bool,
              int,
              PointerType,
              IReadOnlyList<PointerPoint>,
              PointerModifierKeys,
              PointerWheelDirection,
              int>,
          IPointerInputEventArgs,
          ICloneable,
          IPointerWheelEventArgs
    {
        /// <summary>
        /// Overloads without wheel data default to Vertical with a delta of 0, so non-wheel events
        /// still fill every slot.
        /// </summary>
        public static PointerEventArgs Get(int pointerID, PointerType pointerType, PointerPoint point, PointerModifierKeys modifierKeys) => Get(pointerID, pointerType, point, modifierKeys, PointerWheelDirection.Vertical, 0);

        public static PointerEventArgs Get(int pointerID, PointerType pointerType, IReadOnlyList<PointerPoint> pointsHistory, PointerModifierKeys modifierKeys) => Get(pointerID, pointerType, pointsHistory, modifierKeys, PointerWheelDirection.Vertical, 0);

        public static PointerEventArgs Get(int pointerID, PointerType pointerType, PointerPoint point, PointerModifierKeys modifierKeys, PointerWheelDirection wheelDirection, int wheelDelta)
        {
            // The single point is wrapped in a temporary one-element list so it can go through the
            // list-based overload; using disposes that list when this method returns.
            using var pointsHistory = PooledNativeList<PointerPoint>.Get(1);

            pointsHistory.Add(point);

            return Get(pointerID, pointerType, pointsHistory, modifierKeys, wheelDirection, wheelDelta);
        }

        /// <summary>
        /// New events start with Handled set to false.
        /// </summary>
        public static PointerEventArgs Get(int pointerID, PointerType pointerType, IReadOnlyList<PointerPoint> pointsHistory, PointerModifierKeys modifierKeys, PointerWheelDirection wheelDirection, int wheelDelta) => Get(false, pointerID, pointerType, pointsHistory, modifierKeys, wheelDirection, wheelDelta);

        public static PointerEventArgs Get(bool handled, int pointerID, PointerType pointerType, IReadOnlyList<PointerPoint> pointsHistory, PointerModifierKeys modifierKeys, PointerWheelDirection wheelDirection, int wheelDelta)
        {
            // An empty history is refused because Point reads the last element, which would then
            // be out of range.
            if (pointsHistory.Count < 1)
            {
                throw new ArgumentException($"{nameof(pointsHistory)} is empty");
            }

            return PooledEventArgs<PointerEventArgs, bool, int, PointerType, IReadOnlyList<PointerPoint>, PointerModifierKeys, PointerWheelDirection, int>.Get(handled, pointerID, pointerType, pointsHistory.ToPooledList(), modifierKeys, wheelDirection, wheelDelta);
        }

        public bool Handled { get => this.Value1; set => this.Value1 = value; }

        public int PointerID => this.Value2;

        public PointerType PointerType => this.Value3;

        public PointerPoint Point
        {
            get
            {
                var pointsHistory = this.GetPointsHistory();
                // The newest point is the last one in the history; for a three-point history this
                // is index 2.
                return pointsHistory[pointsHistory.Count - 1];
            }
        }

        public IReadOnlyList<PointerPoint> GetPointsHistory() => this.Value4;

        public PointerModifierKeys ModifierKeys => this.Value5;

        public PointerWheelDirection WheelDirection => this.Value6;

        public int WheelDelta => this.Value7;

        protected override void ClearValues()
        {
            // If this.Value4 is disposable, dispose it
            if (this.Value4 is IDisposable disposable)
            {
                disposable.Dispose();
            }

            base.ClearValues();
        }

        /// <summary>
        /// Handled is copied too, so a clone of an event that was already handled starts out
        /// handled.
        /// </summary>
        public override PointerEventArgs Clone() => Get(this.Handled, this.PointerID, this.PointerType, this.GetPointsHistory(), this.ModifierKeys, this.WheelDirection, this.WheelDelta);
    }
}
