/*
 * A triangle view whose vertex Points[2] joins two legs: Width is the distance from Points[2] to
 * Points[1], and Height the distance from Points[2] to Points[0]. K holds the slope of the leg
 * from Points[2] to Points[1]. Dragging handle 1 or 2 moves that vertex and rebuilds Points[2]
 * from the other vertex along K or -1 / K. Handle 3 rotates the whole triangle, after which
 * Normalize refreshes K.
 */
namespace PaintDotNet.Annotation.FieldView
{
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.CommTool;
    using System.Windows.Forms;

    public class ViewTriangle : ViewBase
    {
        public override double Width
        {
            get => BasicCalculationHelper.GetDistance(this.Points[1], this.Points[2]);
            set
            {
                // CalculateAngle is given Points[2], a reference point 100 units to its right, and
                // Points[1]. A point value units to the right of Points[2] is turned by that angle
                // about Points[2], and handle 2 is dragged there.
                double angle = BasicCalculationHelper.CalculateAngle(this.Points[2], new PointF(this.Points[2].X + 100, this.Points[2].Y), this.Points[1]);
                PointF targetP = new PointF((float)(this.Points[2].X + value), this.Points[2].Y);
                targetP = BasicCalculationHelper.GetAnglePoint(targetP, this.Points[2], angle);
                this.MoveHandleTo(targetP, 2);
            }
        }
        public override double Height
        {
            get => BasicCalculationHelper.GetDistance(this.Points[0], this.Points[2]);
            set
            {
                // The same construction, measured toward Points[0] and applied through handle 1.
                double angle = BasicCalculationHelper.CalculateAngle(this.Points[2], new PointF(this.Points[2].X + 100, this.Points[2].Y), this.Points[0]);
                PointF targetP = new PointF((float)(this.Points[2].X + value), this.Points[2].Y);
                targetP = BasicCalculationHelper.GetAnglePoint(targetP, this.Points[2], angle);
                this.MoveHandleTo(targetP, 1);
            }
        }

        public ViewTriangle()
        {
            objectType = DrawClass.View;
            drawToolType = DrawToolType.ViewTriangle;
            Rotatable = true;
            this.Initialize();
        }
        public ViewTriangle(int x, int y) : this()
        {
            this.AddPoint(x, y);
            this.AddPoint(x, y);
            // Three copies of the press point, spread out by later handle drags.
            this.AddPoint(x, y);
        }
        public ViewTriangle(List<PointF> points) : this()
        {
            this.Points = points;
        }

        /// <summary>
        /// 控制点数量 
        /// </summary>
        public override int HandleCount => 3;
        public override PointF GetHandle(int handleNumber)
        {
            return Points[handleNumber - 1];
        }
        public override Cursor GetHandleCursor(int handleNumber)
        {
            switch (handleNumber)
            {
                case 1:
                case 2:
                    return m_resizeCursor;
                case 3:
                    return m_rotateCursor;
                default:
                    return m_resizeCursor;
            }
        }
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Converts to PointF so that pointer drags and the Width and Height setters, which
            // compute fractional targets, share one path.
            MoveHandleTo((PointF)point, handleNumber);
        }
        public override void MoveHandleTo(PointF point, int handleNumber)
        {
            // Handle 3, the joining vertex, rotates the triangle; handles 1 and 2 reshape it. The
            // point is then also passed to the base MoveHandleTo.
            if (handleNumber == 3)
                MoveRotate(point);
            else
                MoveCorner(point, handleNumber - 1);
            base.MoveHandleTo(point, handleNumber);
        }

        private void MoveCorner(PointF point, int i)
        {
            // Dragging Points[0] (i = 0) rebuilds Points[2] from Points[1] with slope K; dragging
            // Points[1] rebuilds it from Points[0] with slope -1 / K. The writes go straight to
            // pointArrayList, the list that the Points getter returns.
            double k = i == 1 ? K : -1 / K;
            this.pointArrayList[i] = point;
            this.pointArrayList[2] = BasicCalculationHelper.GetDropFeet(pointArrayList[1 - i], -1d / k, point);
        }

        public override void SetK()
        {
            // Slope of the leg from Points[2] to Points[1]; for example, Points[2] (0,0) and
            // Points[1] (30,40) give 4/3.
            K = (double)(this.pointArrayList[1].Y - this.pointArrayList[2].Y) / (double)(this.pointArrayList[1].X - this.pointArrayList[2].X);
        }
        public override DrawObject Clone()
        {
            return this.Clone(this.ISurfaceBox);
        }
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            ViewTriangle v = new ViewTriangle(this.Points);
            v.ISurfaceBox = surfaceBox;
            v.combineMode = this.combineMode;
            v.Color = this.Color;
            v.ID = this.ID;
            this.FillDrawObjectFields(v);
            return v;
        }
    }
}
