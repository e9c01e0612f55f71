/*
 * Draws a boxed label whose text is the surface box's ruler value followed by "X", rebuilt on
 * every draw. Draw measures the text, derives the padding and the corner offset from the longer
 * side of the text, and paints the fill, border and text. It then stores the drawn box in
 * rectangle, which hit testing and the bounding box read. An object built with the first
 * constructor snaps to the configured corner on its first draw. Restored objects and clones clear
 * isFirstClick and keep their startPoint, which later changes only through MoveHandleTo and Move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.Enum;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// A boxed label showing the current magnification; its text is rebuilt on every draw.
    /// </summary>
    public class DrawGainNumber : DrawObject
    {
        private static System.Windows.Forms.Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        /// <summary>
        /// Clones copy this reference, so a clone and its source share one style object.
        /// </summary>
        public GainNumber labelGainNumberStyleModel;

        /// <summary>
        /// Holds the text from the most recent draw; a value passed to the restoring constructor
        /// lasts only until the next Draw replaces it.
        /// </summary>
        private string stringMsg = "";
        /// <summary>
        /// While true, the next Draw moves startPoint to the configured corner and then clears the
        /// flag, so the corner placement happens once.
        /// </summary>
        public bool isFirstClick = true;

        /// <summary>
        /// Takes the gain-number style from the surface box's label style model; startPoint stays
        /// at the origin until the first draw places the label.
        /// </summary>
        public DrawGainNumber(ISurfaceBox surfaceBox)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawGainNumber;
            //這個需要給進來
            this.labelGainNumberStyleModel = surfaceBox.GetLabelStyleModel().gainNumber;
            startPoint = new PointF(0f , 0f);
            Initialize();
        }

        //特殊建構子
        public DrawGainNumber(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawGainNumber;
            this.ISurfaceBox = surfaceBox;
            labelGainNumberStyleModel = (GainNumber)parentStyleModel;
            // The points list must hold at least one entry; only the first point is used as the
            // box's top-left corner.
            startPoint = points[0];
            // The saved text is kept only until the first draw rebuilds it from the current ruler
            // value.
            stringMsg = content.ToString();
            // A restored label keeps its saved position instead of snapping to the configured
            // corner.
            isFirstClick = false;
        }

        //功能
        public override DrawObject Clone()
        {
            DrawGainNumber drawGainNumber = new DrawGainNumber(this.ISurfaceBox);
            drawGainNumber.objectType = DrawClass.Label;
            drawGainNumber.drawToolType = DrawToolType.DrawGainNumber;
            drawGainNumber.ISurfaceBox = this.ISurfaceBox;
            drawGainNumber.startPoint = this.startPoint;
            drawGainNumber.stringMsg = this.stringMsg;
            // Clones keep the copied position instead of snapping back to a corner.
            drawGainNumber.isFirstClick = false;
            // This overwrites the style the constructor read from the surface box, so the clone
            // uses the source's style object.
            drawGainNumber.labelGainNumberStyleModel = this.labelGainNumberStyleModel;

            FillDrawObjectFields(drawGainNumber);
            return drawGainNumber;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // The copy is bound to the given surface box but keeps the source's position and
            // style, and its text comes from that surface box's ruler on its next draw.
            DrawGainNumber drawGainNumber = new DrawGainNumber(surfaceBox);
            drawGainNumber.objectType = DrawClass.Label;
            drawGainNumber.drawToolType = DrawToolType.DrawGainNumber;
            drawGainNumber.ISurfaceBox = surfaceBox;
            drawGainNumber.startPoint = this.startPoint;
            drawGainNumber.stringMsg = this.stringMsg;
            drawGainNumber.isFirstClick = false;
            drawGainNumber.labelGainNumberStyleModel = this.labelGainNumberStyleModel;
            FillDrawObjectFields(drawGainNumber);
            return drawGainNumber;
        }

        public override void Draw(Graphics g)
        {
            //不要鋸齒
            g.SmoothingMode = SmoothingMode.AntiAlias;

            //訊息(動態更改)
            stringMsg = PdnResources.GetString("Menu.ImageOverlays.line.Takepictures.text") + ":" + ISurfaceBox.GetMic_Rulers().ToString() + "X";

            Font font = new Font(labelGainNumberStyleModel.font, labelGainNumberStyleModel.fontSize);

            Brush fontBrush = new SolidBrush(Color.FromArgb(labelGainNumberStyleModel.textColor));

            Color backgroundBoxColor = Color.FromArgb(labelGainNumberStyleModel.backgroundBoxColor);
            Pen pen = new Pen(backgroundBoxColor, labelGainNumberStyleModel.lineWidth);

            Color backgroundColor = Color.FromArgb(labelGainNumberStyleModel.backgroundColor);
            SolidBrush brush = new SolidBrush(backgroundColor);

            // ToSize truncates the measured size to whole pixels, so every box size below uses
            // integer text dimensions.
            Size MPsize = g.MeasureString(stringMsg, font).ToSize();

            //取長相比較多的一方來當【單位】
            float remote = 0;
            // Margin is padding on each side of the text; for example, text 200 wide with a
            // backgroundSize of 5 gives a margin of 10 and a box 220 wide.
            float margin = 0;
            // The longer side of the text is the unit; for example text 200 wide with a
            // positionSize of 10 gives a 20 px offset from the corner.
            if (MPsize.Width > MPsize.Height)
            {
                remote = MPsize.Width * (labelGainNumberStyleModel.positionSize / 100f);
                margin = MPsize.Width * (labelGainNumberStyleModel.backgroundSize / 100f);
            }
            else
            {
                // When the text is as tall as or taller than it is wide, the height is the unit
                // instead.
                remote = MPsize.Height * (labelGainNumberStyleModel.positionSize / 100f);
                margin = MPsize.Height * (labelGainNumberStyleModel.backgroundSize / 100f);
            }

            //只做一次
            if (isFirstClick)
            {
                //經由外部傳入位置
                string position = this.labelGainNumberStyleModel.position;

                //畫布的寬高
                SizeF documentSize = this.ISurfaceBox.GetDocumentSize();

                // Position holds the numeric value of TagLocation as a string; a non-numeric value
                // throws here, and any other number leaves the origin unchanged.
                switch ((TagLocation)System.Enum.ToObject(typeof(TagLocation), int.Parse(position)))
                {
                    case TagLocation.UpLeft:    //左上角的點
                        startPoint.X = 0 + remote;
                        startPoint.Y = 0 + remote;
                        break;
                    case TagLocation.UpRight:   //右上角的點
                        // The box width is the text width plus a margin on each side, so the right
                        // edge ends remote pixels inside the document.
                        startPoint.X = Convert.ToInt32(documentSize.Width) - MPsize.Width - (2*margin) - remote;
                        startPoint.Y = 0 + remote;

                        break;
                    case TagLocation.DownLeft:  //左下角的點
                        startPoint.X = 0 + remote;
                        // For example, a document 800 high with text 20 high, a margin of 10 and a
                        // remote of 20 gives Y = 800 - 20 - 20 - 20 = 740, so the 40 high box ends
                        // 20 pixels above the bottom.
                        startPoint.Y = Convert.ToInt32(documentSize.Height) - MPsize.Height - (2*margin) - remote;
                        break;
                    case TagLocation.DownRight:   //右下角的點
                        // The bottom-right corner combines the right-edge and bottom-edge
                        // formulas, so the box sits remote pixels inside both edges.
                        startPoint.X = Convert.ToInt32(documentSize.Width) - MPsize.Width - (2 * margin) - remote;
                        startPoint.Y = Convert.ToInt32(documentSize.Height) - MPsize.Height - (2 * margin) - remote;
                        break;
                }

                //更換狀態
                isFirstClick = false;
            }

            // The fill is painted before the border so the outline stays visible on top of the
            // background.
            g.FillRectangle(brush, startPoint.X, startPoint.Y, MPsize.Width + (2 * margin), MPsize.Height + (2 * margin));
            g.DrawRectangle(pen, startPoint.X, startPoint.Y, MPsize.Width + (2 * margin), MPsize.Height + (2 * margin));
            // The text is offset by the margin so it sits inside the padded box.
            g.DrawString(stringMsg, font, fontBrush, startPoint.X + margin, startPoint.Y + margin);

            //我想要擷圖的部分
            rectangle.X = startPoint.X;
            // HitTest, IntersectsWith and GetBoundingBox all read this rectangle, so they reflect
            // the size and position from the most recent draw.
            rectangle.Y = startPoint.Y;
            rectangle.Width = MPsize.Width + (2 * margin);
            rectangle.Height = MPsize.Height + (2 * margin);

            //釋放資源
            brush.Dispose();
            pen.Dispose();
        }

        //介面上的手把個數
        public override int HandleCount
        {
            get
            {
                // The single handle is startPoint, the top-left corner of the box.
                return 1;
            }
        }

        //得到第index的該物件point
        public override PointF GetHandle(int handleNumber)
        {
            return startPoint;
        }

        //有無按到我?(當輪到我畫上去時才會有效!)
        public override int HitTest(Point point)
        {
            // The result is the handle number when the object is selected and the point is on its
            // handle, 0 when the point is inside the box, and -1 when it misses.
            if (Selected)
            {
                for (int n = 1; n <= HandleCount; n++)
                {
                    if (GetHandleRectangle(n).Contains(point))
                        return n;
                }
            }

            if (PointInObject(point))
                return 0;

            return -1;
            
        }

        //判斷point在不在我這個物件內部(通常指在矩形內部區域)
        protected override bool PointInObject(Point point)
        {
            // The test uses the box stored by the last draw, so the text size at that time decides
            // the clickable area.
            return rectangle.Contains(point);
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            return this.Rectangle.IntersectsWith(rectangle);
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return Cursors.Default;
        }

        //直接拖動手把
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Dragging sets the corner directly; the rectangle catches up on the next draw.
            this.startPoint = point;
        }

        //使用快捷鍵拖動
        //當下"相對於"原來的座標透過方向鍵來移動物件他會及時輸出deltaX和deltaY
        public override void Move(int deltaX, int deltaY)
        {
            // Key deltas are in screen pixels and are converted to document units so the step
            // matches the zoom.
            int deltaXZoom = ISurfaceBox.UnscaleScalar(deltaX);
            int deltaYZoom = ISurfaceBox.UnscaleScalar(deltaY);
            startPoint.X += deltaXZoom;
            startPoint.Y += deltaYZoom;
            // The rectangle is shifted by the same document-unit deltas so hit testing follows the
            // label before the next draw recomputes it.
            rectangle.X += deltaXZoom;
            rectangle.Y += deltaYZoom;
        }

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        public override List<PointF> GetPoints()
        {
            List<PointF> points = new List<PointF>();
            // The list always holds exactly one point, which the restoring constructor reads back
            // as points[0].
            points.Add(startPoint);
            return points;
        }

        //得到想要的Model類型
        public override ParentStyleModel GetStyle()
        {
            return this.labelGainNumberStyleModel;
        }

        public override string GetContent()
        {
            // This returns the text from the last draw, or the restored content if the object has
            // not been drawn since it was rebuilt.
            return this.stringMsg;
        }

    }
}
