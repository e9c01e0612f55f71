/*
 * Drawable objects for the dedicated analyses. A shared base sets the object class to Other, binds
 * the surface and leaves cloning and bounding boxes unsupported. The recognition area is an
 * axis-aligned rectangle that can be resized through eight handles and normalized after a drag.
 * InclusionDrawObject renders an Inclusion's particle boxes and outlines, its overall box, an
 * optional ellipse and its type labels, with flags controlling each part. PorosityDrawObject holds
 * a Porositys result under the porosity selection tool type.
 */
using PaintDotNet.Annotation.Enum;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Algorithm;
using System.Linq;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Algorithm;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Expand;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Expand;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;

namespace PaintDotNet.Annotation.DedicatedAnalysis
{
    public class DedicatedAnalysisDrawObject : DrawObject
    {
        protected DedicatedAnalysisDrawObject(ISurfaceBox surfaceBox)
        {
            objectType = DrawClass.Other;
            ISurfaceBox = surfaceBox;
            Initialize();
        }

        /// <summary>
        /// Subclasses that do not override Clone, such as the recognition area, throw here. They
        /// therefore cannot be passed to code that clones, such as CommandAdd.
        /// </summary>
        public override DrawObject Clone()
        {
            throw new NotSupportedException();
        }

        public override RectangleF GetBoundingBox()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 绘图-夹杂-绘制识别区
    /// </summary>
    public class DrawRecognitionAreaDrawObject : DedicatedAnalysisDrawObject
    {
        /// <summary>
        /// This is taken from the surface when the drawing tool creates the area; nothing in this
        /// class reads it.
        /// </summary>
        public CombineMode combineMode;

        public DrawRecognitionAreaDrawObject() : base(null)
        {
            Initialize();
        }

        /// <summary>
        /// x and y are the top-left corner. The drawing tool passes a 1x1 size here and then grows
        /// the rectangle by dragging.
        /// </summary>
        public DrawRecognitionAreaDrawObject(int x, int y, int width, int height) : base(null)
        {
            objectType = DrawClass.Other;
            drawToolType = DrawToolType.InclusionDrawRecognitionArea;
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
            Initialize();
        }

        public DrawRecognitionAreaDrawObject(RectangleF rectangle) : base(null)
        {
            objectType = DrawClass.Other;
            drawToolType = DrawToolType.InclusionDrawRecognitionArea;
            this.rectangle = rectangle;
            Initialize();
        }

        public override void Draw(Graphics g)
        {
            // A selected area is outlined with a 10-pixel pen, otherwise with a 1-pixel pen.
            g.DrawRectangles(new Pen(Color.Black, Selected ? 10 : 1), new RectangleF[] { rectangle });
        }

        protected void SetRectangle(float x, float y, float width, float height)
        {
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
        }

        protected override bool PointInObject(Point point)
        {
            return rectangle.Contains(point);
        }

        /// <summary>
        /// Handles run clockwise from the top-left: 1 is top-left, 2 top, 3 top-right, 4 right, 5
        /// bottom-right, 6 bottom, 7 bottom-left and 8 left. The edges a handle controls take the
        /// point's coordinates, and the other edges stay put. For example, rectangle (10,20,40,40)
        /// with handle 5 moved to (5,30) gives right=5 and bottom=30, so (10,20,-5,10), with a
        /// negative width.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            var left = rectangle.Left;
            var top = rectangle.Top;
            var right = rectangle.Right;
            var bottom = rectangle.Bottom;

            switch (handleNumber)
            {
                case 1:
                    left = point.X;
                    top = point.Y;
                    break;
                case 2:
                    top = point.Y;
                    break;
                case 3:
                    right = point.X;
                    top = point.Y;
                    break;
                case 4:
                    right = point.X;
                    break;
                case 5:
                    right = point.X;
                    bottom = point.Y;
                    break;
                case 6:
                    bottom = point.Y;
                    break;
                case 7:
                    left = point.X;
                    bottom = point.Y;
                    break;
                case 8:
                    left = point.X;
                    break;
            }
            SetRectangle(left, top, right - left, bottom - top);
            base.MoveHandleTo(point, handleNumber);
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            return this.rectangle.IntersectsWith(rectangle);
        }

