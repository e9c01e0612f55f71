namespace PaintDotNet.Annotation.Other 
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Annotation.Enum;

    /// <summary>
    /// A straight dashed line between two points, drawn at the surface's connection width.
    /// </summary>
    public class DrawBinaryConnectionLine : DrawObject
    {
        /// <summary>
        /// The surface box must be non-null, because Draw reads the line width from it on every
        /// paint.
        /// </summary>
        public DrawBinaryConnectionLine(ISurfaceBox surfaceBox, int x, int y, int x1, int y1)
        {
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinaryConnectionLine;
            this.ISurfaceBox = surfaceBox;
            this.startPoint.X = x;
            this.startPoint.Y = y;
            this.endPoint.X = x1;
            this.endPoint.Y = y1;

            this.Initialize();
        }

        /// <summary>
        /// Make a copy of this DrawBinaryConnectionLine object.
        /// </summary>
        public override DrawObject Clone()
        {
            return null;
        }

        /// <summary>
        /// Draw this DrawBinaryConnectionLine object in the given graphics context.
        /// </summary>
        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The width comes from the surface on every paint, so changing the connection width
            // takes effect on the next redraw.
            Pen p = new Pen(Color.Red, this.ISurfaceBox.GetConnectionWidth());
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
    } //DrawBinaryConnectionLine
} //PaintDotNet.Annotation.Other
