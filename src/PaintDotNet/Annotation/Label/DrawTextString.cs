/*
 * Holds a text annotation as its string, an anchor point, a box rectangle and a text style model
 * that is shared by reference. The first Draw sizes the box from the measured text at the anchor.
 * After that, the eight handles resize the box and Move shifts it by deltas converted to image
 * units. GetPoints, GetContent and GetStyle hand back the two corners, the text and the style,
 * which is the same shape of data the loading constructor takes. Clones copy the box and are
 * marked as already sized, so they are never measured again.
 */
namespace PaintDotNet.Annotation.Label
{
    using PaintDotNet.Base.SettingModel;
    using static PaintDotNet.Base.SettingModel.LabelStyleModel;
    using PaintDotNet.SystemLayer;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using PaintDotNet.Annotation.Enum;

    /// <summary>
    /// Text label drawn inside a filled, framed box. The box size is measured from the text on the
    /// first draw.
    /// </summary>
    public class DrawTextString : DrawObject
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every instance.
        /// </summary>
        private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationLine.cur"));

        /// <summary>
        /// Draw reads the font, size, colours and frame width from this model. Clones and the
        /// surface's style keep the same reference, so a change made through one shows in all of
        /// them.
        /// </summary>
        public Text labelTextModel;

        /// <summary>
        /// Stays true until Draw has measured the text. The loading constructor and both Clone
        /// methods clear it, so a box they copied or loaded is kept as it is.
        /// </summary>
        public bool isFirstClick = true;