        public override void Normalize()
        {
            // The rectangle is rebuilt from its two opposite corners, so a negative size left by
            // MoveHandleTo is resolved here.
            rectangle = GetNormalizedRectangle(rectangle.X, rectangle.Y, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);
        }

        public override void Move(int deltaX, int deltaY)
        {
            // The deltas are converted through the surface's UnscaleScalar before the rectangle
            // moves. This needs ISurfaceBox, which the constructors leave null and the drawing
            // tool assigns.
            var xScale = ISurfaceBox.UnscaleScalar(deltaX);
            var yScale = ISurfaceBox.UnscaleScalar(deltaY);

            rectangle.X += xScale;
            rectangle.Y += yScale;
            base.Move(deltaX, deltaY);
        }

        public override List<PointF> GetPoints()
        {
            var pl = new List<PointF>();
            // These are handles 1 and 5, which MoveHandleTo treats as the top-left and
            // bottom-right corners.
            pl.Add(GetHandle(1));
            pl.Add(GetHandle(5));
            return pl;
        }
    }

    public class InclusionDrawObject : DedicatedAnalysisDrawObject
    {
        /// <summary>
        /// The inclusion supplies the particles, outline polygons, boxes, colour and labels that
        /// Drawing renders.
        /// </summary>
        public Inclusion inclusion;

        public bool is_showRectangle = false;

        public bool is_showOval = false;
        /// <summary>
        /// 1-满匹配，其他-优先框图匹配
        /// </summary>
        public int is_full = 0;
        /// <summary>
        /// 是否在编辑模式；正常情况不能编辑
        /// </summary>
        public bool is_edit = false;

        /// <summary>
        /// This constructor shows boxes and leaves is_full at 0, so particle polygons are outlined.
        /// </summary>
        public InclusionDrawObject(ISurfaceBox surfaceBox, Inclusion inclusion) : base(surfaceBox)
        {
            drawToolType = DrawToolType.InclusionSelect;
            this.inclusion = inclusion;
            is_showRectangle = true;
        }

        public InclusionDrawObject(ISurfaceBox surfaceBox, Inclusion inclusion, int is_full) : base(surfaceBox)
        {
            drawToolType = DrawToolType.InclusionSelect;
            this.inclusion = inclusion;
            this.is_full = is_full;
            is_showRectangle = true;
        }

        /// <param name="surfaceBox">接口</param>
        /// <param name="inclusion">夹杂物根节点</param>
        /// <param name="is_showRectangle">是否框显示</param>
        /// <param name="is_showOval">是否圆形背景显示</param>
        /// <param name="is_full">是否满匹配图型；手动生成时为1，自动为2</param>
        public InclusionDrawObject(ISurfaceBox surfaceBox, Inclusion inclusion,
            bool is_showRectangle,
            bool is_showOval,
            int is_full) : base(surfaceBox)
        {
            drawToolType = DrawToolType.InclusionSelect;
            this.inclusion = inclusion;
            this.is_showRectangle = is_showRectangle;
            this.is_showOval = is_showOval;
            this.is_full = is_full;
        }

        public override void Draw(Graphics g)
        {
            Drawing(g);
        }

        public override DrawObject Clone()
        {
            // The clone uses the two-argument constructor, so is_showOval and is_full are not
            // carried over. It also refers to the same Inclusion instance.
            return new InclusionDrawObject(ISurfaceBox, inclusion);
        }

        public override RectangleF GetBoundingBox()
        {
            throw new NotSupportedException();
        }

