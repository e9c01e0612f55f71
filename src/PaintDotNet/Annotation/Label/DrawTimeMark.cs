/*
 * Draws a time-stamp label: a text string in a filled, outlined box whose padding scales with the
 * text size. On its first draw, a new mark places itself in a document corner chosen by the
 * style's position setting, inset by a margin that also scales with the text. After that, its
 * start point changes only through Move or its single handle. Restored and cloned marks skip the
 * corner placement and keep their saved start point. Draw stores the box in the rectangle field,
 * which hit testing, the bounding box and Move all use.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.Enum;
using PaintDotNet.Base.SettingModel;
using PaintDotNet.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Label
{
	public class DrawTimeMark : DrawObject
	{
		private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));
		/// <summary>
		/// Style that gives the font, colors, border width, padding and margin percentages, and the
		/// corner code that Draw reads.
		/// </summary>
		public LabelStyleModel.TimeMark labelTimeMarkStyleModel;
        #region "Properities"
        /// <summary>
        /// Text shown in the box. It is set from the constructor argument or the restored content,
        /// and GetContent returns it.
        /// </summary>
        string timeStr="";

        /// <summary>
        /// True only for a newly created mark. The first Draw uses it to snap the mark into a
        /// document corner and then clears it.
        /// </summary>
        public bool isFirstClick=true;


        public DrawTimeMark(ISurfaceBox surfaceBox)
        {
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawTimeMark;
            Initialize();
        }

        /// <summary>
        /// Starts at the origin because the real position depends on the measured text, which is
        /// known only once Draw has a Graphics.
        /// </summary>
        public DrawTimeMark(ISurfaceBox surfaceBox, string nowTime)
        {
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawTimeMark;
            timeStr=nowTime;
            labelTimeMarkStyleModel = surfaceBox.GetLabelStyleModel().timeMark;
            startPoint=new PointF(0f, 0f);
            Initialize();
        }

        /// <summary>
        /// Restoring clears isFirstClick, so the saved point is kept instead of being replaced by a
        /// corner placement.
        /// </summary>
        public DrawTimeMark(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel,
            object content)
        {
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawTimeMark;
            this.ISurfaceBox=surfaceBox;
            this.labelTimeMarkStyleModel=(LabelStyleModel.TimeMark)parentStyleModel;
            this.startPoint=points[0];
            this.timeStr=content.ToString();
            this.isFirstClick=false;
        }
        #endregion
        


		// Return a copy of this object
		public override DrawObject Clone()
		{
			// Copies clear isFirstClick, so duplicates stay where the source mark sits instead of
			// jumping to a corner.
			DrawTimeMark drawObject=new DrawTimeMark(ISurfaceBox);
            drawObject.objectType=DrawClass.Label;
            drawObject.drawToolType=DrawToolType.DrawTimeMark;
            drawObject.ISurfaceBox=ISurfaceBox;
            drawObject.startPoint=startPoint;
            drawObject.timeStr=timeStr;
            drawObject.isFirstClick=false;
            drawObject.labelTimeMarkStyleModel=labelTimeMarkStyleModel;
            FillDrawObjectFields(drawObject);
			return drawObject;
		}
        
		public override DrawObject Clone(ISurfaceBox surfaceBox)
		{
			DrawTimeMark drawObject=new DrawTimeMark(surfaceBox);
            drawObject.objectType=DrawClass.Label;
            drawObject.drawToolType=DrawToolType.DrawTimeMark;
            drawObject.ISurfaceBox=surfaceBox;
            drawObject.startPoint=startPoint;
            drawObject.timeStr=timeStr;
            drawObject.isFirstClick=false;
            drawObject.labelTimeMarkStyleModel=labelTimeMarkStyleModel;
            FillDrawObjectFields(drawObject);
			return drawObject;
		}
        
		public override void Draw(Graphics g)
		{
            g.SmoothingMode=SmoothingMode.AntiAlias;
            
            Font font=new Font(labelTimeMarkStyleModel.font, labelTimeMarkStyleModel.fontSize);
            Brush noBrush=new SolidBrush(Color.FromArgb(labelTimeMarkStyleModel.textColor));
            Color pColor=Color.FromArgb(labelTimeMarkStyleModel.backgroundBoxColor);
            Pen noPen=new Pen(pColor, labelTimeMarkStyleModel.lineWidth);
			Color hitTesc=Color.FromArgb(labelTimeMarkStyleModel.backgroundColor);
            SolidBrush bgPen=new SolidBrush(hitTesc);
            // The corner margin j and the padding tm both scale from the longer text side by their
            // percentages. Text 100×20 with positionSize 5 and backgroundSize 10 gives j 5 and tm
            // 10, so the box is 120×40.
            var Tsize=g.MeasureString(timeStr, font).ToSize();
            float j=0;
            float tm=0;
            if(Tsize.Width>Tsize.Height)
            {
                j=Tsize.Width*(labelTimeMarkStyleModel.positionSize/100f);
                tm=Tsize.Width*(labelTimeMarkStyleModel.backgroundSize/100f);
            }
            else
            {
                j=Tsize.Height*(labelTimeMarkStyleModel.positionSize/100f);
                tm=Tsize.Height*(labelTimeMarkStyleModel.backgroundSize/100f);
            }

            #region "Location"

            if(isFirstClick)
            {
                // The position string is parsed with int.Parse, which throws on non-numeric text.
                // A value that matches no TagLocation case leaves the start point where it is.
                string positionFlag=labelTimeMarkStyleModel.position;
                 SizeF DocSize=ISurfaceBox.GetDocumentSize();
                switch(int.Parse( positionFlag) )
                {
                    case (int)TagLocation.UpLeft:
                        startPoint.X=0+j;
                        startPoint.Y=0+j;
                        break;
                    case (int)TagLocation.UpRight:
                        // Right and bottom corners subtract the full box size and the margin from
                        // the document size. With document width 800 and the numbers above, X is
                        // 800 - 100 - 20 - 5 = 675.
                        startPoint.X=Convert.ToInt32(DocSize.Width)-Tsize.Width-2*tm-j;
                        startPoint.Y=0+j;
                        break;
                    case (int)TagLocation.DownLeft:
                        startPoint.X=0+j;
                        startPoint.Y=Convert.ToInt32(DocSize.Height)-Tsize.Height-2*tm-j;
                        break;
                    case (int)TagLocation.DownRight:
                        startPoint.X=Convert.ToInt32(DocSize.Width)-Tsize.Width-2*tm-j;
                        startPoint.Y=Convert.ToInt32(DocSize.Height)-Tsize.Height-2*tm-j;
                        break;
                }
                // Clearing the flag stops later repaints from pulling a moved mark back into its
                // corner.
                isFirstClick=false;
            }
            #endregion
            g.FillRectangle(bgPen, startPoint.X, startPoint.Y, Tsize.Width+2*tm, Tsize.Height+2*tm);

            g.DrawRectangle(noPen,startPoint.X, startPoint.Y,  Tsize.Width+2*tm,   Tsize.Height+2*tm);
           
            g.DrawString(timeStr, font, noBrush, startPoint.X+tm, startPoint.Y+tm);
            // The box is stored after drawing, so hit tests and Move work on the latest measured
            // size.
            rectangle.X=startPoint.X;
            rectangle.Y=startPoint.Y;
            rectangle.Width=Tsize.Width+2*tm;
            rectangle.Height=Tsize.Height+2*tm;
            bgPen.Dispose();
            noPen.Dispose();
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
        /// Returns 1 when the selected mark's handle contains the point, 0 inside the box, and -1
        /// elsewhere.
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
        /// The parameter shadows the rectangle field, so the test uses the inherited Rectangle
        /// member.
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
        /// Dragging the handle moves the top-left corner. The box follows on the next draw.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            startPoint=point;
        }

        /// <summary>
        /// Deltas are unscaled to document units and applied to both the start point and the stored
        /// box, so the two stay in step between draws.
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
            return labelTimeMarkStyleModel;
        }

        /// <summary>
        /// Content is the time text itself, which the restoring constructor reads back with
        /// ToString.
        /// </summary>
        public override string GetContent()
        {
            return timeStr;
        }
    }
}
