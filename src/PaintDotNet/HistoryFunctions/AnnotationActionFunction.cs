using OpenCvSharp;
using PaintDotNet.HistoryMementos;
using System.Drawing;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// A pixel request of the annotation add-on's binary-edit and phase-region tools (the name of the
/// ISurfaceBox method the tool called, with its points or rectangle in document pixels), applied
/// to the active layer as one history step. The layer is taken as a binary image: its objects are
/// the light pixels (grey 128 and up) and they are drawn white, the background black. Adding and
/// phase regions fill the shape white, connecting draws a white line (or ellipse outline) of the
/// connection width, splitting a black one of the segmentation width; deleting at a point clears
/// the object there and deleting a shape clears the shape; choosing (and extracting) at a point
/// keeps only the object there, choosing a shape keeps only what is inside it.
/// </summary>
internal sealed class AnnotationActionFunction
    : HistoryFunction
{
    private static readonly Scalar Foreground = new(255, 255, 255, 255);
    private static readonly Scalar Background = new(0, 0, 0, 255);

    private readonly string action;
    private readonly IReadOnlyList<PointF> points;
    private readonly RectangleF rectangle;
    private readonly int segmentationWidth;
    private readonly int connectionWidth;

    public AnnotationActionFunction(string action, IReadOnlyList<PointF>? points, RectangleF rectangle, int segmentationWidth, int connectionWidth)
        : base(ActionFlags.KeepToolActive)
    {
        this.action = action;
        this.points = points ?? [];
        this.rectangle = rectangle;
        this.segmentationWidth = Math.Max(1, segmentationWidth);
        this.connectionWidth = Math.Max(1, connectionWidth);
    }

    /// <summary>
    /// Whether a request of the canvas acts on pixels (the others refresh the host's lists).
    /// </summary>
    public static bool IsPixelAction(string action)
    {
        return action.StartsWith("BinaryAction", StringComparison.Ordinal)
            || action == "BinaryConnectionOval"
            || action.StartsWith("PPhaseAction", StringComparison.Ordinal);
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        if (!IsPixelAction(this.action) || historyWorkspace.ActiveLayer is not BitmapLayer layer)
        {
            return null;
        }

        string name = this.action.StartsWith("PPhase", StringComparison.Ordinal) ? "Phase region" : "Binary edit";
        BitmapHistoryMemento memento = new(name, null, historyWorkspace, historyWorkspace.ActiveLayerIndex);

        EnterCriticalRegion();
        Surface surface = layer.Surface;

        unsafe
        {
            using Mat image = Mat.FromPixelData(surface.Height, surface.Width, MatType.CV_8UC4, (IntPtr)surface.Scan0.VoidStar, surface.Stride);
            Apply(image);
        }

        layer.Invalidate();
        return memento;
    }

    private void Apply(Mat image)
    {
        switch (this.action)
        {
            case "BinaryActionAddRectangle":
            case "PPhaseActionRectangle":
                Cv2.Rectangle(image, ToRect(this.rectangle), Foreground, -1);
                break;
            case "BinaryActionAddOval":
            case "PPhaseActionOval":
                Cv2.Ellipse(image, ToBox(this.rectangle), Foreground, -1);
                break;
            case "BinaryActionAddPolygon":
            case "PPhaseActionPolygon":
                FillPolygon(image, Foreground);
                break;
            case "BinaryActionConnectionLine":
                Cv2.Line(image, ToPoint(this.points[0]), ToPoint(this.points[1]), Foreground, this.connectionWidth);
                break;
            case "BinaryConnectionOval":
                Cv2.Ellipse(image, ToBox(this.rectangle), Foreground, this.connectionWidth);
                break;
            case "BinaryActionSplitLine":
                Cv2.Line(image, ToPoint(this.points[0]), ToPoint(this.points[1]), Background, this.segmentationWidth);
                break;
            case "BinaryActionSplitOval":
                Cv2.Ellipse(image, ToBox(this.rectangle), Background, this.segmentationWidth);
                break;
            case "BinaryActionDeleteOval":
                Cv2.Ellipse(image, ToBox(this.rectangle), Background, -1);
                break;
            case "BinaryActionDelete":
                if (this.points.Count == 1)
                {
                    using Mat objectMask = GetObjectMask(image, this.points[0], false);
                    image.SetTo(Background, objectMask);
                }
                else if (this.points.Count > 1)
                {
                    FillPolygon(image, Background);
                }
                else
                {
                    Cv2.Rectangle(image, ToRect(this.rectangle), Background, -1);
                }

                break;
            case "BinaryActionChoise":
            case "BinaryActionExtract":
                if (this.points.Count == 1)
                {
                    using Mat othersMask = GetObjectMask(image, this.points[0], true);
                    image.SetTo(Background, othersMask);
                }

                break;
            case "BinaryActionChoiseRectangle":
            case "BinaryActionChoiseOval":
            case "BinaryActionChoisePolygon":
                using (Mat outside = new(image.Size(), MatType.CV_8UC1, Scalar.All(255)))
                {
                    if (this.action == "BinaryActionChoiseRectangle")
                    {
                        Cv2.Rectangle(outside, ToRect(this.rectangle), Scalar.All(0), -1);
                    }
                    else if (this.action == "BinaryActionChoiseOval")
                    {
                        Cv2.Ellipse(outside, ToBox(this.rectangle), Scalar.All(0), -1);
                    }
                    else
                    {
                        FillPolygon(outside, Scalar.All(0));
                    }

                    image.SetTo(Background, outside);
                }

                break;
        }
    }

    /// <summary>
    /// The pixels of the object (8-connected light pixels) under the point, or, with others set,
    /// the light pixels of every other object; empty when the point is on the background.
    /// </summary>
    private static Mat GetObjectMask(Mat image, PointF point, bool others)
    {
        using Mat gray = new();
        using Mat light = new();
        using Mat labels = new();
        Cv2.CvtColor(image, gray, ColorConversionCodes.BGRA2GRAY);
        Cv2.Threshold(gray, light, 127, 255, ThresholdTypes.Binary);
        Cv2.ConnectedComponents(light, labels, PixelConnectivity.Connectivity8, MatType.CV_32S);

        Mat mask = new(image.Size(), MatType.CV_8UC1, Scalar.All(0));
        int x = (int)Math.Floor(point.X);
        int y = (int)Math.Floor(point.Y);

        if (x < 0 || y < 0 || x >= image.Width || y >= image.Height)
        {
            return mask;
        }

        int label = labels.At<int>(y, x);

        if (label == 0)
        {
            return mask;
        }

        Cv2.InRange(labels, new Scalar(label), new Scalar(label), mask);

        if (others)
        {
            Cv2.BitwiseNot(mask, mask);
            Cv2.BitwiseAnd(mask, light, mask);
        }

        return mask;
    }

    private void FillPolygon(Mat image, Scalar color)
    {
        if (this.points.Count >= 3)
        {
            Cv2.FillPoly(image, [this.points.Select(ToPoint).ToArray()], color);
        }
    }

    private static OpenCvSharp.Point ToPoint(PointF point) => new((int)Math.Round(point.X), (int)Math.Round(point.Y));

    private static Rect ToRect(RectangleF rectangle) => new((int)Math.Round(rectangle.X), (int)Math.Round(rectangle.Y), (int)Math.Round(rectangle.Width), (int)Math.Round(rectangle.Height));

    private static RotatedRect ToBox(RectangleF rectangle)
    {
        return new RotatedRect(new Point2f(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2), new Size2f(rectangle.Width, rectangle.Height), 0);
    }
}
