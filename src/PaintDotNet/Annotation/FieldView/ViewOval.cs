/*
 * A rotatable ellipse view shape kept as eight perimeter points plus a ninth rotation handle. Its
 * geometry is held as semi-axes _a and _b, a center and an angle. CalculateCirclePoints
 * regenerates Points from an eight-entry template of offsets, rotated by the angle and shifted by
 * the center. Each handle move first updates those parameters and then regenerates the points. The
 * list constructor derives the parameters back from existing points, and Center and area are read
 * from Points.
 */
using PaintDotNet.Base.CommTool;
using Rectangle = System.Drawing.Rectangle;
using System.Collections.Generic;
using System.Drawing;
using System;
using PaintDotNet.Annotation.Enum;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.FieldView
{
    public class ViewOval : ViewBase
    {
        /// <summary>
        /// _a is the horizontal semi-axis (template points 3 and 7) and _b the vertical one (points
        /// 1 and 5), before rotation.
        /// </summary>
        private float _a;
        private float _b;
        private float _centerx;
        private float _centery;
        private float _angle = 0f;
        private readonly float _sqrt2 = (float)Math.Sqrt(2);

        public ViewOval()
        {
            objectType = DrawClass.View;
            drawToolType = DrawToolType.ViewOval;
            Rotatable = true;
            Initialize();
            InitOvalTemplate();
        }

        public ViewOval(int x, int y) : this()
        {
            // All eight points start at the click, a zero-size oval, until the first handle drag
            // sets _a and _b.
            for (var i = 0; i < 8; i++) AddPoint(x, y);
        }

        public ViewOval(List<PointF> points) : this()
        {
            ReverseBuild(points);
            Points = points;
        }

        private List<Func<PointF>> m_ovalTemple;

        public override double Width
        {
            get => _a * 2;
            set
            {
                // Only this axis changes. The center is re-read from the current points so the
                // oval resizes about it.
                _a = (float)value / 2;
                _centerx = Center.X;
                _centery = Center.Y;
                Points = CalculateCirclePoints();
            }
        }

        public override double Height { 
            get => _b * 2;
            set 
            {
                _b = (float)value / 2;
                _centerx = Center.X;
                _centery = Center.Y;
                Points = CalculateCirclePoints();
            }
        }

        private void InitOvalTemplate()
        {
            m_ovalTemple = new List<Func<PointF>>();
            // Points run clockwise from the top-left diagonal: indexes 0, 2, 4 and 6 are diagonals
            // and 1, 3, 5 and 7 are axis ends. A diagonal at (a/√2, b/√2) lies on the ellipse
            // because 1/2 + 1/2 = 1.
            m_ovalTemple.Add(() => new PointF(-_a / _sqrt2, -_b / _sqrt2));
            m_ovalTemple.Add(() => new PointF(0, -_b));
            m_ovalTemple.Add(() => new PointF(_a / _sqrt2, -_b / _sqrt2));
            m_ovalTemple.Add(() => new PointF(_a, 0));
            m_ovalTemple.Add(() => new PointF(_a / _sqrt2, _b / _sqrt2));
            m_ovalTemple.Add(() => new PointF(0, _b));
            m_ovalTemple.Add(() => new PointF(-_a / _sqrt2, _b / _sqrt2));
            m_ovalTemple.Add(() => new PointF(-_a, 0));
        }

        private List<PointF> CalculateCirclePoints()
        {
            var co=new List<PointF>();
            foreach (var item in m_ovalTemple)
            {
                var item01 = item();
                // Each template offset is rotated by _angle, using _lastCenter as the pivot,
                // before the center is added.
                item01 = BasicCalculationHelper.GetAnglePoint(item01, _lastCenter, _angle);
                co.Add(new PointF(item01.X + _centerx, item01.Y + _centery));
            }
            return co;
        }

        private void ReverseBuild(List<PointF> points)
        {
            // This needs all eight points in template order. The semi-axes are half the
            // top-to-bottom and right-to-left distances, and the angle is measured from the
            // horizontal to point 3.
            _b = (float)(BasicCalculationHelper.GetDistance(points[1], points[5]) / 2d);
            _a = (float)(BasicCalculationHelper.GetDistance(points[3], points[7]) / 2d);
            _centerx = (points[1].X + points[5].X) / 2f;
            _centery = (points[1].Y + points[5].Y) / 2f;
            _angle = (float)BasicCalculationHelper.CalculateAngle(new PointF(_centerx, _centery), new PointF(_centerx+100, _centery), points[3]);
        }

        public override double Getacreage()
        {
            // The variable names are swapped relative to _a and _b, but the product is the same.
            // For example, semi-axes 10 and 5 give π×50 ≈ 157.08.
            var a = BasicCalculationHelper.GetDistance(Points[1], Points[5]) / 2;
            var b = BasicCalculationHelper.GetDistance(Points[3], Points[7]) / 2;
            return Math.PI * b * a;
        }

        public override PointF Center
        {
            get
            {
                // The center is the midpoint of the top and bottom axis points, which stays
                // correct under rotation.
                var centerXx = (Points[1].X + Points[5].X) / 2f;
                var centerYy = (Points[1].Y + Points[5].Y) / 2f;
                return new PointF(centerXx, centerYy);
            }
            set
            {
            }
        }

        public override int HandleCount => 9;

        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber > Points.Count)
            {
                // Handle 9 is the rotation handle, placed halfway between the center and the right
                // axis point.
                var centerXx = (Center.X + Points[3].X) / 2f;
                var centerYy = (Center.Y + Points[3].Y) / 2f;
                return new PointF(centerXx, centerYy);
            }
            else
                return Points[handleNumber - 1];

        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            switch (handleNumber)
            {
                case 9:
                    return m_rotateCursor;
                default:
                    return m_resizeCursor;
            }
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber == HandleCount)
            {
                MoveRotate(point);
            }
            else if (handleNumber % 2 != 0)
            {
                MoveCorner(point);
            }
            else
            {
                MoveEdage(point, handleNumber);
            }
            OnPropertyChanged();
        }

        private void MoveCorner(Point point)
        {
            _centerx = Center.X;
            _centery = Center.Y;
            // The mouse point is unrotated about the center, and the axes are scaled by √2 so the
            // dragged point becomes a diagonal. For example, with center (0,0), angle 0 and a drag
            // to (10,5), _a ≈ 14.14 and _b ≈ 7.07.
            var newPoint = BasicCalculationHelper.GetAnglePoint((PointF)point, new PointF(_centerx, _centery),
                -_angle);
            _a = Math.Abs(newPoint.X - Center.X)*_sqrt2;
            _b = Math.Abs(newPoint.Y - Center.Y)*_sqrt2;
            Points = CalculateCirclePoints();
        }

        protected override void MoveRotate(PointF point)
        {
            _centerx = Center.X;
            _centery = Center.Y;
            _angle = (float)BasicCalculationHelper.CalculateAngle(new PointF(_centerx, _centery), new PointF(_centerx + 100, _centery), point);
            Points = CalculateCirclePoints();
        }

        private void MoveEdage(Point point, int i)
        {
            // (i+3)%8 is the axis point opposite the dragged one, and it stays fixed. Handle 2
            // pairs with Points[5], handle 4 with Points[7], handle 6 with Points[1] and handle 8
            // with Points[3].
            var leftTop = Points[(i + 3) % 8];
            var mousePointF = BasicCalculationHelper.GetAnglePoint((PointF)point, leftTop, -_angle);
            var ovalCenter = BasicCalculationHelper.GetAnglePoint(Center, leftTop, -_angle);
            // Handles 4 and 8 change the horizontal axis and handles 2 and 6 the vertical one. For
            // example, with no rotation, a=10 and center (0,0), dragging handle 4 to (30,0) keeps
            // (-10,0) fixed and gives center x=10 and a=20.
            if (i % 4 == 0)
            {
                ovalCenter.X = (mousePointF.X + leftTop.X) / 2;
                _a = Math.Abs(mousePointF.X - leftTop.X) / 2;
            }
            else
            {
                ovalCenter.Y = (mousePointF.Y + leftTop.Y) / 2;
                _b = Math.Abs(mousePointF.Y - leftTop.Y) / 2;
            }
            // The new center is rotated back into place before the points are regenerated.
            ovalCenter = BasicCalculationHelper.GetAnglePoint(ovalCenter, leftTop, _angle);
            _centerx = ovalCenter.X;
            _centery = ovalCenter.Y;
            Points = CalculateCirclePoints();
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // The clone rebuilds its axes, center and angle from the points, so it needs all eight
            // in template order.
            var clone = new ViewOval(Points);
            clone.ISurfaceBox = surfaceBox;
            clone.combineMode = combineMode;
            clone.Color = Color;
            clone.ID = ID;
            FillDrawObjectFields(clone);
            return clone;
        }
    }
}
