/*
 * Measures one contour's shape, size, color and gray values on demand, caching each result in a
 * field that starts at -1 as its "not yet computed" mark. Lengths are scaled by rule and areas by
 * rule squared, while ratios and pixel centers are left unscaled. Several getters fill sibling
 * fields in the same pass, so reading one property also caches the others. The caller must set
 * contours, rule and the needed images (binarizationMatGray, hole, matGray, mat, mats) before
 * reading a property. The rest of the file holds plain data models: XML-serialized debris
 * selection conditions and export lists, and per-phase color threshold ranges.
 */
using OpenCvSharp;
using PaintDotNet.Base.CommTool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PaintDotNet.Base.Functionodel
{
    public class ContoursAndRelatedInfo
    {
        public Point[] contours;
        public List<List<Point>> wholeContours;
        public HierarchyIndex hierarchyIndex;
        public double rule;
        public int index;
        public double area = -1;
        public double areaRatio = -1;
        public double perimeter = -1;
        public double longAxis = -1;
        public double shortAxis = -1;
        public int centerX = -1;
        public int centerY = -1;
        public double inclinationAngle = -1;
        public double objectAppearance = -1;
        public int height = -1;
        public int width = -1;
        public double aspectRatio = -1;
        public Mat mat;
        public Mat matGray;
        public Mat binarizationMatGray;
        public Mat[] mats;
        public Mat hole;
        public double redDensity = -1;
        public double greenDensity = -1;
        public double blueDensity = -1;
        public double majorAxis = -1;
        public double minorAxis = -1;
        public float circumcircleDiameter = -1;
        public double nodularity = -1;
        public double equalCircleDiameter = -1;
        public int maxCaliperDiameter = -1;
        public int minCaliperDiameter = -1;
        public int avgCaliperDiameter = -1;
        public double maxGray = -1;
        public double minGray = -1;
        public double avgGray = -1;
        public double fiberLength = -1;
        public double fillArea = -1;
        public double waistDepth = -1;
        public double waistDepthShort = -1;
        public List<int> vs;
        public List<Point[]> plist;
        public Point[] points_max;
        public Point[] points_min;

        /// <summary>
        /// Counts pixels by flood-filling binarizationMatGray with 0 from the first contour point
        /// using 8-connectivity, so the count is the region connected to that point, and the image
        /// is changed in the process. The cached value stays in pixels and is scaled on each read:
        /// 200 px with rule 0.5 returns 50.
        /// </summary>
        public double Area
        {
            get
            {
                if (area == -1)
                {
                    if (contours != null && contours.Length > 0)
                    {
                        Rect _;
                        area = Cv2.FloodFill(binarizationMatGray, contours[0], new Scalar(0, 0, 0, 0), out _, null, null, FloodFillFlags.Link8);
                    }

                }
                return area * rule * rule;
            }
        }

        /// <summary>
        /// Both Area and the minimum rotated rectangle are scaled by rule squared, so the units
        /// cancel: 80 px inside a 10×10 rectangle gives 0.8. The cached value is left uncapped, but
        /// the returned value is capped at 1.
        /// </summary>
        public double AreaRatio
        {
            get
            {
                if (areaRatio == -1)
                {
                    RotatedRect min_rect = Cv2.MinAreaRect(contours);
                    areaRatio = Area / (min_rect.Size.Width * min_rect.Size.Height * rule * rule);
                }
                return areaRatio > 1 ? 1 : areaRatio;
            }
        }

        /// <summary>
        /// Uses the number of contour points as the pixel perimeter, so 40 points with rule 0.5
        /// return 20.
        /// </summary>
        public double Perimeter
        {
            get
            {
                if (perimeter == -1)
                {
                    perimeter = contours.Length;
                }
                return perimeter * rule;
            }
        }

        /// <summary>
        /// Takes the larger side of the minimum-area rotated rectangle and caches the smaller side
        /// into shortAxis in the same pass, so ShortAxis can reuse it.
        /// </summary>
        public double LongAxis
        {
            get
            {
                if (longAxis == -1)
                {
                    RotatedRect min_rect = Cv2.MinAreaRect(contours);
                    longAxis = min_rect.Size.Width > min_rect.Size.Height ? min_rect.Size.Width : min_rect.Size.Height;
                    shortAxis = min_rect.Size.Width < min_rect.Size.Height ? min_rect.Size.Width : min_rect.Size.Height;
                }
                return longAxis * rule;
            }
        }

        /// <summary>
        /// Mirror of LongAxis: one MinAreaRect call fills both axis fields.
        /// </summary>
        public double ShortAxis
        {
            get
            {
                if (shortAxis == -1)
                {
                    RotatedRect min_rect = Cv2.MinAreaRect(contours);
                    longAxis = min_rect.Size.Width > min_rect.Size.Height ? min_rect.Size.Width : min_rect.Size.Height;
                    shortAxis = min_rect.Size.Width < min_rect.Size.Height ? min_rect.Size.Width : min_rect.Size.Height;
                }
                return shortAxis * rule;
            }
        }

        /// <summary>
        /// Returns the bounding-rectangle center in unscaled pixels using integer division: X=10
        /// with Width=5 gives 12. CenterY is cached in the same pass.
        /// </summary>
        public int CenterX
        {
            get
            {
                if (centerX == -1)
                {
                    Rect rec = Cv2.BoundingRect(contours);
                    centerX = rec.X + rec.Width / 2;
                    centerY = rec.Y + rec.Height / 2;

                }
                return centerX;
            }
        }

        /// <summary>
        /// Tests centerX rather than centerY, so one BoundingRect call serves both center
        /// properties.
        /// </summary>
        public int CenterY
        {
            get
            {
                if (centerX == -1)
                {
                    Rect rec = Cv2.BoundingRect(contours);
                    centerX = rec.X + rec.Width / 2;
                    centerY = rec.Y + rec.Height / 2;
                }
                return centerY;
            }
        }

        /// <summary>
        /// FitEllipse needs at least five points, so for shorter contours the angle falls back to 0
        /// and the appearance to 1. Otherwise the fitted ellipse's angle is cached, and
        /// ObjectAppearance is cached as a side effect.
        /// </summary>
        public double InclinationAngle
        {
            get
            {
                if (inclinationAngle == -1)
                {
                    if (contours.Length >= 5)
                    {
                        RotatedRect ellipseAppearance = Cv2.FitEllipse(contours);
                        objectAppearance = Math.Round(ellipseAppearance.Size.Width, 10) /
                                  ellipseAppearance.Size.Height;
                        inclinationAngle = ellipseAppearance.Angle;
                    }
                    else
                    {
                        objectAppearance = 1;
                        inclinationAngle = 0;
                    }
                }
                return inclinationAngle;
            }
        }

        /// <summary>
        /// The ellipse's width, rounded to 10 decimals, divided by its height: a fitted 6×3 ellipse
        /// gives 2. The inclination angle is cached alongside it.
        /// </summary>
        public double ObjectAppearance
        {
            get
            {
                if (objectAppearance == -1)
                {
                    if (contours.Length >= 5)
                    {
                        RotatedRect ellipseAppearance1 = Cv2.FitEllipse(contours);
                        objectAppearance = Math.Round(ellipseAppearance1.Size.Width, 10) /
                                      ellipseAppearance1.Size.Height;
                        inclinationAngle = ellipseAppearance1.Angle;
                    }
                    else
                    {
                        objectAppearance = 1;
                        inclinationAngle = 0;
                    }
                }
                return objectAppearance;
            }
        }

        /// <summary>
        /// Bounding-rectangle height scaled by rule; width and aspectRatio are cached in the same
        /// call.
        /// </summary>
        public double Height
        {
            get
            {
                if (height == -1)
                {
                    Rect rec = Cv2.BoundingRect(contours);
                    height = rec.Height;
                    width = rec.Width;
                    aspectRatio = width / (height * 1.0);
                }
                return height * rule;
            }
        }

        public double Width
        {
            get
            {
                if (width == -1)
                {
                    Rect rec = Cv2.BoundingRect(contours);
                    height = rec.Height;
                    width = rec.Width;
                    aspectRatio = width / (height * 1.0);
                }
                return width * rule;
            }
        }

        /// <summary>
        /// Width over height of the bounding rectangle as an unscaled ratio; multiplying by 1.0
        /// forces floating division, so 30×10 gives 3 rather than an integer result.
        /// </summary>
        public double AspectRatio
        {
            get
            {
                if (aspectRatio == -1)
                {
                    Rect rec = Cv2.BoundingRect(contours);
                    height = rec.Height;
                    width = rec.Width;
                    aspectRatio = width / (height * 1.0);
                }
                return aspectRatio;
            }
        }

        /// <summary>
        /// Despite the name, each density is the maximum channel value inside the contour. hole is
        /// reset and the contour polygons are filled with 255 to form the mask, then mats[0], [1]
        /// and [2] are read as blue, green and red. All three fields are cached together, and only
        /// for 8-bit 3- or 4-channel images; any other type leaves the value at -1.
        /// </summary>
        public double RedDensity
        {
            get
            {
                if (redDensity == -1)
                {
                    if (mat != null)
                    {
                        if (mat.Type() == MatType.CV_8UC3 || mat.Type() == MatType.CV_8UC4)
                        {
                            double nouse;
                            hole.SetTo(Scalar.All(-1));
                            Cv2.FillPoly(hole, wholeContours, Scalar.All(255));
                            Cv2.MinMaxIdx(mats[0], out nouse, out blueDensity, new int[1], new int[1], hole);
                            Cv2.MinMaxIdx(mats[1], out nouse, out greenDensity, new int[1], new int[1], hole);
                            Cv2.MinMaxIdx(mats[2], out nouse, out redDensity, new int[1], new int[1], hole);
                        }

                    }
                }

                return redDensity;
            }
        }

        /// <summary>
        /// Shares the mask and the three-channel pass with RedDensity, so whichever density is read
        /// first caches all three.
        /// </summary>
        public double GreenDensity
        {
            get
            {
                if (greenDensity == -1)
                {
                    if (mat != null)
                    {

                        if (mat.Type() == MatType.CV_8UC3 || mat.Type() == MatType.CV_8UC4)
                        {
                            double nouse;
                            hole.SetTo(Scalar.All(-1));
                            Cv2.FillPoly(hole, wholeContours, Scalar.All(255));
                            Cv2.MinMaxIdx(mats[0], out nouse, out blueDensity, new int[1], new int[1], hole);
                            Cv2.MinMaxIdx(mats[1], out nouse, out greenDensity, new int[1], new int[1], hole);
                            Cv2.MinMaxIdx(mats[2], out nouse, out redDensity, new int[1], new int[1], hole);
                        }
                    }
                }

                return greenDensity;
            }
        }

        /// <summary>
        /// Same combined pass as the other two densities; mats[0] supplies blue because the
        /// channels are in BGR order.
        /// </summary>
        public double BlueDensity
        {
            get
            {
                if (blueDensity == -1)
                {
                    if (mat != null)
                    {
                        if (mat.Type() == MatType.CV_8UC3 || mat.Type() == MatType.CV_8UC4)
                        {
                            double nouse;
                            hole.SetTo(Scalar.All(-1));
                            Cv2.FillPoly(hole, wholeContours, Scalar.All(255));
                            Cv2.MinMaxIdx(mats[0], out nouse, out blueDensity, new int[1], new int[1], hole);
                            Cv2.MinMaxIdx(mats[1], out nouse, out greenDensity, new int[1], new int[1], hole);
                            Cv2.MinMaxIdx(mats[2], out nouse, out redDensity, new int[1], new int[1], hole);
                        }
                    }
                }

                return blueDensity;

            }
        }

        /// <summary>
        /// Half of LongAxis, which is already scaled, so no second rule factor is applied.
        /// </summary>
        public double MajorAxis
        {
            get
            {
                if (majorAxis == -1)
                {
                    majorAxis = LongAxis / 2.0;
                }
                return majorAxis;
            }
        }

        /// <summary>
        /// Half of the already scaled ShortAxis.
        /// </summary>
        public double MinorAxis
        {
            get
            {
                if (minorAxis == -1)
                {
                    minorAxis = ShortAxis / 2.0;
                }
                return minorAxis;
            }
        }

        /// <summary>
        /// Uses the minimum enclosing circle, and for contours over 500 points runs it on the
        /// convex hull first; this gives the same circle from fewer points. Nodularity, the area
        /// over the circle's area, is cached in the same pass.
        /// </summary>
        public float CircumcircleDiameter
        {
            get
            {
                if (circumcircleDiameter == -1)
                {
                    Point2f center;
                    float radius;
                    if (contours.Length > 500)
                    {
                        Cv2.MinEnclosingCircle(Cv2.ConvexHull(contours, true), out center, out radius);
                    }
                    else
                    {
                        Cv2.MinEnclosingCircle(contours, out center, out radius);
                    }
                    circumcircleDiameter = radius * 2;
                    nodularity = Area / (Math.PI * radius * radius * rule * rule);
                }
                return (float)(circumcircleDiameter * rule);
            }
        }



        /// <summary>
        /// Both Area and the circle area are scaled by rule squared, so the ratio has no units:
        /// 78.5 px inside a radius-5 circle gives about 1.0. The returned value is capped at 1.
        /// </summary>
        public double Nodularity
        {
            get
            {
                if (nodularity == -1)
                {
                    Point2f center;
                    float radius;
                    if (contours.Length > 500)
                    {
                        Cv2.MinEnclosingCircle(Cv2.ConvexHull(contours, true), out center, out radius);
                    }
                    else
                    {
                        Cv2.MinEnclosingCircle(contours, out center, out radius);
                    }
                    circumcircleDiameter = radius * 2;
                    nodularity = Area / (Math.PI * radius * radius * rule * rule);
                }
                return nodularity > 1 ? 1 : nodularity;
            }
        }

        /// <summary>
        /// Diameter of the circle with the same area. Area is already scaled, so an area of 100π
        /// returns 20 with no further rule factor.
        /// </summary>
        public double EqualCircleDiameter
        {
            get
            {
                if (equalCircleDiameter == -1)
                {
                    equalCircleDiameter = Math.Sqrt(Area / Math.PI) * 2;
                }
                return equalCircleDiameter;
            }
        }

        /// <summary>
        /// Holds the caliper widths from BasicCalculationHelper.GetCaliperDiameter; WaistDepth
        /// indexes into this list after a caliper property has filled it.
        /// </summary>
        public List<int> Vs { get => vs; set => vs = value; }

        /// <summary>
        /// One helper call fills vs and plist, then caches the max, the min and the truncated
        /// average: {10,12,15} gives 15, 10 and 12.
        /// </summary>
        public double MaxCaliperDiameter
        {
            get
            {
                if (maxCaliperDiameter == -1)
                {
                    vs = BasicCalculationHelper.GetCaliperDiameter(contours, hierarchyIndex, out plist);
                    maxCaliperDiameter = vs.Max();
                    avgCaliperDiameter = (int)vs.Average();
                    minCaliperDiameter = vs.Min();
                }

                return maxCaliperDiameter * rule;
            }
        }

        /// <summary>
        /// Shares the caliper pass with the other two caliper properties; WaistDepth reads this
        /// first to ensure vs and plist are filled.
        /// </summary>
        public double MinCaliperDiameter
        {
            get
            {
                if (minCaliperDiameter == -1)
                {
                    vs = BasicCalculationHelper.GetCaliperDiameter(contours, hierarchyIndex, out plist);
                    maxCaliperDiameter = vs.Max();
                    avgCaliperDiameter = (int)vs.Average();
                    minCaliperDiameter = vs.Min();
                }

                return minCaliperDiameter * rule;
            }
        }

        /// <summary>
        /// The average is truncated to int before scaling, so 12.9 px becomes 12.
        /// </summary>
        public double AvgCaliperDiameter
        {
            get
            {
                if (avgCaliperDiameter == -1)
                {
                    vs = BasicCalculationHelper.GetCaliperDiameter(contours, hierarchyIndex, out plist);
                    maxCaliperDiameter = vs.Max();
                    avgCaliperDiameter = (int)vs.Average();
                    minCaliperDiameter = vs.Min();
                }

                return avgCaliperDiameter * rule;
            }
        }

        /// <summary>
        /// Masks matGray with the filled contour polygons and caches both the min and max gray in
        /// one MinMaxIdx call.
        /// </summary>
        public double MaxGray
        {
            get
            {
                if (maxGray == -1)
                {
                    hole.SetTo(Scalar.All(-1));
                    Cv2.FillPoly(hole, wholeContours, Scalar.All(255));
                    matGray.MinMaxIdx(out minGray, out maxGray, new int[1], new int[1], hole);
                }
                return maxGray;
            }
        }

        /// <summary>
        /// Same masked pass as MaxGray, caching both extremes.
        /// </summary>
        public double MinGray
        {
            get
            {
                if (minGray == -1)
                {
                    hole.SetTo(Scalar.All(-1));
                    Cv2.FillPoly(hole, wholeContours, Scalar.All(255));
                    matGray.MinMaxIdx(out minGray, out maxGray, new int[1], new int[1], hole);
                }
                return minGray;
            }
        }

        /// <summary>
        /// Takes the masked mean from MeanStdDev and converts it to 8-bit, so the result is an
        /// integer in 0..255. The local mat hides the field of the same name, and only the local is
        /// disposed.
        /// </summary>
        public double AvgGray
        {
            get
            {
                if (avgGray == -1)
                {
                    hole.SetTo(Scalar.All(-1));
                    Cv2.FillPoly(hole, wholeContours, Scalar.All(255));
                    Mat mat = new Mat();
                    Cv2.MeanStdDev(matGray, mat, new Mat(), hole);
                    mat.ConvertTo(mat, MatType.CV_8UC1);
                    avgGray = mat.At<byte>(0, 0);
                    mat.Dispose();
                }
                return avgGray;
            }
        }

        /// <summary>
        /// Not cached and recomputed on each read from the scaled Perimeter and Area: with P=10,
        /// A=6 and rule 1 it gives (10+√196)/4 = 6.
        /// </summary>
        public double FiberLength
        {
            get
            {
                return rule * (Perimeter + Math.Sqrt(Perimeter * Perimeter + 16 * Area)) / 4;
            }
        }

        /// <summary>
        /// Fills the outer contour polygon into the cleared hole, flood-fills it from the first
        /// contour point to count its pixels, then subtracts Area. The difference is the area
        /// enclosed but not counted in Area: 120 px filled minus 100 px of Area with rule 1 gives
        /// 20.
        /// </summary>
        public double FillArea
        {
            get
            {
                if (fillArea == -1)
                {
                    hole.SetTo(Scalar.All(-1));
                    List<List<Point>> plist1 = new List<List<Point>>();
                    plist1.Add(contours.ToList());
                    Cv2.FillPoly(hole, plist1, new Scalar(255, 255, 255, 0));
                    Rect rect;
                    int area2 = Cv2.FloodFill(hole, contours[0], new Scalar(0, 0, 0, 0), out rect, null, null, FloodFillFlags.Link8);
                    fillArea = area2 * rule * rule - Area;
                }
                return fillArea;
            }
        }

        /// <summary>
        /// Requires a positive minimum caliper; that read also fills vs and plist. The point pairs
        /// for the first maximum and minimum widths are rotated about the moment centroid by -5 ×
        /// index degrees, so index 3 gives -15.
        /// </summary>
        public double WaistDepth
        {
            get
            {
                if (waistDepth == -1)
                {
                    if (MinCaliperDiameter > 0)
                    {
                        points_max = new Point[2];
                        points_min = new Point[2];
                        int max = vs.Max();
                        int min = vs.Min();
                        int maxIndex = vs.FindIndex(a => a == max);
                        int minIndex = vs.FindIndex(a => a == min);
                        var p = Cv2.Moments(contours);
                        double preX = p.M10 / p.M00;
                        double preY = p.M01 / p.M00;
                        try
                        {
                            points_max[0] = BasicCalculationHelper.GetPointAffinedPos(plist[maxIndex][0],
                                new Point(preX, preY), -5 * maxIndex);
                            points_max[1] = BasicCalculationHelper.GetPointAffinedPos(plist[maxIndex][1],
                                new Point(preX, preY), -5 * maxIndex);
                            points_min[0] = BasicCalculationHelper.GetPointAffinedPos(plist[minIndex][0],
                                new Point(preX, preY), -5 * minIndex);
                            points_min[1] = BasicCalculationHelper.GetPointAffinedPos(plist[minIndex][1],
                                new Point(preX, preY), -5 * minIndex);
                            //on max side calu the point of vertical
                            double zhongjianx = (points_max[0].X + points_max[1].X) / 2;
                            double zhongjiany = (points_max[0].Y + points_max[1].Y) / 2;
                            System.Drawing.Point P1 = BasicCalculationHelper.GetAnglePoint(new System.Drawing.Point(points_max[0].X, points_max[0].Y), new System.Drawing.Point((int)zhongjianx, (int)zhongjiany), 90);
                            System.Drawing.Point P2 = BasicCalculationHelper.GetAnglePoint(new System.Drawing.Point(points_max[1].X, points_max[1].Y), new System.Drawing.Point((int)zhongjianx, (int)zhongjiany), 90);
                            List<System.Drawing.Point> results = BasicCalculationHelper.CalcExtensionCord(P1, P2);

                            P1 = results[0];
                            P2 = results[1];
                            List<System.Drawing.Point> pp = new List<System.Drawing.Point>();
                            // Walks the pixels of that segment over mat and keeps those within 1
                            // px of the contour edge. The helper turns these edge crossings into a
                            // pixel distance, which is then scaled.
                            LineIterator lineIterator = new LineIterator(mat, new Point(P1.X, P1.Y), new Point(P2.X, P2.Y));
                            foreach (LineIterator.Pixel pixel in lineIterator)
                            {
                                var pt = pixel.Pos;
                                if (Math.Abs(Cv2.PointPolygonTest(contours, pt, true)) < 1)
                                {
                                    pp.Add(new System.Drawing.Point(pt.X, pt.Y));
                                }
                            }
                            waistDepth = BasicCalculationHelper.GetLeftAndRightOrTopAndBottomPoint(pp) * rule;
                        }
                        catch (Exception)
                        {
                            waistDepth = 0;
                        }
                    }
                    else
                    {
                        waistDepth = 0;
                    }
                }

                return waistDepth;
            }
        }

        public double WaistDepthShort
        {
            get
            {
                if (waistDepthShort == -1)
                {
                    // Minimum caliper width minus waist depth; a negative value is cached as is
                    // but returned as 0.
                    waistDepthShort = MinCaliperDiameter - WaistDepth;
                }
                return waistDepthShort < 0 ? 0 : waistDepthShort;
            }
        }
    }


    /// <summary>
    /// XML root ROOT: a list of named selection items, each holding a list of conditions.
    /// </summary>
    [XmlRoot("ROOT")]
    public class DebrisSelectionModel
    {
        [XmlArray("debrisSelectionList")]
        public List<DebrisSelection> debrisSelectionList { get; set; }

        public class DebrisSelection
        {
            [XmlElement("itemName")]
            public string itemName { get; set; }
            [XmlArray("conditionList")]
            public List<Condition> conditionList { get; set; }
        }

        /// <summary>
        /// One condition: a name, an integer judge code, a numeric operand and an integer join
        /// code, each serialized as its own element.
        /// </summary>
        public class Condition
        {
            [XmlElement("conditionName")]
            public string conditionName { get; set; }
            [XmlElement("judgeCondition")]
            public int judgeCondition { get; set; }
            [XmlElement("conditionNum")]
            public double conditionNum { get; set; }
            [XmlElement("joinCondition")]
            public int joinCondition { get; set; }
        }
    }


    /// <summary>
    /// XML root ROOT pairing a list of picture names with one rule setting.
    /// </summary>
    [XmlRoot("ROOT")]
    public class ZipXmlModel
    {
        public List<PicName> picNameList { get; set; }
        public SettingModel.PicConfigModel.Rule rule { get; set; }

        public class PicName
        {
            public string name { get; set; }
        }
    }

    /// <summary>
    /// One export block: a tag, a picture name and rows of string cells.
    /// </summary>
    public class ExportProjectModel
    {
        public string tagName { get; set; }
        public string picName { get; set; }
        public List<List<string>> dataList { get; set; }
    }

    /// <summary>
    /// One phase: name, position, display color, image and selection flag, plus min/max bounds for
    /// the B, G, R and H, L, S channels. rgborhls defaults to 1 and all bounds default to 0.
    /// </summary>
    public class PhaseModel
    {
        public string name;
        public int position;
        public int color; //标识颜色
        public Mat mat;
        public bool choise;
        public int rgborhls = 1;
        public int minB = 0;
        public int maxB = 0;
        public int minG = 0;
        public int maxG = 0;
        public int minR = 0;
        public int maxR = 0;
        public int minH = 0;
        public int maxH = 0;
        public int minL = 0;
        public int maxL = 0;
        public int minS = 0;
        public int maxS = 0;
    }

    /// <summary>
    /// One phase-picking step: the target phase index, a sample point, a color deviation, and the
    /// same channel bounds; wholeorsingle and rgborhls default to 1.
    /// </summary>
    public class MultiPhaseStepModel
    {
        public int currentPhase;
        public System.Drawing.Point point;
        public int deviation; //色偏移值
        public int wholeorsingle = 1;
        public int rgborhls = 1;
        public int minB = 0;
        public int maxB = 0;
        public int minG = 0;
        public int maxG = 0;
        public int minR = 0;
        public int maxR = 0;
        public int minH = 0;
        public int maxH = 0;
        public int minL = 0;
        public int maxL = 0;
        public int minS = 0;
        public int maxS = 0;
    }

    /// <summary>
    /// Pairs a phase with a start and end color value.
    /// </summary>
    public class MutiPolyphaseModel
    {
        public PhaseModel Model { get; set; }

        public int ColorStart { get; set; }
        public int ColorEnd { get; set; }
    }
}
