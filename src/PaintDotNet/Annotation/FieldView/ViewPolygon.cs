/*
 * A free polygon view built one vertex at a time. It is reshaped by dragging any vertex, or turned
 * as a whole with an extra rotate handle. Vertex handles map one-to-one to Points, and the rotate
 * handle exists only once there are more than two points.
 */
namespace PaintDotNet.Annotation.FieldView
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.CommTool;

    public class ViewPolygon : ViewBase
    {
        public ViewPolygon()
        {
            objectType = DrawClass.View;
            drawToolType = DrawToolType.ViewPolygon;
            this.Rotatable = true;
            this.Initialize();
        }
        public ViewPolygon(int x, int y) : this()
        {
            // Starts with the first vertex; setNextPoint appends the rest.
            this.AddPoint(x, y);
        }
        public ViewPolygon(List<PointF> points) : this()
        {
            this.Points = points;
        }
        internal void setNextPoint(System.Drawing.Point p)
        {
            this.AddPoint(p);
        }

        /// <summary>
        /// 总块数 
        /// </summary>
        public override int HandleCount
        {
            get
            {
                // Example: five vertices give handles 1 to 5 for the vertices and handle 6 for
                // rotation. With two or fewer points there is no rotate handle.
                return Points.Count > 2 ? Points.Count + 1 : Points.Count; //本身点加上旋转中心点
            }
        }
        public override Cursor GetHandleCursor(int handleNumber)
        {
            //判断是否是旋转或者是直接是移动指针
            if (handleNumber > Points.Count)
                return m_rotateCursor;
            else
                return m_resizeCursor;
        }
        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber > Points.Count)
            {
                // The rotate handle sits at the midpoint of the first edge, from Points[0] to
                // Points[1].
                float x = (this.Points[0].X + this.Points[1].X) / 2;
                float y = (this.Points[0].Y + this.Points[1].Y) / 2;
                return new PointF(x, y);
            }
            else
            {
                return this.Points[handleNumber - 1];
            }
        }
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // The rotate handle goes through MoveRotate, whose rotation ends in Normalize; a
            // vertex handle simply replaces that point.
            if (handleNumber > Points.Count)
                MoveRotate(point);
            else
                this.Points[handleNumber - 1] = point;
            OnPropertyChanged();
        }

        /// <summary>
        /// 克隆图形
        /// </summary>

        public override DrawObject Clone()
        {
            return this.Clone(this.ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            ViewPolygon v = new ViewPolygon(this.Points);
            v.ISurfaceBox = surfaceBox;
            v.Color = this.Color;
            v.combineMode = this.combineMode;
            v.ID = this.ID;
            this.FillDrawObjectFields(v);
            return v;
        }
    }
}
