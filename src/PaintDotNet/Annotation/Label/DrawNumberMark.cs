/*
 * Draws a numbered label: a filled, outlined box around an integer, anchored at its top-left start
 * point. The number comes either from saved content or from the mark's place among all number
 * marks in the surface's graphics list. That place is computed once, on the first draw after
 * cloning. Draw sizes the box from the measured text and stores it in the rectangle field. Hit
 * testing, the bounding box and Move all read that stored box. Dragging the single handle or
 * moving the mark shifts only the start point.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using PaintDotNet.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Label
{
	public class DrawNumberMark : DrawObject
	{
		private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

		/// <summary>
		/// Style that supplies the font, colors, border width and padding percentage. It is set
		/// from the surface defaults or from a restored model.
		/// </summary>
		public LabelStyleModel.NumberMark labelNumberMarkStyleModel;

        /// <summary>
        /// Number shown in the box. It stays 0 until it is assigned from saved content or by
        /// setNowNumber.
        /// </summary>
        public int nowNum = 0;

        /// <summary>
        /// When true, the next Draw replaces nowNum with the computed position and clears the flag,
        /// so numbering happens once rather than on every repaint.
        /// </summary>
        public bool canSetNum = false;
        public DrawNumberMark(ISurfaceBox surfaceBox)
        {
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawNumberMark;
            Initialize();
        }

        /// <summary>
        /// Creates a new mark at the given point with the surface's current number-mark style.
        /// nowNum stays 0 until the mark is numbered.
        /// </summary>
        public DrawNumberMark(ISurfaceBox surfaceBox, int x1, int y1)
        {
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawNumberMark;
            startPoint=new PointF(x1, y1);
            labelNumberMarkStyleModel=surfaceBox.GetLabelStyleModel().numberMark;
            Initialize();
        }

        /// <summary>
        /// Restores a mark from its first saved point, its style and its content. The content must
        /// convert to an integer.
        /// </summary>
        public DrawNumberMark(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel,
            object content)
        {
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawNumberMark;
            this.ISurfaceBox=surfaceBox;
            this.labelNumberMarkStyleModel=(LabelStyleModel.NumberMark)parentStyleModel;
            this.startPoint=points[0];
            this.nowNum=Convert.ToInt32(content);
        }
        
		// Return a copy of this object
		public override DrawObject Clone()
		{
			// The copy keeps the position and style but sets canSetNum. Its number is then
			// recomputed from its own place in the list on its first draw, instead of copying
			// nowNum.
			DrawNumberMark drawObject=new DrawNumberMark(ISurfaceBox);
            drawObject.objectType=DrawClass.Label;
            drawObject.drawToolType=DrawToolType.DrawNumberMark;
            drawObject.ISurfaceBox=ISurfaceBox;
            drawObject.startPoint=startPoint;
            drawObject.labelNumberMarkStyleModel=labelNumberMarkStyleModel;
            drawObject.canSetNum=true;
            FillDrawObjectFields(drawObject);
			return drawObject;
		}
        
		/// <summary>
		/// Works like Clone but binds the copy to another surface, whose graphics list then decides
		/// its number.
		/// </summary>
		public override DrawObject Clone(ISurfaceBox surfaceBox)
		{
            DrawNumberMark drawObject=new DrawNumberMark(surfaceBox);
            drawObject.objectType=DrawClass.Label;
            drawObject.drawToolType=DrawToolType.DrawNumberMark;
            drawObject.ISurfaceBox=surfaceBox;
            drawObject.startPoint=startPoint;
            drawObject.labelNumberMarkStyleModel=labelNumberMarkStyleModel;
            drawObject.canSetNum=true;
            FillDrawObjectFields(drawObject);
            return drawObject;
		}
        
		public override void Draw(Graphics g)
		{
            if(canSetNum)
            {
                nowNum=setNowNumber();
                canSetNum=false;
            }
				
            Font font=new Font(labelNumberMarkStyleModel.font, labelNumberMarkStyleModel.fontSize);
            Brush noBrush=new SolidBrush(Color.FromArgb(labelNumberMarkStyleModel.textColor));
            Color pColor=Color.FromArgb(labelNumberMarkStyleModel.backgroundBoxColor);
            Pen noPen=new Pen(pColor, labelNumberMarkStyleModel.lineWidth);
			Color hitTesc=Color.FromArgb(labelNumberMarkStyleModel.backgroundColor);
            SolidBrush bgPen=new SolidBrush(hitTesc);
            // Padding tm is the longer side of the measured text scaled by the backgroundSize
            // percent. Text 20×14 with backgroundSize 25 gives tm 5 and a 30×24 box, with the text
            // drawn 5 units in from the corner.
            var tamSize=g.MeasureString(nowNum.ToString(), font).ToSize();
            float tm=0;
            if(tamSize.Width>tamSize.Height)
            {
                tm=tamSize.Width*(labelNumberMarkStyleModel.backgroundSize/100f);
            }
            else
            {
                tm=tamSize.Height*(labelNumberMarkStyleModel.backgroundSize/100f);
            }
            g.SmoothingMode=SmoothingMode.AntiAlias;
            // The box is stored in rectangle, so hit testing, the bounding box and Move use the
            // size from the latest draw.
            rectangle.X=startPoint.X;
            rectangle.Y=startPoint.Y;
            rectangle.Width=tamSize.Width+2*tm;
            rectangle.Height=tamSize.Height+2*tm;
            g.FillRectangle(bgPen, rectangle);
            g.DrawRectangle(noPen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            g.DrawString(nowNum.ToString(), font, noBrush, startPoint.X+tm, startPoint.Y+tm);
            bgPen.Dispose();
            noPen.Dispose();
		}
	


        /// <summary>
        /// Numbers the mark by its index in the reversed list of number marks, plus one. With marks
        /// [A, B, C] in list order, C gets 1 and A gets 3. A mark missing from the list gets 0,
        /// because IndexOf returns -1.
        /// </summary>
        public int setNowNumber()
        {
            List<DrawObject> AllObject=ISurfaceBox.GraphicsList.GetDrawToolTypeList(DrawToolType.DrawNumberMark);
            AllObject.Reverse();
            return AllObject.IndexOf(this)+1;
        }
        #region "Handle Operations"
        public override int HandleCount
        {
            get
            {
                return 1;
            }
        }

        public override PointF GetHandle(int handleNumber)
        {
            return startPoint;
        }

        /// <summary>
        /// Returns handle number 1 when the selected mark's handle contains the point, 0 when the
        /// point is inside the box, and -1 otherwise.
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

        protected override bool PointInObject(Point point)
        {
            return rectangle.Contains(point);
        }

        /// <summary>
        /// The parameter shadows the rectangle field here, so the test runs against the inherited
        /// Rectangle member.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            return Rectangle.IntersectsWith(rectangle);
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return Cursors.Default;
        }

        /// <summary>
        /// The only handle is the top-left corner, so dragging it relocates the whole mark. The box
        /// follows on the next draw.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            startPoint=point;
        }

        /// <summary>
        /// Screen deltas are converted with UnscaleScalar before shifting. The stored box moves by
        /// the same amount, so hit testing stays aligned without a redraw.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            int dx = ISurfaceBox.UnscaleScalar (deltaX);
            int dy = ISurfaceBox.UnscaleScalar (deltaY);
            startPoint.X +=dx;
            startPoint.Y +=dy;
            rectangle.X+=dx;
            rectangle.Y+=dy;
        }

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        #endregion
        public override List<PointF> GetPoints()
        {
            List<PointF> pointsArray =new List<PointF>();
            pointsArray.Add(startPoint);
            return pointsArray;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelNumberMarkStyleModel;
        }

        /// <summary>
        /// Content is the current number, which the restoring constructor converts back to an
        /// integer.
        /// </summary>
        public override string GetContent()
        {
            return nowNum.ToString();
        }
    }
}
