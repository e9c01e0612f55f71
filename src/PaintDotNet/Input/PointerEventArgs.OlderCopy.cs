/*
 * Pooled pointer event arguments holding seven values: the Handled flag, input type, buttons,
 * screen point, the list of intermediate screen points, wheel direction and wheel delta. The Get
 * overloads without an intermediate list rent a one-slot array holding the screen point and pass
 * that rental as the list. ClearValues disposes the list when it is IDisposable, so the rental is
 * released when the arguments are cleared for reuse. Only Handled can be changed after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Rendering;
using PaintDotNet.SystemLayer.Input;

namespace PaintDotNet.Input
{
    internal sealed class PointerEventArgs
        : PooledEventArgs<
            PointerEventArgs,
            bool,                                   // Handled
            PointerInputType,
            PointerButtons,
            Point2Int32,
            IReadOnlyList<Point2Int32>,
            PointerWheelDirection,
            int>,
          IPointerEventArgs,
          IPointerMoveEventArgs,
          IPointerWheelEventArgs
    {
        public static PointerEventArgs Get(
            PointerInputType pointerType,
            PointerButtons buttons,
            Point2Int32 screenPoint)
        {
            // The rented one-slot wrapper becomes the intermediate list; ClearValues disposes it
            // later, so it is not disposed here.
            var singleItemCollection = ArrayUtil.Rent<Point2Int32>(1);
            singleItemCollection.Array![0] = screenPoint;

            var pea = Get(
                pointerType,
                buttons,
                screenPoint,
                singleItemCollection);

            return pea;
        }

        public static PointerEventArgs Get(
            PointerInputType pointerType,
            PointerButtons buttons,
            Point2Int32 screenPoint,
            IReadOnlyList<Point2Int32> intermediateScreenPoints)
        {
            // The list must end with screenPoint so that the last intermediate point and the
            // reported position agree; an empty list makes Last() throw InvalidOperationException
            // instead.
            if (screenPoint != intermediateScreenPoints.Last())
            {
                string itspts = intermediateScreenPoints.Select(isp => isp.ToString()).Join(", ");
                var ex = new ArgumentException($"screenPoint ({screenPoint}) must be equal to the last value in intermediateScreenPoints (c={intermediateScreenPoints.Count}, pts: {itspts})");
                throw ex;
            }

            // Handled starts false, and the wheel direction and delta stay at their defaults for
            // non-wheel events.
            var pea = Get(
                false,
                pointerType,
                buttons,
                screenPoint,
                intermediateScreenPoints,
                default,
                default);

            return pea;
        }

        public static PointerEventArgs Get(
            PointerInputType pointerType,
            PointerButtons buttons,
            Point2Int32 screenPoint,
            PointerWheelDirection wheelDirection,
            int wheelDelta)
        {
            // The wheel overload skips the last-point check because its list is filled with
            // screenPoint itself.
            var singleItemCollection = ArrayUtil.Rent<Point2Int32>(1);
            singleItemCollection.Array![0] = screenPoint;

            var pea = Get(
                false,
                pointerType,
                buttons,
                screenPoint,
                singleItemCollection,
                wheelDirection,
                wheelDelta);

            return pea;
        }

        public bool Handled
        {
            get => this.Value1;

            set => this.Value1 = value;
        }

        public PointerInputType PointerType
        {
            get => this.Value2;
        }

        public PointerButtons Buttons
        {
            get => this.Value3;
        }

        public Point2Int32 ScreenPoint
        {
            get => this.Value4;
        }

        /// <summary>
        /// Returns the stored list itself, so for the single-point overloads it is the rented
        /// wrapper that ClearValues disposes; read it only while the arguments are alive.
        /// </summary>
        public IReadOnlyList<Point2Int32> GetIntermediateScreenPoints()
        {
            return this.Value5;
        }

        public PointerWheelDirection WheelDirection
        {
            get => this.Value6;
        }

        public int WheelDelta
        {
            get => this.Value7;
        }

        protected override void ClearValues()
        {
            // Releases a rented intermediate-point list before the base class clears the values; a
            // caller-supplied list that is not IDisposable is left alone.
            if (this.Value5 is IDisposable d)
            {
                d.Dispose();
            }

            base.ClearValues();
        }

    }
}
