/*
 * A triangle view shape built from clicks. It starts with one vertex, SetNextPoint appends the
 * next ones, and handles 1 to 3 move individual vertices. Once more than two points exist, a
 * fourth handle at the midpoint of the first edge rotates the shape.
 */
using System.Collections.Generic;
using System;
using System.Drawing;
using PaintDotNet.Annotation.Enum;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.FieldView
{
    public class ViewTriangleEx : ViewBase
    {

        private ViewTriangleEx()
        {
            objectType = DrawClass.View;
            drawToolType = DrawToolType.ViewTriangleEx;
            Rotatable = true;
            Initialize();
        }

        public ViewTriangleEx(int x, int y) : this()
        {
            Points = new List<PointF>();
            AddPoint(new PointF(x, y));
        }

        public ViewTriangleEx(List<PointF> points) : this()
        {
            Points = points;
        }

        internal void SetNextPoint(Point p)
        {
            AddPoint(p);
        }

        /// <summary>
        /// The rotation handle appears only after the third vertex. One point gives 1 handle, two
        /// give 2 and three give 4.
        /// </summary>
        public override int HandleCount => Points.Count > 2 ? Points.Count + 1 : Points.Count;

        public override Cursor GetHandleCursor(int handleNumber)
        {
            if (handleNumber > Points.Count)
                return m_rotateCursor;
            return m_resizeCursor;
        }

        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber < 4)
                return Points[handleNumber - 1];

            // The rotation handle is the midpoint of the edge from the first vertex to the second.
            var pointX = (Points[0].X + Points[1].X) / 2f;
            var pointT = (Points[0].Y + Points[1].Y) / 2f;
            return new PointF(pointX, pointT);
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber == 4)
                MoveRotate(point);
            else
                Points[handleNumber - 1] = (PointF)point;

            OnPropertyChanged();
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            var clone = new ViewTriangleEx(Points);
            clone.ISurfaceBox = surfaceBox;
            clone.Color = Color;
            clone.combineMode = combineMode;
            clone.ID = ID;
            FillDrawObjectFields(clone);
            return clone;
        }
    }
}
