/*
 * Abstract base for measurement annotations on a surface box. It keeps the unit symbol, unit name
 * and unit length that belong to the chosen measurement unit. Setting MeasurementUnit refreshes
 * all three from the surface box's tables, but only when a box is attached. It also has two
 * rotation helpers: one tests whether a point lies inside a rectangle rotated about a pivot, and
 * the other maps a point back through the reverse rotation.
 */
namespace PaintDotNet.Annotation.Measure {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using PaintDotNet.Annotation.Enum;
    using System.Windows.Forms;

    public abstract class MeasureDrawObject : DrawObject
    {
        public MeasurementUnit measurementUnit;

        public MeasurementUnit MeasurementUnit
        {
            set
            {
                // The enum is stored even without a surface box; the symbol, name and length then
                // keep their earlier values.
                measurementUnit = value;
                if (this.ISurfaceBox != null)
                {
                    // The symbol and name tables are keyed by the unit's int value, but the length
                    // table is keyed by the enum itself.
                    this.ISurfaceBox.GetUnitSymbolsDictionary().TryGetValue((int) measurementUnit, out unit);
                    this.ISurfaceBox.GetUnitsDictionary().TryGetValue((int) measurementUnit, out unitString);
                    this.ISurfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
                }
            }
        }

        public Dictionary<Enum, object> data = new Dictionary<Enum, object>();
        public Dictionary<Enum, string[]> drawingProperties = new Dictionary<Enum, string[]>();
        protected string unit = "μm";
        protected string unitString = "微米";
        public double unitLength = 0;
        protected string unitAngle = "°";
        protected int precision = 10;

        // annotation object's property
        public Dictionary<Enum, bool> pointChangeObject = new Dictionary<Enum, bool>();
        public static int decimalPlaces = 2; // decimal place(2 or 3)

        public bool mouseUpAttribute = false; // whether mouse up
        //four corner handler cursor
        protected static Cursor handleCursor = new Cursor(PaintDotNet.Resources.PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        public double kS;//比例尺比例
        public double kE;

        public List<string> lengthParagraphs;

        /// <summary>
        /// Leaves objectType and ISurfaceBox unset and does not call Initialize.
        /// </summary>
        protected MeasureDrawObject()
        {
        }

        protected MeasureDrawObject(ISurfaceBox surfaceBox)
        {
            objectType = DrawClass.Measure;
            this.ISurfaceBox = surfaceBox;
            // Takes the unit symbol from element 2, so the returned array needs at least three
            // entries.
            string[] pxPerUnit = surfaceBox.GetPxPerUnit();
            unit = pxPerUnit[2];
            Initialize();
        }

        #region Save and Load Annotation Object 
        /// <summary>
        /// The base returns null; derived measurements override it to supply their saved values.
        /// </summary>
        public virtual Dictionary<Enum, object> GetData()
        {
            return null;
        }
        #endregion
        #region method
        //determine mouse point in rectangleF after rotation angle 
        protected bool GetRectanglePosition(RectangleF rectangleF, Point point, PointF rotationPoint, double angle)
        {
            // Rotates the rectangle outline about the pivot by angle degrees, then tests the
            // point. Example: rect (0,0,10,10) at 90° about the origin covers x −10..0, y 0..10,
            // so (−5,5) hits.
            bool result = false;
            Matrix matrix = new Matrix();
            matrix.RotateAt((float) angle, rotationPoint);
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rectangleF);
            path.Transform(matrix);
            result = path.IsVisible(point);
            path.Dispose();
            path = null;
            matrix.Dispose();
            matrix = null;
            return result;
        } // GetRectanglePosition

        //according reverse rotation angle restore the position to image point
        protected Point SetOffsetAfterRotation(Point point, PointF rotationPoint, double angle)
        {
            Matrix matrix = new Matrix();
            // The negated angle undoes GetRectanglePosition's rotation. Example: (0,10) at 90°
            // about the origin maps back to (10,0).
            matrix.RotateAt((float)(-angle), rotationPoint);
            Point[] linkPoints = new Point[1];
            linkPoints[0] = point;
            matrix.TransformPoints(linkPoints);
            matrix.Dispose();
            matrix = null;

            return linkPoints[0];
        } // SetOffsetAfterRotation
        #endregion method
    } // class MeasureDrawObject
} // namespace PaintDotNet.Annotation.Measure
