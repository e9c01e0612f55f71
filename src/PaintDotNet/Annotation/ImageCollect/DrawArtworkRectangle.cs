/*
 * Defines a label object that outlines a rectangle with a pen supplied by the caller. When the
 * object is selected, DrawTracker fills eight 4x4 handle squares in that pen's colour. GetHandle
 * places the handles and GetHandleRectangle turns each one into a box. HitTest only reports
 * whether a point lies inside the rectangle, so a handle number is never returned. Move first
 * converts screen deltas to image units through the surface box, then shifts the rectangle.
 * GetPoints returns the top-left and bottom-right corners, and GetStyle returns
 * labelRectStyleModel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.ImageCollect
{
    public class DrawArtworkRectangle : DrawObject
    {
        #region ---Variables---

        /// <summary>
        /// 画笔
        /// </summary>
        public Pen pen;

        //样式
        public PaintDotNet.Base.SettingModel.LabelStyleModel.PolygonRectangle labelRectStyleModel = null;

        #endregion ---Variables---

        #region ---Constructors---

        /// <summary>
        /// Keeps the surface box because Move needs it later to unscale mouse deltas; the object is
        /// tagged as a Label of the DrawArtworkRectangle tool type.
        /// </summary>
        public DrawArtworkRectangle(ISurfaceBox surfaceBox,int id,Pen pen, Rectangle rect)
        {
            ID = id;
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawArtworkRectangle;
            ISurfaceBox = surfaceBox;
            this.pen = pen;
            rectangle = rect;
        }

        #endregion ---Constructors---

        #region ---Methods---

        /// <summary>
        /// 克隆
        /// </summary>
        public override DrawObject Clone()
        {
            return null;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            return null;
        }

        /// <summary>
        /// 绘画
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            g.DrawRectangle(pen, DrawObject.GetNormalizedRectangle(Rectangle));
        }

        /// <summary>
        /// 设置矩形
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        protected void SetRectangle(float x, float y, float width,
            float height)
        {
            // All four fields are overwritten together, and the float parameters are stored
            // directly, so the rectangle field holds float coordinates.
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
        }

        /// <summary>
        /// 获取句柄区域
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        public override Rectangle GetHandleRectangle(int handleNumber)
        {
            // The box starts at the handle point and is 4x4, with the float point truncated to
            // int. GetHandle already pulls the right, bottom and centre handles inward, so every
            // box stays inside the rectangle. For example, with X=10, Y=20, W=100, H=50, handle 5
            // is at (106,66) and its box ends at (110,70), which is exactly Right and Bottom.
            PointF point = GetHandle(handleNumber);
            return new Rectangle((int)point.X, (int)point.Y, 4, 4);
        }

        /// <summary>
        /// 绘画追踪器
        /// </summary>
        /// <param name="g"></param>
        public override void DrawTracker(Graphics g)
        {
            // Handles appear only on a selected object; the brush is created per call and disposed
            // after the loop.
            if (!Selected) return;
            SolidBrush solidBrush = new SolidBrush(pen.Color);

            // Handles are numbered 1 to 8, not from 0, to match the cases in GetHandle.
            for (int i = 1; i <= HandleCount; i++)
            {
                g.FillRectangle(solidBrush, GetHandleRectangle(i));
            }
            solidBrush.Dispose();
        }

        public override int HandleCount
        {
            get
            {
                // Four corners and four edge midpoints, numbered clockwise from the top-left.
                return 8;
            }
        }

        /// <summary>
        /// 获取句柄
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        public override PointF GetHandle(int handleNumber)
        {
            float x, y;
            // Centres are used for the mid-edge handles, offset by 2 to centre the 4-pixel box.
            // With X=10 and W=100, xCenter is 60 and handle 2 starts at x=58, so its box spans 58
            // to 62.
            float xCenter = rectangle.X + rectangle.Width / 2;
            float yCenter = rectangle.Y + rectangle.Height / 2;

            // Any handle number outside 1 to 8 falls through the switch and yields the top-left
            // corner.
            x = rectangle.X;
            y = rectangle.Y;

            switch (handleNumber)
            {
                case 1:
                    x = rectangle.X;
                    y = rectangle.Y;
                    break;

                case 2:
                    x = xCenter - 2;
                    y = rectangle.Y;
                    break;

                case 3:
                    // Subtracting 4, the box size, keeps right-edge handles inside the rectangle
                    // instead of hanging past it.
                    x = rectangle.Right - 4;
                    y = rectangle.Y;
                    break;

                case 4:
                    x = rectangle.Right - 4;
                    y = yCenter - 2;
                    break;

                case 5:
                    x = rectangle.Right - 4;
                    y = rectangle.Bottom - 4;
                    break;

                case 6:
                    x = xCenter - 2;
                    y = rectangle.Bottom - 4;
                    break;

                case 7:
                    x = rectangle.X;
                    y = rectangle.Bottom - 4;
                    break;

                case 8:
                    x = rectangle.X;
                    y = yCenter - 2;
                    break;
            }
            return new PointF(x, y);
        }

        /// <summary>
        /// 命中检测
        /// </summary>
        public override int HitTest(Point point)
        {
            // Returns 0 for a point inside the rectangle and -1 otherwise; handles are not tested,
            // even while the object is selected.
            if (PointInObject(point))
                return 0;

            return -1;
        }

        /// <summary>
        /// 点检测在对象中
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected override bool PointInObject(Point point)
        {
            // RectangleF.Contains includes the left and top edges but excludes the right and
            // bottom ones.
            return rectangle.Contains(point);
        }

        /// <summary>
        /// 获取要显示的句柄
        /// </summary>
        /// <param name="handleNumber"></param>
        /// <returns></returns>
        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Opposite corners share a diagonal cursor (1 and 5 NWSE, 3 and 7 NESW), top and
            // bottom share NS, and the sides share WE; other numbers get the default cursor.
            switch (handleNumber)
            {
                case 1:
                    return Cursors.SizeNWSE;

                case 2:
                    return Cursors.SizeNS;

                case 3:
                    return Cursors.SizeNESW;

                case 4:
                    return Cursors.SizeWE;

                case 5:
                    return Cursors.SizeNWSE;

                case 6:
                    return Cursors.SizeNS;

                case 7:
                    return Cursors.SizeNESW;

                case 8:
                    return Cursors.SizeWE;

                default:
                    return Cursors.Default;
            }
        }

        /// <summary>
        /// 移动句柄到点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="handleNumber"></param>
        public override void MoveHandleTo(Point point,
            int handleNumber)
        {
        }

        /// <summary>
        /// 矩形相交
        /// </summary>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            // The parameter hides the field of the same name, so the base Rectangle property is
            // what gets tested against it.
            return Rectangle.IntersectsWith(rectangle);
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="deltaX"></param>
        /// <param name="deltaY"></param>
        public override void Move(int deltaX, int deltaY)
        {
            // Mouse deltas arrive in screen scale, and UnscaleScalar converts them to image units
            // before the origin moves; the width and height are left unchanged.
            deltaX = this.ISurfaceBox.UnscaleScalar(deltaX);
            deltaY = this.ISurfaceBox.UnscaleScalar(deltaY);
            rectangle.X += deltaX;
            rectangle.Y += deltaY;
        }

        /// <summary>
        /// 获取矩形大小
        /// </summary>
        /// <returns></returns>
        public override RectangleF GetBoundingBox()
        {
            // Returns the rectangle field as a RectangleF, without normalization.
            return rectangle;
        }

        /// <summary>
        /// 获取点集
        /// </summary>
        /// <returns></returns>
        public override List<PointF> GetPoints()
        {
            // The top-left and bottom-right corners are enough to rebuild the rectangle.
            List<PointF> list = new List<PointF>();
            list.Add(new PointF(rectangle.X, rectangle.Y));
            list.Add(new PointF(rectangle.Right, rectangle.Bottom));
            return list;
        }

        public override Base.SettingModel.ParentStyleModel GetStyle()
        {
            return labelRectStyleModel;
        }
        #endregion ---Methods---
    }
}
