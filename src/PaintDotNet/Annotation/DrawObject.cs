using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace PaintDotNet.Annotation
{
    /// <summary>
    /// Base of every drawing object (labels, measurements, views, binary and phase shapes).
    /// Coordinates are image (document) pixels. Handles are numbered from 1; HitTest returns a
    /// handle number, 0 for the body, or -1 for a miss.
    /// </summary>
    public abstract class DrawObject
    {
        private static int lastId;

        /// <summary>Size in pixels of the square drawn around each handle.</summary>
        protected const int HandleSize = 8;

        private bool selected;
        private int id;
        private Color color = Color.Black;
        private int penWidth = 1;

        public DrawClass objectType;
        public DrawToolType drawToolType;

        public PointF startPoint;
        public PointF endPoint;
        public RectangleF rectangle;

        /// <summary>Points of the shapes that are point lists (views, polygons).</summary>
        protected List<PointF> pointArrayList;

        /// <summary>Free text carried by text-like labels (the text box contents, a distance...).</summary>
        public string textboxMessage;

        /// <summary>The surface the object is shown on; conversions and styles come from it.</summary>
        public ISurfaceBox ISurfaceBox { get; set; }

        protected DrawObject()
        {
            id = System.Threading.Interlocked.Increment(ref lastId);
        }

        public bool Selected
        {
            get => selected;
            set => selected = value;
        }

        /// <summary>Identity kept by clones, so undo commands can match copies with originals.</summary>
        public int ID
        {
            get => id;
            set => id = value;
        }

        public Color Color
        {
            get => color;
            set => color = value;
        }

        public int PenWidth
        {
            get => penWidth;
            set => penWidth = value;
        }

        public virtual RectangleF Rectangle
        {
            get => rectangle;
            set => rectangle = value;
        }

        public virtual double Width
        {
            get => rectangle.Width;
            set => rectangle.Width = (float)value;
        }

        public virtual double Height
        {
            get => rectangle.Height;
            set => rectangle.Height = (float)value;
        }

        public virtual int HandleCount => 0;

        public abstract DrawObject Clone();

        public virtual DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawObject clone = Clone();
            clone.ISurfaceBox = surfaceBox;
            return clone;
        }

        public virtual void Draw(Graphics g)
        {
        }

        /// <summary>Draws the handles of a selected object.</summary>
        public virtual void DrawTracker(Graphics g)
        {
            if (!Selected)
                return;

            using SolidBrush brush = new SolidBrush(Color.Black);
            for (int i = 1; i <= HandleCount; ++i)
            {
                g.FillRectangle(brush, GetHandleRectangle(i));
            }
        }

        public virtual PointF GetHandle(int handleNumber)
        {
            return new PointF(0, 0);
        }

        /// <summary>A square of HandleSize pixels centred on the handle.</summary>
        public virtual Rectangle GetHandleRectangle(int handleNumber)
        {
            PointF point = GetHandle(handleNumber);
            return new Rectangle((int)point.X - HandleSize / 2, (int)point.Y - HandleSize / 2, HandleSize, HandleSize);
        }

        public virtual int HitTest(Point point)
        {
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; ++i)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
            }

            if (PointInObject(point))
                return 0;

            return -1;
        }

        protected virtual bool PointInObject(Point point)
        {
            return false;
        }

        public virtual Cursor GetHandleCursor(int handleNumber)
        {
            return Cursors.Default;
        }

        public virtual bool IntersectsWith(Rectangle rectangle)
        {
            return GetBoundingBox().IntersectsWith(rectangle);
        }

        public virtual void Move(int deltaX, int deltaY)
        {
        }

        public virtual void MoveHandleTo(Point point, int handleNumber)
        {
        }

        public virtual void MoveHandleTo(PointF point, int handleNumber)
        {
            MoveHandleTo(System.Drawing.Point.Round(point), handleNumber);
        }

        /// <summary>Called after a resize so the object keeps a positive width and height.</summary>
        public virtual void Normalize()
        {
        }

        public virtual RectangleF GetBoundingBox()
        {
            return GetNormalizedRectangle(Rectangle);
        }

        public virtual List<PointF> GetPoints()
        {
            return new List<PointF> { startPoint, endPoint };
        }

        public virtual ParentStyleModel GetStyle()
        {
            return null;
        }

        public virtual string GetContent()
        {
            return textboxMessage;
        }

        /// <summary>
        /// The last left press on the surface (image coordinates); objects that place a part on
        /// one side of a line (the work-type label) judge the side by it.
        /// </summary>
        protected Point judgeP;

        /// <summary>Told of every left press on the surface, whether or not it hits the object.</summary>
        public virtual void MouseDownPoint(Point point)
        {
            judgeP = point;
        }

        /// <summary>Told of every left release on the surface.</summary>
        public virtual void MouseUp(bool value)
        {
        }

        /// <summary>Raised when a change of shape should reach views of the object's properties.</summary>
        public event EventHandler PropertyChanged;

        protected void OnPropertyChanged()
        {
            PropertyChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void Initialize()
        {
        }

        /// <summary>Copies the fields every object shares to a clone.</summary>
        protected virtual void FillDrawObjectFields(DrawObject drawObject)
        {
            drawObject.selected = selected;
            drawObject.color = color;
            drawObject.penWidth = penWidth;
            drawObject.id = id;
            drawObject.objectType = objectType;
            drawObject.drawToolType = drawToolType;
            drawObject.textboxMessage = textboxMessage;
        }

        public virtual void Dump()
        {
            System.Diagnostics.Trace.WriteLine("");
            System.Diagnostics.Trace.WriteLine(GetType().Name);
            System.Diagnostics.Trace.WriteLine("Selected = " + selected.ToString(CultureInfo.InvariantCulture) + " ID = " + id.ToString(CultureInfo.InvariantCulture));
        }

        private const string entryColor = "Color";
        private const string entryPenWidth = "PenWidth";

        public virtual void SaveToStream(SerializationInfo info, int orderNumber)
        {
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryColor, orderNumber), color.ToArgb());
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryPenWidth, orderNumber), penWidth);
        }

        public virtual void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            color = Color.FromArgb(info.GetInt32(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryColor, orderNumber)));
            penWidth = info.GetInt32(string.Format(CultureInfo.InvariantCulture, "{0}{1}", entryPenWidth, orderNumber));
            id = System.Threading.Interlocked.Increment(ref lastId);
        }

        public static Rectangle GetNormalizedRectangle(int x1, int y1, int x2, int y2)
        {
            if (x2 < x1)
            {
                (x1, x2) = (x2, x1);
            }

            if (y2 < y1)
            {
                (y1, y2) = (y2, y1);
            }

            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        public static Rectangle GetNormalizedRectangle(float x1, float y1, float x2, float y2)
        {
            return GetNormalizedRectangle((int)x1, (int)y1, (int)x2, (int)y2);
        }

        public static Rectangle GetNormalizedRectangle(Point p1, Point p2)
        {
            return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }

        public static Rectangle GetNormalizedRectangle(PointF p1, PointF p2)
        {
            return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }

        public static Rectangle GetNormalizedRectangle(RectangleF r)
        {
            return GetNormalizedRectangle(r.X, r.Y, r.X + r.Width, r.Y + r.Height);
        }
    }
}
