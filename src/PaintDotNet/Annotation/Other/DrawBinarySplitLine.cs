namespace PaintDotNet.Annotation.Other 
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Annotation.Enum;

    /// <summary>
    /// A straight dashed line for splitting regions, drawn at the surface's segmentation width.
    /// </summary>
    public class DrawBinarySplitLine : DrawObject
    {
        public DrawBinarySplitLine(ISurfaceBox surfaceBox, int x, int y, int x1, int y1)
        {
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinarySplitLine;
            // Must be non-null, because Draw reads the segmentation width from it.
            this.ISurfaceBox = surfaceBox;
            this.startPoint.X = x;
            this.startPoint.Y = y;
            this.endPoint.X = x1;
            this.endPoint.Y = y1;

            this.Initialize();
        }

        /// <summary>
        /// Make a copy of this DrawBinarySplitLine object.
        /// </summary>
        public override DrawObject Clone()
        {
            return null;
        }

        /// <summary>
        /// Draw this DrawBinarySplitLine object in the given graphics context.
        /// </summary>
        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The width is read from the surface on every paint.
            Pen p = new Pen(Color.Red, this.ISurfaceBox.GetSegmentationWidth());
            p.DashStyle = DashStyle.Dash;

            g.DrawLine(p, this.startPoint.X, this.startPoint.Y, this.endPoint.X, this.endPoint.Y);

            // Dispose
            p.Dispose();
        }

        public override RectangleF GetBoundingBox()
        {
            return this.rectangle;
        }

        /// <summary>
        /// Parameters assume the user is dragging handleNumber to point.
        /// Clients should call Invalidate appropriately.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber == 1)
            {
                this.startPoint = point;
            }
            else
            {
                this.endPoint = point;
            }
        }
    } //DrawBinarySplitLine
} //PaintDotNet.Annotation.Other