        /// <summary>
        /// This constructor leaves labelTextModel unset, so the Clone methods set it afterwards.
        /// </summary>
        public DrawTextString(ISurfaceBox surfaceBox)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawTextString;
            Initialize();
        }

        /// <summary>
        /// Only startPoint is set here. The rectangle stays empty until the first Draw measures the
        /// text and sizes it.
        /// </summary>
        public DrawTextString(ISurfaceBox surfaceBox, int x1, int y1, string textStr)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawTextString;
            startPoint.X = x1;
            startPoint.Y = y1;
            textboxMessage = textStr;
            labelTextModel = surfaceBox.GetLabelStyleModel().text;
            Initialize();
        }

        /// <summary>
        /// Loads a saved label. Width and height are taken as absolute values, and isFirstClick is
        /// cleared so the saved size is kept instead of being measured again.
        /// </summary>
        public DrawTextString(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawTextString;
            this.ISurfaceBox = surfaceBox;
            labelTextModel = (Text)parentStyleModel;

            // startPoint is put on the loaded top-left corner, so it matches rectangle.X and
            // rectangle.Y.
            startPoint = points[0];
            rectangle.X = points[0].X;
            rectangle.Y = points[0].Y;
            // The origin stays at points[0] even when the points are reversed. Points (10,10) and
            // (4,2) give X 10, Y 10, W 6, H 8.
            rectangle.Width = Math.Abs(points[1].X - points[0].X);
            rectangle.Height = Math.Abs(points[1].Y - points[0].Y);
            textboxMessage = content.ToString();
            isFirstClick = false;
        }

        public override DrawObject Clone()
        {
            // The one-argument constructor sets no style or geometry, so every field the clone
            // needs is copied below.
            DrawTextString clone = new DrawTextString(ISurfaceBox);
            clone.objectType = DrawClass.Label;
            clone.drawToolType = DrawToolType.DrawTextString;
            clone.ISurfaceBox = ISurfaceBox;
            clone.startPoint = this.startPoint;
            clone.textboxMessage = textboxMessage;
            clone.rectangle = this.rectangle;
            // The clone keeps the source's rectangle as it is, instead of measuring it again from
            // the text.
            clone.isFirstClick = false;
            clone.labelTextModel = labelTextModel;
            FillDrawObjectFields(clone);
            return clone;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // Same as Clone(), except that the copy is bound to the given surface.
            DrawTextString clone = new DrawTextString(surfaceBox);
            clone.objectType = DrawClass.Label;
            clone.drawToolType = DrawToolType.DrawTextString;
            clone.ISurfaceBox = surfaceBox;
            clone.startPoint = this.startPoint;
            clone.textboxMessage = textboxMessage;
            clone.rectangle = this.rectangle;
            clone.isFirstClick = false;
            clone.labelTextModel = labelTextModel;
            FillDrawObjectFields(clone);
            return clone;
        }

        public override void Draw(Graphics g)
        {
            // This setting stays on the caller's Graphics after Draw returns, so anything drawn
            // later with g is anti-aliased too.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Font(string, float) measures fontSize in points. The font and the text brush are
            // created again on every draw.
            Font myFont = new Font(labelTextModel.font, labelTextModel.fontSize);
            Brush myBrush = new SolidBrush(Color.FromArgb(labelTextModel.textColor));

            Color frameColorTmp = Color.FromArgb(labelTextModel.backgroundBoxColor);
            Pen framePen = new Pen(frameColorTmp, labelTextModel.lineWidth);

            Color fillColorTmp = Color.FromArgb(labelTextModel.backgroundColor);
            SolidBrush rectBrush = new SolidBrush(fillColorTmp);

            // This runs on the first draw only: the box is sized to the measured text at
            // startPoint. Later resizing by the handles is kept, and the text wraps inside the
            // box.
            if (isFirstClick)
            {
                // SizeF.ToSize truncates, so a measured 87.6 x 18.4 gives a box of 87 x 18.
                Size stringSize = g.MeasureString(textboxMessage, myFont).ToSize();
                rectangle.X = startPoint.X;
                rectangle.Y = startPoint.Y;
                rectangle.Width = stringSize.Width;
                rectangle.Height = stringSize.Height;
                isFirstClick = false;
            }
            // Fill, then frame, then text. Each later step paints over the earlier ones. Passing
            // the rectangle to DrawString makes the text wrap within the box.
            g.FillRectangle(rectBrush, rectangle);
            g.DrawRectangle(framePen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            g.DrawString(textboxMessage, myFont, myBrush, rectangle);
            rectBrush.Dispose();
            framePen.Dispose();
        }
        /// <summary>
        /// HitTest walks handles 1 to this count, so it must match the cases in GetHandle.
        /// </summary>
        public override int HandleCount
        {
            get
            {
                return 8;
            }
        }
        /// <summary>
        /// Stores the values as given, without normalizing, so a width or height can be negative.
        /// </summary>
        protected void SetRectangle(float x, float y, float width, float height)
        {
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
        }
        /// <summary>
        /// Uses the same numbering as the rounded rectangle: 1 to 8 clockwise from the top-left.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            // x and y start at the top-left corner, so a handle number outside 1 to 8 returns that
            // corner. For the box X 10, Y 20, W 100, H 40, handle 4 gives (110, 40).
            float x, y;
            float xCenter = rectangle.X + rectangle.Width / 2;
            float yCenter = rectangle.Y + rectangle.Height / 2;
            x = rectangle.X;
            y = rectangle.Y;

            switch (handleNumber)
            {

                case 1:
                    x = rectangle.X;
                    y = rectangle.Y;
                    break;
                case 2:
                    x = xCenter;
                    y = rectangle.Y;
                    break;
                case 3:
                    x = rectangle.Right;
                    y = rectangle.Y;
                    break;
                case 4:
                    x = rectangle.Right;
                    y = yCenter;
                    break;
                case 5:
                    x = rectangle.Right;
                    y = rectangle.Bottom;
                    break;
                case 6:
                    x = xCenter;
                    y = rectangle.Bottom;
                    break;
                case 7:
                    x = rectangle.X;
                    y = rectangle.Bottom;
                    break;
                case 8:
                    x = rectangle.X;
                    y = yCenter;
                    break;
            }

            return new PointF(x, y);
        }
        /// <summary>
        /// Handles are tested before the body, so a click on a handle inside the box returns the
        /// handle number rather than 0.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
            }
            if (PointInObject(point))
                return 0;

            return -1;
        }
        /// <summary>
        /// RectangleF.Contains is false for every point when the width or height is negative, so a
        /// box dragged inside out misses body hits.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            return this.rectangle.Contains(point);
        }
        /// <summary>
        /// The parameter hides the rectangle field, so the object's own box is reached through
        /// this.Rectangle.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            return this.Rectangle.IntersectsWith(rectangle);
        }
        /// <summary>
        /// Corners get diagonal cursors and edge midpoints get straight ones. Handles 1 and 5 are
        /// opposite corners, so they share SizeNWSE.
        /// </summary>
        public override Cursor GetHandleCursor(int handleNumber)
        {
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
        /// For the box 10,20,100,40, dragging handle 4 to x = 5 keeps left at 10 and gives a width
        /// of -5. That negative width is stored as it is.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float left = rectangle.Left;
            float top = rectangle.Top;
            float right = rectangle.Right;
            float bottom = rectangle.Bottom;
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
        }
        /// <summary>
        /// startPoint moves together with the rectangle so the two stay in step.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            // UnscaleScalar returns int, so each delta is a whole number of image units before it
            // is added.
            int scaledDeltaX = ISurfaceBox.UnscaleScalar(deltaX);
            int scaledDeltaY = ISurfaceBox.UnscaleScalar(deltaY);
            this.startPoint.X += scaledDeltaX;
            this.startPoint.Y += scaledDeltaY;
            this.rectangle.X += scaledDeltaX;
            this.rectangle.Y += scaledDeltaY;
        }
        /// <summary>
        /// Returns the field as it is, including any negative size left by MoveHandleTo.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        /// <summary>
        /// Top-left followed by bottom-right, the order the loading constructor reads in points[0]
        /// and points[1].
        /// </summary>
        public override List<PointF> GetPoints()
        {
            List<System.Drawing.PointF> points = new List<PointF>();
            points.Add(new PointF(rectangle.X, rectangle.Y));
            points.Add(new PointF(rectangle.Right, rectangle.Bottom));
            return points;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelTextModel;
        }

        /// <summary>
        /// The text comes back out unchanged, matching what the loading constructor reads from its
        /// content argument.
        /// </summary>
        public override string GetContent()
        {
            return textboxMessage;
        }
    }
}