        public override void DrawTracker(Graphics g)
        {
            // The tracker is drawn the same way as the object. Selection shows only as the thicker
            // blue frame.
            Drawing(g);
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="g"></param>
        private void Drawing(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // For each particle, a thin red box is drawn when boxes are shown. A polygon is drawn
            // only when points2 has more than two points, since fewer cannot enclose an area.
            foreach (var item in inclusion.particles)
            {
                if (is_showRectangle)
                {                    
                    g.DrawRectangle(new Pen(Color.Red, 0.1f), item.rectProfile.X, item.rectProfile.Y, item.rectProfile.Width, item.rectProfile.Height);
                }
                if (item.points2.Count() > 2)
                {
                    if (is_full == 1)
                    {//填充
                        // The fill and outline colour is the inclusion type's showColor, read as
                        // an ARGB value.
                        g.FillPolygon(new SolidBrush(Color.FromArgb(inclusion.type.showColor)), item.points2);
                    }
                    else
                    {
                        g.DrawPolygon(new Pen(Color.FromArgb(inclusion.type.showColor), 0.1f), item.points2);
                    }
                }

            }
            if (is_showRectangle)
            {
                // The whole inclusion's box is blue, 3 wide when selected and 0.1 otherwise, so
                // selection is visible only while boxes are shown.
                g.DrawRectangle(new Pen(Color.Blue, Selected ? 3 : 0.1f), inclusion.rectProfile.X, inclusion.rectProfile.Y, inclusion.rectProfile.Width, inclusion.rectProfile.Height);
            }
            if (is_showOval)
            {
                // The ellipse is inscribed in the inclusion's bounding rectangle.
                g.DrawEllipse(new Pen(Color.Green), inclusion.rectProfile.X, inclusion.rectProfile.Y, inclusion.rectProfile.Width, inclusion.rectProfile.Height);
            }
            // Labels are drawn only when pixelLength is positive, because it sets the font size.
            // For example, pixelLength 200 gives a 20-point type label and a 10-point chemistry
            // label.
            if (inclusion.pixelLength > 0)
            {
                var font_statistics = new Font(SystemFonts.DefaultFont.FontFamily, Convert.ToSingle(inclusion.pixelLength / 10), SystemFonts.DefaultFont.Style);//大小按比例调整
                var font_label = new Font(font_statistics.FontFamily, font_statistics.Size / 2);
                // The type text sits at the box's bottom-right, raised by one font size. The
                // chemistry text is shifted right by the type text's length times the font size as
                // a width estimate, so a one-letter type at size 20 shifts it by 20.
                g.DrawString(inclusion.type.type, font_statistics, new SolidBrush(Color.Blue), Convert.ToSingle(inclusion.rectProfile.Right), Convert.ToSingle(inclusion.rectProfile.Bottom - font_statistics.Size));
                g.DrawString(inclusion.chemicalCharacteristics, font_label, new SolidBrush(Color.Blue), Convert.ToSingle(inclusion.rectProfile.Right + inclusion.type.type.Length * font_statistics.Size), Convert.ToSingle(inclusion.rectProfile.Bottom - font_label.Size));
            }
        }
    }

    public class PorosityDrawObject : DedicatedAnalysisDrawObject
    {
        public Porositys porositys;

        public PorosityDrawObject(ISurfaceBox surfaceBox, Porositys porositys) : base(surfaceBox)
        {
            // Porosity objects are tagged PorositySelect, so the inclusion tools' type checks skip
            // them.
            drawToolType = DrawToolType.PorositySelect;
            this.porositys = porositys;
        }

        public override void Draw(Graphics g)
        {
            Drawing(g);
        }

        public override DrawObject Clone()
        {
            return new PorosityDrawObject(ISurfaceBox, porositys);
        }

        public override RectangleF GetBoundingBox()
        {
            throw new NotSupportedException();
        }

        public override void DrawTracker(Graphics g)
        {
            Drawing(g);
        }

        private void Drawing(Graphics g)
        {
        }
    }
}
