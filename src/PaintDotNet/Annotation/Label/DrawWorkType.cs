/*
 * Draws a distance annotation built from a guide line between two user points. Given a distance
 * typed into the text box, it draws a measurement line from the guide's midpoint, perpendicular to
 * the guide. That line's drawn length is the distance converted through the surface's micron
 * scale. A connecting line runs parallel to the guide through the far end of the measurement line.
 * Draw derives these points, caches them in pointArray slots 2 to 5 and rebuilds the bounding
 * rectangle; handles edit only slots 0 and 1, and everything else is rebuilt on the next draw.
 * Which side of the guide the measurement goes to depends on where judgeP lies relative to the
 * guide, and every draw with a distance also writes the style model to a configuration file.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using PaintDotNet.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using PaintDotNet.Base.CommTool;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Annotation.Label
{
    public class DrawWorkType : DrawObject
    {
        private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        /// <summary>
        /// Style holding the colors and widths for the guide, measurement and connecting lines,
        /// plus the font, the show flags and the last distance, which Draw overwrites.
        /// </summary>
        public WorkTypeStyleModel labelWorkTypeStyleMode;
        
		/// <summary>
		/// Slots 0 and 1 are the guide endpoints and slot 2 is the guide midpoint. Slot 3 is the
		/// far end of the measurement line, and slots 4 and 5 are the guide endpoints shifted by
		/// the measurement vector.
		/// </summary>
		public List<PointF> pointArray;

        /// <summary>
        /// Microns per drawing unit, read from the surface's measurement info on each draw.
        /// Distances are divided by it to get a drawn length, and drawn lengths are multiplied by
        /// it for display.
        /// </summary>
        public double unitLength = 1.0;

        /// <summary>
        /// Unit suffix appended to both displayed values.
        /// </summary>
        string unit = "μm";

        public DrawWorkType(ISurfaceBox surfaceBox)
		{
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawWorkType;
            pointArray=new List<PointF>();
            textboxMessage="";
            Initialize();
		}

        /// <summary>
        /// Starts a new annotation with its first guide point. The second point arrives through
        /// setNextPoint or AddPoint.
        /// </summary>
        public DrawWorkType(ISurfaceBox surfaceBox, int x, int y)
        {
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawWorkType;
            labelWorkTypeStyleMode=surfaceBox.GetWorkTypeStyleModel();
            pointArray=new List<PointF>();
            startPoint=new PointF(x, y);
            pointArray.Add(startPoint);
            textboxMessage="";
            Initialize();
        }

        /// <summary>
        /// Restores from saved points and content. The given points list is used directly rather
        /// than copied.
        /// </summary>
        public DrawWorkType(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel,
            object content)
        {
            this.objectType=DrawClass.Label;
            this.drawToolType=DrawToolType.DrawWorkType;
            this.ISurfaceBox=surfaceBox;
            this.labelWorkTypeStyleMode=(WorkTypeStyleModel)parentStyleModel;
            this.pointArray=points;
            this.textboxMessage=content.ToString();
        }
        

		// Return a copy of this object
		public override DrawObject Clone()
		{
			// Copies get their own points list, so dragging the copy's handles leaves the source
			// unchanged.
			DrawWorkType drawObject=new DrawWorkType(ISurfaceBox);
            drawObject.objectType=DrawClass.Label;
            drawObject.drawToolType=DrawToolType.DrawWorkType;
            drawObject.ISurfaceBox=ISurfaceBox;
            drawObject.pointArray=new List<PointF>(pointArray);
            drawObject.rectangle=rectangle;
            drawObject.textboxMessage=textboxMessage;
            drawObject.labelWorkTypeStyleMode=labelWorkTypeStyleMode;
            FillDrawObjectFields(drawObject);
			return drawObject;
		}
        
		public override DrawObject Clone(ISurfaceBox surfaceBox)
		{
            DrawWorkType drawObject=new DrawWorkType(surfaceBox);
            drawObject.objectType=DrawClass.Label;
            drawObject.drawToolType=DrawToolType.DrawWorkType;
            drawObject.ISurfaceBox=surfaceBox;
            drawObject.pointArray=new List<PointF>(pointArray);
            drawObject.rectangle=rectangle;
            drawObject.textboxMessage=textboxMessage;
            drawObject.labelWorkTypeStyleMode=labelWorkTypeStyleMode;
            FillDrawObjectFields(drawObject);
            return drawObject;
		}
        
		public override void Draw(Graphics g)
		{

			Pen guidePen= new Pen(Color.FromArgb(labelWorkTypeStyleMode.guideColour), labelWorkTypeStyleMode.guideLineWidth);
            Pen measurePen= new Pen(Color.FromArgb(labelWorkTypeStyleMode.measureColour), labelWorkTypeStyleMode.measureLineWidth);
            Font font=new Font(labelWorkTypeStyleMode.font, labelWorkTypeStyleMode.fontSize);
            Brush brush=new SolidBrush(Color.FromArgb(labelWorkTypeStyleMode.fontColour));
            Pen connectPen= new Pen(Color.FromArgb(labelWorkTypeStyleMode.connectColour), labelWorkTypeStyleMode.connectLineWidth);
            g.SmoothingMode=SmoothingMode.AntiAlias;
            // The guide is drawn unconditionally only while the list holds exactly the two guide
            // points. Once slots 2 to 5 exist, guideShowFlag alone controls it.
            if(pointArray.Count==2)
            {
                g.DrawLine(guidePen, pointArray[0].X, pointArray[0].Y,
                    pointArray[1].X, pointArray[1].Y);
            }

            // Everything below needs at least two guide points and a message that double.Parse
            // accepts. A non-numeric message throws FormatException.
            if(textboxMessage!="" && textboxMessage!=null)
            {
                if(pointArray.Count<3)
                {
                    // Slot 2 is the guide midpoint. It is appended the first time and overwritten
                    // afterwards, so repeated draws never grow the list past six entries.
                    pointArray.Add(new PointF((pointArray[0].X+pointArray[1].X)/2, (pointArray[0].Y+pointArray[1].Y)/2));
                }
                else
                {
                    pointArray[2]=new PointF((pointArray[0].X+pointArray[1].X)/2, (pointArray[0].Y+pointArray[1].Y)/2);
                }

                // Because the argument is out, unitLength is reassigned from the micron entry on
                // every draw.
                this.ISurfaceBox.getMeasureInfo().TryGetValue(MeasurementUnit.Micron, out unitLength);
                
                labelWorkTypeStyleMode.distance=double.Parse(textboxMessage.ToString());
                // Converts the typed distance into drawing units. For example, 20 with unitLength
                // 0.5 gives a 40-unit measurement line.
                double lengthTmp=double.Parse(textboxMessage.ToString())/unitLength;

                #region "for save or undo"
                string xmlString= XmlSerializeHelper.XmlSerialize(labelWorkTypeStyleMode);
                string text =System.Windows.Forms.Application.StartupPath + @"\Config\Default \WorkType\Default.xml";
                FileOperationHelper.WriteStringToFile(xmlString, text, System.IO.FileMode.Create);
                #endregion



                PointF fPoint=pointArray[0];
                PointF tPoint=pointArray[2];
                PointF tmpPoint=new PointF();
                // tman is the guide's absolute dx/dy ratio, and tt scales judgeP's vertical offset
                // from the first guide point by it. The branches compare judgeP's x/y ratio from
                // that point with the guide's ratio, and give tt a sign. Comparing judgeX with
                // judgeP.X then picks which of the two perpendicular directions is used below.
                double tman = Math.Abs((pointArray[1].X-pointArray[0].X) / (double)(pointArray[1].Y-pointArray[0].Y));
                
                double tamY = judgeP.Y-pointArray[0].Y;

                int tt = (int)(tamY * tman);

                int judgeX = 0;
                if(pointArray[1].Y-pointArray[0].Y>0)
                {
                    if((judgeP.X-pointArray[0].X) / (double)(judgeP.Y-pointArray[0].Y) > (pointArray[1].X-pointArray[0].X) / (double)(pointArray[1].Y-pointArray[0].Y))
                    {
                        judgeX=judgeP.X-tt;
                    }
                    else
                    {
                        judgeX=judgeP.X+tt;
                    }
                }
                else
                {
                    if((judgeP.X-pointArray[0].X) / (double)(judgeP.Y-pointArray[0].Y) > (pointArray[1].X-pointArray[0].X) / (double)(pointArray[1].Y-pointArray[0].Y))
                    {
                        judgeX=judgeP.X+tt;
                    }
                    else
                    {
                       judgeX=judgeP.X-tt;
                    }
                }


                if(judgeX>judgeP.X)
                {
                    // Slot 3 is the midpoint moved lengthTmp along a unit normal to the guide,
                    // rounded to whole numbers. With guide (0,0)-(0,100), midpoint (0,50) and
                    // lengthTmp 20, this branch gives (-20,50) and the other gives (20,50). The
                    // divisor is the distance from the first guide point to the midpoint, so the
                    // two guide points must differ.
                    tmpPoint.X=Convert.ToInt32(tPoint.X+lengthTmp*(fPoint.Y-tPoint.Y)/Math.Sqrt((fPoint.X-tPoint.X)*(fPoint.X-tPoint.X)+(fPoint.Y-tPoint.Y)*(fPoint.Y-tPoint.Y)));
                    tmpPoint.Y=Convert.ToInt32(tPoint.Y-lengthTmp*(fPoint.X-tPoint.X)/Math.Sqrt((fPoint.X-tPoint.X)*(fPoint.X-tPoint.X)+(fPoint.Y-tPoint.Y)*(fPoint.Y-tPoint.Y)));
                   
                }
                else
                {
                    tmpPoint.X=Convert.ToInt32(tPoint.X-lengthTmp*(fPoint.Y-tPoint.Y)/Math.Sqrt((fPoint.X-tPoint.X)*(fPoint.X-tPoint.X)+(fPoint.Y-tPoint.Y)*(fPoint.Y-tPoint.Y)));
                    tmpPoint.Y=Convert.ToInt32(tPoint.Y+lengthTmp*(fPoint.X-tPoint.X)/Math.Sqrt((fPoint.X-tPoint.X)*(fPoint.X-tPoint.X)+(fPoint.Y-tPoint.Y)*(fPoint.Y-tPoint.Y)));
                }

                if(pointArray.Count<4)
                {
                    pointArray.Add(tmpPoint);
                }
                else
                {
                    pointArray[3]=tmpPoint;
                }

                // l1 is half the guide length. The displayed length doubles it back and converts
                // it to microns.
                double l1=Math.Sqrt((pointArray[1].X-pointArray[0].X)*(pointArray[1].X-pointArray[0].X)+(pointArray[1].Y-pointArray[0].Y)*(pointArray[1].Y-pointArray[0].Y))/2;
               
                //计算直线5的位置
                float x = pointArray[3].X-pointArray[2].X;
                // Slots 4 and 5 are the guide endpoints shifted by the measurement vector. In the
                // example above, they become (-20,0) and (-20,100).
                float y = pointArray[3].Y-pointArray[2].Y;
                PointF p4=new PointF(pointArray[0].X + x, pointArray[0].Y + y);
                PointF p5=new PointF(pointArray[1].X + x, pointArray[1].Y + y);

                if(pointArray.Count<5)
                {
                    pointArray.Add(p4);
                }
                else
                {
                    pointArray[4]=p4;
                }

                if(pointArray.Count<6)
                {
                    pointArray.Add(p5);
                }
                else
                {
                    pointArray[5]=p5;
                }

                // The bounding box spans the guide and its shifted copy; arYList holds the x
                // coordinates and arXList the y coordinates. In the example this gives X -20, Y 0,
                // width 20 and height 100.
                var arYList=new float[]{pointArray[0].X, pointArray[1].X, pointArray[4].X, pointArray[5].X};
                rectangle.X=arYList.Min();
                var arXList=new float[]{pointArray[0].Y, pointArray[1].Y, pointArray[4].Y, pointArray[5].Y};
                rectangle.Y=arXList.Min();
                rectangle.Width=arYList.Max()-arYList.Min();
                rectangle.Height=arXList.Max()-arXList.Min();

                string textboxTexts="";
                #region "style"
                // Each show flag equal to 1 turns on its part: the guide, the typed distance text,
                // the guide length text, or the connecting line between slots 4 and 5.
                int styleGuideShowFlag=labelWorkTypeStyleMode.guideShowFlag;
                if(styleGuideShowFlag==1)  {  g.DrawLine(guidePen, pointArray[0].X, pointArray[0].Y,
                    pointArray[1].X, pointArray[1].Y);}

                int styleRangeShowFlag=labelWorkTypeStyleMode.measureRangeShowFlag;
                if(styleRangeShowFlag==1)    { textboxTexts+="距离: "+double.Parse(textboxMessage.ToString()).ToString()+unit+"\r\n"; }

                int styleLengthShowFlag=labelWorkTypeStyleMode.measureLengthShowFlag;
                if(styleLengthShowFlag==1) { textboxTexts+="长度:"+Math.Round(l1*2*unitLength, 2).ToString()+unit; }

                int connectFlag=labelWorkTypeStyleMode.connectShowFlag;
                if(connectFlag==1)  {  g.DrawLine(connectPen, pointArray[4].X, pointArray[4].Y, pointArray[5].X, pointArray[5].Y); }
                #endregion

                // The text block starts halfway along the measurement line and is sized to the
                // measured text.
                SizeF textSize=g.MeasureString(textboxTexts, font);
                RectangleF textRectAngle=new RectangleF();
                textRectAngle.X=(pointArray[2].X+pointArray[3].X)/2;
                textRectAngle.Y=(pointArray[2].Y+pointArray[3].Y)/2;
                textRectAngle.Width=textSize.Width;
                textRectAngle.Height=textSize.Height;
                g.DrawLine(measurePen, pointArray[2].X, pointArray[2].Y,
                        pointArray[3].X, pointArray[3].Y);

                g.DrawString(textboxTexts, font, brush, textRectAngle);
            }

            guidePen.Dispose();
            measurePen.Dispose();
            brush.Dispose();
            connectPen.Dispose();
		}
        
        #region "Handle Operations"
        public override int HandleCount
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Handles 1 and 2 are the guide endpoints. Any other number yields the origin.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            PointF point= new PointF();
            switch (handleNumber)
            {
                case 1:
                    point.X=pointArray[0].X;
                    point.Y=pointArray[0].Y;
                    break;

                case 2:
                    point.X=pointArray[1].X;
                    point.Y=pointArray[1].Y;
                    break;
            }
            return point;
        }

        /// <summary>
        /// Returns handle number 1 or 2 when the selected annotation's handle contains the point, 0
        /// inside the bounding box, and -1 elsewhere.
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
        /// Only the guide endpoints can be dragged. The derived slots are recomputed from them on
        /// the next draw.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if(handleNumber<3)
            pointArray[handleNumber-1]=point;
        }

        /// <summary>
        /// Points and judgeP move by the same unscaled deltas, so the choice of perpendicular side
        /// is preserved. The rectangle moves by the raw deltas and is rebuilt from the points on
        /// the next draw with a distance.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            for(int i = 0; i < pointArray.Count; i++)
            {
                pointArray[i]=new PointF(pointArray[i].X+ISurfaceBox.UnscaleScalar(deltaX), pointArray[i].Y+ISurfaceBox.UnscaleScalar(deltaY));
            }
            judgeP.X = judgeP.X + ISurfaceBox.UnscaleScalar(deltaX);
            judgeP.Y = judgeP.Y + ISurfaceBox.UnscaleScalar (deltaY);
            rectangle.X+=deltaX;
            rectangle.Y+=deltaY;
        }

        /// <summary>
        /// Handles and the white box outline appear only when the annotation is selected and both
        /// guide points exist.
        /// </summary>
        public override void DrawTracker(Graphics g)
        {
            if (!Selected)
                return;

            if(pointArray.Count>1)
            {
                SolidBrush fillBrush = new SolidBrush(Color.Black);

                for (int i = 1; i <= HandleCount; i++)
                {
                    g.FillRectangle(fillBrush, GetHandleRectangle(i));
                }
                fillBrush.Dispose();

                RectangleF r = GetBoundingBox();

                g.DrawRectangle(new Pen(Color.White), r.X, r.Y, r.Width, r.Height);
            }
        }

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        /// <summary>
        /// Forwards to AddPoint, which appends to the end of the list. Slots 2 onward are
        /// overwritten by the next Draw that has a distance.
        /// </summary>
        internal void setNextPoint(PointF p)
        {
            AddPoint(p);
        }

        public void AddPoint(PointF point)
        {
            pointArray.Add(point);
        }
        #endregion
        /// <summary>
        /// Returns the live list, so callers see the derived slots too and any change they make
        /// affects this object.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelWorkTypeStyleMode;
        }

        /// <summary>
        /// Content is the typed distance text, which Draw parses and the restoring constructor
        /// reads back.
        /// </summary>
        public override string GetContent()
        {
            return textboxMessage;
        }
    }
}
