/*
 * Static geometry helpers for measuring shapes in images: distances between points, rotation about
 * a center, angles between rays, perpendicular feet, line intersections, polygon perimeter and
 * area, the length of a smooth curve through points, and contour measures built on OpenCvSharp
 * moments, enclosing circles, ellipse fits and contour hierarchies. The methods keep no mutable
 * state. Only curveLength shares the static tables A and B, through its helper Px. pointToLine and
 * GetLeftAndRightOrTopAndBottomPoint build on the rounding GetDistance overload.
 * GetCaliperDiameter rotates a contour with GetPointAffinedPos and measures each copy with
 * GetLeftAndRightDistance, which also records the extreme points. Several methods answer
 * degenerate input with 0 or (0,0) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OpenCvSharp;


namespace PaintDotNet.Base.CommTool
{
    /// <summary>
    /// All members are static, so the class is used without creating an instance.
    /// </summary>
    public class BasicCalculationHelper
    {
        /// <summary>
        /// 计算两个点的距离
        /// </summary>
        public static double GetDistance(System.Drawing.Point startPoint, System.Drawing.Point endPoint, int digit)
        {
            long pX;
            long pY;
            double distance;            //两点之间的距离
            try
            {
                pX = Math.Abs(endPoint.X - startPoint.X);
                pY = Math.Abs(endPoint.Y - startPoint.Y);
                // The squares are summed as long, so large pixel offsets do not overflow int; from
                // (0,0) to (3,4) with digit 2 the result is 5.
                distance = Math.Round(Math.Sqrt(pX * pX + pY * pY), digit);
            }
            catch (Exception e)
            {
                // Math.Round throws when digit is outside 0 to 15, and that failure comes back as
                // a distance of 0.
                distance = 0;
            }
            return distance;
        }

        /// <summary>
        /// 计算两个点的距离
        /// </summary>
        public static double GetDistance(PointF startPoint, PointF endPoint)
        {
            float pX;
            float pY;
            double distance;            //两点之间的距离
            try
            {
                pX = Math.Abs(endPoint.X - startPoint.X);
                pY = Math.Abs(endPoint.Y - startPoint.Y);
                // Unlike the other overloads, the offsets stay fractional and the distance is not
                // rounded.
                distance = Math.Sqrt(pX * pX + pY * pY);
            }
            catch (Exception e)
            {
                distance = 0;
            }
            return distance;
        }
        /// <summary>
        /// 计算两个点的距离
        /// </summary>
        public static double GetDistance(PointF startPoint, PointF endPoint, int digit)
        {
            long pX;
            long pY;
            double distance;            //两点之间的距离
            try
            {
                // Each offset is truncated to an int before squaring, so fractions are dropped:
                // from (0,0) to (1.9, 2.9) the offsets are 1 and 2, giving about 2.24 before
                // rounding to digit places.
                pX = Math.Abs((int)(endPoint.X - startPoint.X));
                pY = Math.Abs((int)(endPoint.Y - startPoint.Y));
                distance = Math.Round(Math.Sqrt(pX * pX + pY * pY), digit);
            }
            catch (Exception e)
            {
                // As in the Point overload, a digit outside 0 to 15 makes Math.Round throw and
                // yields 0.
                distance = 0;
            }
            return distance;
        }
        /// <summary>
        /// 计算点到轴心旋转的任何角度
        /// </summary>
        public static OpenCvSharp.Point GetPointAffinedPos(OpenCvSharp.Point src, OpenCvSharp.Point center, double angle)
        {
            OpenCvSharp.Point point;
            // The rotation is applied to the offsets from center, and the center is added back
            // afterwards.
            int x = src.X - center.X;
            int y = src.Y - center.Y;
            // angle is in radians, since it goes straight to Math.Cos and Math.Sin, and the turn
            // is opposite to GetAnglePoint's. Example: src (10,0), center (0,0), angle π/2 gives
            // (0,-10) after rounding to whole pixels.
            point.X = (int)Math.Round(x * Math.Cos(angle) + y * Math.Sin(angle) + center.X);
            point.Y = (int)Math.Round((0 - x) * Math.Sin(angle) + y * Math.Cos(angle) + center.Y);
            return point;
        }

        /// <summary>
        /// 获取最大直径
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static int GetLeftAndRightDistance(OpenCvSharp.Point[] points, List<OpenCvSharp.Point[]> plist)
        {
            // Both extremes start at the first point, so an empty array throws; strict comparisons
            // keep the first point found on ties.
            OpenCvSharp.Point leftIndex = points[0];
            OpenCvSharp.Point rightIndex = points[0];
            foreach (var item in points)
            {
                if (leftIndex.X > item.X)
                {
                    leftIndex = item;
                }
                if (rightIndex.X < item.X)
                {
                    rightIndex = item;
                }
            }
            // The extreme pair is appended to the caller's plist, so each call grows that list by
            // one entry.
            plist.Add(new OpenCvSharp.Point[] { leftIndex, rightIndex });
            // Only the horizontal extent is returned, not the straight distance between the two
            // points: X values 3, 9 and 1 give 8.
            return rightIndex.X - leftIndex.X;
        }

        /// <summary>
        /// 获取卡钳直径
        /// </summary>
        /// <param name="contours"></param>
        /// <param name="plist">转的路径</param>
        /// <returns></returns>
        public static List<int> GetCaliperDiameter(OpenCvSharp.Point[] contours, HierarchyIndex hierarchyIndex, out List<OpenCvSharp.Point[]> plist)
        {
            // plist is created here and filled by GetLeftAndRightDistance, one pair of extreme
            // points for each value added to valueSource.
            plist = new List<OpenCvSharp.Point[]>();
            List<int> valueSource = new List<int>();
            // Step between trial orientations; angle * i is passed to GetPointAffinedPos, which
            // uses it as radians.
            int angle = 5;
            // If M00 is zero the divisions below give NaN or infinity; only moment10 is tested for
            // NaN later.
            var moments = Cv2.Moments(contours); // 求图形的重心
            var moment10 = moments.M10 / moments.M00;
            var moment01 = moments.M01 / moments.M00;

            // 64 trials: i = 0 measures the contour as given, and i = 1 to 63 measure it rotated
            // about its centroid.
            for (int i = 0; i < 64; i++)
            {
                if (i == 0)
                {
                    // The unrotated width is always recorded, even for contours that fail the
                    // checks below.
                    valueSource.Add(GetLeftAndRightDistance(contours, plist));
                }
                else
                {
                    // Rotated widths are added only for contours with at least 5 points, no parent
                    // in the hierarchy and a defined centroid; any other contour yields a list
                    // with one value.
                    if (contours.Length >= 5 && hierarchyIndex.Parent == -1 && !double.IsNaN(moment10))
                    {
                        try
                        {
                            OpenCvSharp.Point[] psarr = new OpenCvSharp.Point[contours.Count()];
                            for (int j = 0; j < contours.Count(); j++)
                            {
                                // The centroid is converted to an integer point, and each contour
                                // point is rotated about it by angle * i.
                                psarr[j] = GetPointAffinedPos(contours[j], new OpenCvSharp.Point(moment10, moment01), angle * i);
                            }
                            valueSource.Add(GetLeftAndRightDistance(psarr, plist));
                        }
                        catch (Exception e)
                        {

                        }
                    }
                }
            }
            // The list holds between 1 and 64 widths in trial order, matched index by index with
            // the pairs in plist.
            return valueSource;
        }

        public static System.Drawing.PointF GetDropFeet(System.Drawing.PointF start, System.Drawing.PointF end, System.Drawing.PointF three)
        {
            System.Drawing.PointF result = new System.Drawing.PointF();
            // Slope of the line through start and end. A vertical line gives ±infinity; start
            // equal to end gives NaN, which falls into the general branch and produces NaN
            // coordinates.
            double num = (double)(end.Y - start.Y) / (double)(end.X - start.X);
            if (double.IsInfinity(num) || num == 0.0)
            {
                // Both infinite slopes mean a vertical line, so both branches put the foot at
                // start.X with the Y of three.
                if (num > 0.0)
                {
                    result.X = start.X;
                    result.Y = three.Y;
                }
                else if (num < 0.0)
                {
                    result.X = start.X;
                    result.Y = three.Y;
                }
                else
                {
                    // A zero slope is a horizontal line: the foot keeps three's X and takes
                    // start's Y.
                    result.Y = start.Y;
                    result.X = three.X;
                }
            }
            else
            {
                // Solves num*(x - start.X) + start.Y = -(x - three.X)/num + three.Y, where the
                // line meets the perpendicular through three. Example: start (0,0), end (1,1),
                // three (2,0) gives num 1, X 1 and then Y 1.
                result.X = (float)((num * (double)start.X + (double)three.X / num + (double)three.Y - (double)start.Y) / (1.0 / num + num));
                result.Y = (float)(-1.0 / num * (double)(result.X - three.X) + (double)three.Y);
            }
            return result;
        }
        public static System.Drawing.PointF GetDropFeet(System.Drawing.PointF start, double k, System.Drawing.PointF three)
        {
            System.Drawing.PointF result = new System.Drawing.PointF();
            // Works like the overload above, but the line is given by start and slope k; an
            // infinite k stands for a vertical line.
            double num = k;
            if (double.IsInfinity(num) || num == 0.0)
            {
                if (num > 0.0)
                {
                    result.X = start.X;
                    result.Y = three.Y;
                }
                else if (num < 0.0)
                {
                    result.X = start.X;
                    result.Y = three.Y;
                }
                else
                {
                    result.Y = start.Y;
                    result.X = three.X;
                }
            }
            else
            {
                result.X = (float)((num * (double)start.X + (double)three.X / num + (double)three.Y - (double)start.Y) / (1.0 / num + num));
                result.Y = (float)(-1.0 / num * (double)(result.X - three.X) + (double)three.Y);
            }
            return result;
        }



        /// <summary>
        /// 获取角度
        /// </summary>
        /// <param name="cen"></param>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static double Angle(System.Drawing.Point cen, System.Drawing.Point first, System.Drawing.Point second)
        {
            int n1x, n1y;
            // The signs of first's offset from cen pick a quadrant: x>0 and y>0 is 4, x>0 and y<0
            // is 1, x<0 and y<0 is 2, x<0 and y>0 is 3.
            n1x = first.X - cen.X;
            n1y = first.Y - cen.Y;
            // An offset of exactly zero on either axis leaves quadrant at 0, and the raw angle is
            // then returned without adjustment.
            int quadrant = 0;
            if (n1x > 0 && n1y > 0)
            {
                quadrant = 4;
            }
            else if (n1x > 0 && n1y < 0)
            {
                quadrant = 1;
            }
            else if (n1x < 0 && n1y < 0)
            {
                quadrant = 2;
            }
            else if (n1x < 0 && n1y > 0)
            {
                quadrant = 3;
            }

            double x = first.X - cen.X;
            double y = first.Y - cen.Y;


            double x1 = second.X - cen.X;
            double y1 = second.Y - cen.Y;
            double xy = x * x1 + y * y1;
            double sqrt_x_y = Math.Sqrt(x * x + y * y);
            double sqrt_x1_y1 = Math.Sqrt(x1 * x1 + y1 * y1);

            // Cosine of the angle between the rays cen→first and cen→second; a zero-length ray
            // divides by zero and ends as NaN.
            double cos = xy / (sqrt_x_y * sqrt_x1_y1);
            // Unsigned angle in degrees, from 0 to 180.
            var jiaodu = Math.Acos(cos) * 180 / Math.PI;
            // Each quadrant remaps the unsigned angle. Example: with cen (0,0), first (10,10) is
            // quadrant 4 and second (10,0) makes 45 degrees, so 90 - 45 returns 45; first (10,-10)
            // is quadrant 1 and returns 45 - 90 = -45.
            if (quadrant == 1)
                jiaodu -= 90;
            if (quadrant == 4)
                jiaodu = 90 - jiaodu;
            if (quadrant == 3)
                jiaodu += 90;
            if (quadrant == 2)
                jiaodu = 270 - jiaodu;
            // NaN, from a zero-length ray or a cosine pushed past ±1 by rounding, is reported as
            // 0.
            return double.IsNaN(jiaodu) ? 0 : jiaodu;
        }
        /// <summary>
        /// 获取角度
        /// </summary>
        /// <param name="cen"></param>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static double Angle(System.Drawing.PointF cen, PointF first, PointF second)
        {
            // A NaN center returns 0 before any arithmetic is done.
            if (double.IsNaN(cen.X) || double.IsNaN(cen.Y))
            {
                return 0;
            }
            int n1x, n1y;
            // The quadrant test truncates the offsets to int, so an offset between -1 and 1 counts
            // as zero and gives quadrant 0, while the angle below uses the full float offsets.
            n1x = (int)(first.X - cen.X);
            n1y = (int)(first.Y - cen.Y);
            int quadrant = 0;
            if (n1x > 0 && n1y > 0)
            {
                quadrant = 4;
            }
            else if (n1x > 0 && n1y < 0)
            {
                quadrant = 1;
            }
            else if (n1x < 0 && n1y < 0)
            {
                quadrant = 2;
            }
            else if (n1x < 0 && n1y > 0)
            {
                quadrant = 3;
            }

            double x = (double)(first.X - cen.X);
            double y = (double)(first.Y - cen.Y);


            double x1 = (double)(second.X - cen.X);
            double y1 = (double)(second.Y - cen.Y);
            double xy = x * x1 + y * y1;
            double sqrt_x_y = Math.Sqrt(x * x + y * y);
            double sqrt_x1_y1 = Math.Sqrt(x1 * x1 + y1 * y1);

            double cos = xy / (sqrt_x_y * sqrt_x1_y1);
            var jiaodu = Math.Acos(cos) * 180 / Math.PI;
            if (quadrant == 1)
                jiaodu -= 90;
            if (quadrant == 4)
                jiaodu = 90 - jiaodu;
            if (quadrant == 3)
                jiaodu += 90;
            if (quadrant == 2)
                jiaodu = 270 - jiaodu;
            return double.IsNaN(jiaodu) ? 0 : jiaodu;
        }

        public static double CalculateAngle(double P1X, double P1Y, double P2X, double P2Y, double P3X, double P3Y)
        {
            // numerator is the cross product of P1→P2 and P1→P3, and denominator is minus their
            // dot product.
            double numerator = P2Y * (P1X - P3X) + P1Y * (P3X - P2X) + P3Y * (P2X - P1X);
            double denominator = (P2X - P1X) * (P1X - P3X) + (P2Y - P1Y) * (P1Y - P3Y);
            double ratio = numerator / denominator;

            // Math.Atan keeps the result between -90 and 90 degrees, so after the sign flip this
            // is the angle at P1 from P1→P2 to P1→P3, folded into that range. Example: P1 (0,0),
            // P2 (1,0), P3 (1,1) gives ratio -1, then -45 degrees, then 45. A zero dot product
            // gives ±90, or NaN when the cross product is also zero.
            double angleRad = Math.Atan(ratio);
            double angleDeg = angleRad * 180 / Math.PI;
            return -angleDeg;
        }

        /// <summary>
        /// 旋转angle角度后point的位置
        /// </summary>
        /// <param name="point"></param>
        /// <param name="center"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static System.Drawing.Point GetAnglePoint(System.Drawing.Point point, System.Drawing.Point center, double angle)
        {
            System.Drawing.Point ap = new System.Drawing.Point();
            // angle arrives in degrees and is converted to radians here.
            angle = angle * Math.PI / 180.0;
            // Rotation by +angle about center; Convert.ToInt32 rounds half to even. Example:
            // (10,0) about (0,0) by 90 degrees gives (0,10).
            ap.X = Convert.ToInt32(((point.X - center.X) * Math.Cos(angle) - (point.Y - center.Y) * Math.Sin(angle)) + center.X);
            ap.Y = Convert.ToInt32(((point.X - center.X) * Math.Sin(angle) + (point.Y - center.Y) * Math.Cos(angle)) + center.Y);
            return ap;
        }
        public static double CalculateAngle(System.Drawing.PointF cen, PointF first, PointF second)
        {


            double x = (double)(first.X - cen.X);
            double y = (double)(first.Y - cen.Y);


            double x1 = (double)(second.X - cen.X);
            double y1 = (double)(second.Y - cen.Y);
            double xy = x * x1 + y * y1;
            double sqrt_x_y = Math.Sqrt(x * x + y * y);
            double sqrt_x1_y1 = Math.Sqrt(x1 * x1 + y1 * y1);

            double cos = xy / (sqrt_x_y * sqrt_x1_y1);
            // Unsigned angle from 0 to 180 degrees. A zero-length ray gives NaN, which this method
            // passes on instead of mapping it to 0.
            double jiaodu = Math.Acos(cos) * 180 / Math.PI;
            // The sign is negative when second has a smaller Y than first. Example: cen (0,0),
            // first (10,0), second (0,-10) gives -90.
            if (second.Y < first.Y)
                jiaodu = -jiaodu;
            return jiaodu;
        }
        public static PointF GetAnglePoint(PointF point, PointF center, double angle)// 旋转angle角度后point的位置
        {
            PointF ap = new PointF();
            angle = angle * Math.PI / 180.0;
            // The rotation is the same as in the Point overload, but the result stays float and is
            // not rounded.
            ap.X =(float)( ((point.X - center.X) * Math.Cos(angle) - (point.Y - center.Y) * Math.Sin(angle)) + center.X);
            ap.Y =(float)( ((point.X - center.X) * Math.Sin(angle) + (point.Y - center.Y) * Math.Cos(angle)) + center.Y);
            return ap;
        }
        /// <summary>
        /// 计算长宽比
        /// </summary>
        public static double CalcAspectRatio(OpenCvSharp.Point[] points)
        {
            // An empty array makes Min throw InvalidOperationException.
            var pointsarr = points.ToList();

            //求长宽比
            int minI = pointsarr.Min(a => a.X);
            int maxI = pointsarr.Max(a => a.X);
            int minJ = pointsarr.Min(a => a.Y);
            int maxJ = pointsarr.Max(a => a.Y);
            // height holds the X extent and width the Y extent, so the ratio is X span over Y
            // span: X from 0 to 20 and Y from 0 to 10 give 2.
            int height = maxI - minI;
            int width = maxJ - minJ;
            // A zero span on either axis returns 0 instead of an infinite or NaN ratio.
            if (height == 0 || width == 0) return 0;
            return (height * 1.0) / (width * 1.0);
        }
        /// <summary>
        /// 计算最长尺寸
        /// </summary>
        public static double CalcLongTrail(OpenCvSharp.Point[] points)
        {
            // Fewer than 5 points returns 0 without calling OpenCV.
            if (points.Length < 5) return 0;

            Point2f pcenter;
            float diameter = 0;
            // The out value named diameter receives the radius of the minimum enclosing circle, so
            // doubling it gives the circle's diameter.
            Cv2.MinEnclosingCircle(points, out pcenter, out diameter);
            return diameter * 2;
        }
        /// <summary>
        /// 两位小数上整
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double DecimalCeiling(double value)
        {
            // Math.Round rounds half to even by default.
            double result = Math.Round(value, 2);
            // If rounding went down, one hundredth is added: 1.231 rounds to 1.23 and becomes
            // 1.24. The sum is returned as it is, without the F2 round trip that DecimalFloor
            // uses.
            if (result < value)
            {
                result += Math.Pow(0.1, 2);
            }
            return result;
        }
        /// <summary>
        /// 两位小数下整
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double DecimalFloor(double value)
        {
            double result = Math.Round(value, 2);
            // If rounding went up, one hundredth is subtracted: 1.239 rounds to 1.24 and becomes
            // 1.23.
            if (result > value)
            {
                result -= Math.Pow(0.1, 2);
            }
            // Formatting to two decimals and parsing back drops the binary residue left by the
            // subtraction.
            return Double.Parse(result.ToString("F2"));
        }
        /// <summary>
        /// 最长椭圆尺寸-这是矩形
        /// </summary>
        public static double CalcLongTrailEllipse(OpenCvSharp.Point[] points)
        {
            // Cv2.FitEllipse needs at least 5 points, so smaller contours return 0.
            if (points.Length < 5) return 0;

            var varellipses = Cv2.FitEllipse(points);
            // Returns the longer side of the fitted ellipse's box, which is its major axis length.
            return varellipses.Size.Height > varellipses.Size.Width ? varellipses.Size.Height : varellipses.Size.Width;
        }
        public static double curveLength(PointF[] mLeafPt)
        {
            // Null or a single point has no length.
            if (mLeafPt == null || mLeafPt.Length <= 1)
            {
                return 0;
            }
            int k = mLeafPt.Length;
            PointF startPt = mLeafPt[0];
            PointF endPt = mLeafPt[k - 1];
            // 为了实现叶片过起始点和终点的参数方程，对数据点作偏移后进行Catmull-Rom params
            PointF[] tmp = new PointF[k + 2];
            // The first and last points are repeated, so every segment between neighbours in
            // mLeafPt has four control points, tmp[p] to tmp[p+3]. With three points tmp is P0,
            // P0, P1, P2, P2, and the two segments use tmp[0..3] and tmp[1..4].
            tmp[0] = startPt;  // 在数据点首部插入起始点
            tmp[tmp.Length - 1] = endPt; // 在数据点尾部添加终点
            for (int i = 1; i < tmp.Length - 1; i++)
            {
                tmp[i] = mLeafPt[i - 1];
            }
            double a = 0f, b = 0.5f;
            // u runs from 0 to 0.5 in 8 equal steps, giving 9 samples per segment.
            double step = (b - a) / 8;
            double v = 0;
            // One pass per segment, k - 1 passes in all.
            for (int p = 0; p < k - 1; p++)
            {
                double g = 0;
                for (int j = 0; j <= 8; j++)
                {
                    double u = a + j * step;
                    // Px gives the rate of change of one coordinate at u, so the hypotenuse below
                    // is the speed along the segment.
                    double px = Px(tmp[p].X, tmp[p + 1].X, tmp[p + 2].X, tmp[p + 3].X, u);
                    double py = Px(tmp[p].Y, tmp[p + 1].Y, tmp[p + 2].Y, tmp[p + 3].Y, u);
                    double lineLen = Math.Sqrt(px * px + py * py);
                    // Each sampled speed is weighted by the matching entry of B.
                    g += B[j] * lineLen;
                }
                // Scaling by step and A turns the weighted sum into the segment's length, which is
                // added to the total.
                g *= step * A;
                v += g;
            }
            return v;
        }
        /// <summary>
        /// Scale factor applied to each segment's weighted sum in curveLength.
        /// </summary>
        static double A = 0.0002821869566105306;
        /// <summary>
        /// Nine sample weights, one for each u from 0 to 0.5 in steps of 1/16; the table is
        /// symmetric around its middle entry.
        /// </summary>
        static int[] B = new int[] { 989, 5888, -928, 10496, -4540, 10496, -928, 5888, 989 };
        /// <summary>
        /// Derivative with respect to u of a uniform Catmull-Rom segment with control points p1 to
        /// p4, written with t = 2u, so that u from 0 to 0.5 covers the whole stretch from p2 to p3.
        /// </summary>
        private static double Px(float p1, float p2, float p3, float p4, double t)
        {
            return (-12 * t * t + 8 * t - 1) * p1 + (36 * t * t - 20 * t) * p2 + (-36 * t * t + 16 * t + 1) * p3 + (12 * t * t - 4 * t) * p4;
        }
        public static double AngleText(System.Drawing.PointF cen, PointF first, PointF second)
        {


            double x = first.X - cen.X;
            double y = first.Y - cen.Y;


            double x1 = second.X - cen.X;
            double y1 = second.Y - cen.Y;
            double xy = x * x1 + y * y1;
            double sqrt_x_y = Math.Sqrt(x * x + y * y);
            double sqrt_x1_y1 = Math.Sqrt(x1 * x1 + y1 * y1);

            // Unsigned angle between the two rays, with no sign or quadrant adjustment; a
            // zero-length ray gives NaN.
            double cos = xy / (sqrt_x_y * sqrt_x1_y1);
            // A truncated constant is used in place of Math.PI, so results can differ from the
            // other angle methods in far decimal places.
            return Math.Acos(cos) * 180 / 3.1415926535897;
        }

        /// <summary>
        /// 计算点到直线的距离
        /// </summary>
        /// <param name="point1">直线的一点</param>
        /// <param name="point2">直线的另一点</param>
        /// <param name="point3">点</param>
        /// <returns></returns>
        public static double pointToLine(System.Drawing.Point point1, System.Drawing.Point point2, System.Drawing.Point point3)
        {
            double space = 0;
            double a, b, c;
            // Side lengths of the triangle point1, point2, point3, each rounded to 7 digits.
            a = GetDistance(point1, point2, 7); // 线段的长度
            b = GetDistance(point1, point3, 7); // (x1,y1)到点的距离
            c = GetDistance(point2, point3, 7); // (x2,y2)到点的距离
            // A point lying on either end of the segment has distance 0.
            if (c <= 0.000001 || b <= 0.000001)
            {
                space = 0;
                return space;
            }
            // A segment of zero length reduces to the distance from the point to point1.
            if (a <= 0.000001)
            {
                space = b;
                return space;
            }
            // An obtuse or right angle at point1 puts the perpendicular foot outside the segment,
            // so point1 is the nearest point: point1 (0,0), point2 (4,0), point3 (-3,4) returns 5.
            // The result is therefore the distance to the segment, not to the infinite line.
            if (c * c >= a * a + b * b)
            {
                space = b;
                return space;
            }
            // Likewise, an obtuse or right angle at point2 returns the distance to point2.
            if (b * b >= a * a + c * c)
            {
                space = c;
                return space;
            }
            double p = (a + b + c) / 2; // 半周长
            double s = Math.Sqrt(p * (p - a) * (p - b) * (p - c)); // 海伦公式求面积
            // The height over base a is twice the area divided by a: point1 (0,0), point2 (4,0),
            // point3 (2,3) give area 6 and distance 3.
            space = 2 * s / a; // 返回点到线的距离
            return space;
        }
        /// <summary>
        /// 根据点的集合计算多边形周长
        /// </summary>
        /// <param name="Points">点集合</param>
        /// <param name="digit">精度，即四舍五入保留的小数点后位数</param>
        public static double GetPolygonPerimeter(PointF[] Points, int digit)
        {
            float pX;
            float pY;
            int j = 0;
            double distance = 0;
            // For the last vertex j is set to -1, so Points[j + 1] wraps to Points[0] and closes
            // the polygon; each edge is rounded before it is added. The unit square gives 4, and
            // an empty array gives 0.
            for (int i = 0; i < Points.Length; i++)
            {
                if (i == Points.Length - 1) j = -1;
                else j = i;
                pX = Math.Abs(Points[j + 1].X - Points[i].X);
                pY = Math.Abs(Points[j + 1].Y - Points[i].Y);
                distance += Math.Round(Math.Sqrt(pX * pX + pY * pY), digit);  //周长
            }
            return distance;

            
        }
        /// <summary>
        /// 根据点坐标计算多边形面积
        /// </summary>
        /// <param name="points">点集合</param>
        /// <returns></returns>
        public static double GetPolygonArea(List<PointF> points)
        {
            int ptNum = points.Count;
            double area = 0;
            double area1 = 0;
            double area2 = 0;
            // Shoelace sums: area1 adds each vertex's x times the next vertex's y, and area2 adds
            // each y times the next x, wrapping from the last vertex to the first.
            for (int i = 0; i < ptNum; i++)
            {
                double x1 = points[i].X;
                double y1 = i + 1 < ptNum ? points[i + 1].Y : points[0].Y;
                area1 = area1 + x1 * y1;
                double x2 = points[i].Y;
                double y2 = i + 1 < ptNum ? points[i + 1].X : points[0].X;

                area2 = area2 + x2 * y2;
            }

            area = 0.5 * (area1 - area2);
            // Taking the absolute value makes the result independent of vertex order: the triangle
            // (0,0), (4,0), (0,3) gives (12 - 0) / 2 = 6. An empty list gives 0.
            area = Math.Round(Math.Abs(area), 10);

            return area;
        }







        /// <summary>
        /// 两条直线的交点
        /// </summary>
        public static PointF GetIntersection(PointF lineFirstStar, PointF lineFirstEnd, PointF lineSecondStar, PointF lineSecondEnd)
        {
            float px, py;
            float fNumerator, fDenominator;
            float f1 = 0, f2 = 0;
            int s = 0;
            if (lineFirstStar.X != lineFirstEnd.X)
            {
                // The slopes come from float division of the end points' differences.
                f1 = (lineFirstEnd.Y - lineFirstStar.Y) / (lineFirstEnd.X - lineFirstStar.X); //直线1斜率
                s = s | 1;     // 1 //L1的k存在
            }
            if (lineSecondStar.X != lineSecondEnd.X)
            {
                f2 = (lineSecondEnd.Y - lineSecondStar.Y) / (lineSecondEnd.X - lineSecondStar.X); //直线2斜率
                s = s | 2;     // 10 //L2的k存在
            }
            switch (s)
            {
                // Two vertical lines never cross at a single point. The coincident and parallel
                // cases both return (0,0), the same value as a real crossing at the origin.
                case 0:         // 00 //L1与L2都不存在斜率
                    if (lineFirstStar.X == lineSecondStar.X)
                    {         //两直线重合
                        return new PointF(0, 0);
                    }
                    return new PointF(0, 0);            //两直线平行
                case 1:         // 01 //L1存在斜率, L2不存在斜率
                    px = lineSecondStar.X;
                    py = (lineFirstStar.X - px) * (-f1) + lineFirstStar.Y;
                    return new PointF(px, py);
                case 2:         // 10 //L1不存在斜率, L2存在斜率
                    px = lineFirstStar.X;
                    py = (lineSecondStar.X - px) * (-f2) + lineSecondStar.Y;
                    return new PointF(px, py);
                case 3:         // 11 两条直线都存在斜率
                    // Equal slopes, compared exactly as floats, mean parallel or coincident lines,
                    // and the method returns (0,0).
                    if (f1 == f2)
                    {     //两条直线平行或重合
                        return new PointF(0, 0);
                    }
                    // Solves f1*(x - x1) + y1 = f2*(x - x2) + y2 for x. Example: (0,0)-(1,1) and
                    // (0,2)-(1,1) give f1 1, f2 -1, px 2/2 = 1 and py 1.
                    fNumerator = f1 * lineFirstStar.X - f2 * lineSecondStar.X + lineSecondStar.Y - lineFirstStar.Y;
                    fDenominator = f1 - f2;
                    px = fNumerator / fDenominator;
                    py = f1 * px - f1 * lineFirstStar.X + lineFirstStar.Y;
                    return new PointF(px, py);
                // s only takes the values 0 to 3, so this branch is not reached.
                default:
                    return new PointF(0, 0);
            }
        }
        /// <summary>
        /// 获取轮廓
        /// </summary>
        /// <param name="contours"></param>
        /// <param name="hierarchyIndex"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static List<List<OpenCvSharp.Point>> GetWholeContoursTree(OpenCvSharp.Point[][] contours, OpenCvSharp.HierarchyIndex[] hierarchyIndex, int k)
        {
            List<List<OpenCvSharp.Point>> wholeContours = new List<List<OpenCvSharp.Point>>();
            // Contour k always comes first in the result.
            wholeContours.Add(contours[k].ToList());
            // Descendants are collected only when Child is greater than 0; OpenCV uses -1 for no
            // child.
            if (hierarchyIndex[k].Child > 0)
            {
                RecursionGetWholeContoursTree(wholeContours, contours, hierarchyIndex, k);
            }
            return wholeContours;
        }

        /// <summary>
        /// 递归查询出轮廓依赖谁的，儿子还有儿子
        /// </summary>
        /// <param name="wholeContours"></param>
        /// <param name="contours"></param>
        /// <param name="hierarchyIndex"></param>
        /// <param name="k"></param>
        public static void RecursionGetWholeContoursTree(List<List<OpenCvSharp.Point>> wholeContours, OpenCvSharp.Point[][] contours, OpenCvSharp.HierarchyIndex[] hierarchyIndex, int k)
        {
            if (hierarchyIndex[k].Child > 0)
            {
                // Each level scans the whole hierarchy for entries whose Parent is k. It adds them
                // in index order and descends into each one before moving on, so the list is a
                // depth-first walk of the subtree.
                for (int i = 0; i < hierarchyIndex.Length; i++)
                {
                    if (hierarchyIndex[i].Parent == k)
                    {
                        wholeContours.Add(contours[i].ToList());
                        if (hierarchyIndex[i].Child > 0)
                        {
                            RecursionGetWholeContoursTree(wholeContours, contours, hierarchyIndex, i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 计算延长线，延长10个像素
        /// </summary>
        /// <returns></returns>
        public static List<System.Drawing.Point> CalcExtensionCord(System.Drawing.Point a1, System.Drawing.Point b1)
        {
            List<System.Drawing.Point> psarr = new List<System.Drawing.Point>();
            // Points are structs passed by value, so the shifts below change only local copies.
            // For a vertical segment each end moves 10 pixels further from the other; identical
            // points take the else branch and come back 20 apart.
            if (a1.X == b1.X)
            {
                if (a1.Y < b1.Y)
                {
                    a1.Y = a1.Y - 10;
                    b1.Y = b1.Y + 10;
                }
                else
                {
                    a1.Y = a1.Y + 10;
                    b1.Y = b1.Y - 10;
                }
                psarr.Add(a1);
                psarr.Add(b1);
            }
            else if (a1.Y == b1.Y)
            {
                // A horizontal segment is lengthened the same way, along X.
                if (a1.X < b1.X)
                {
                    a1.X = a1.X - 10;
                    b1.X = b1.X + 10;
                }
                else
                {
                    a1.X = a1.X + 10;
                    b1.X = b1.X - 10;
                }
                psarr.Add(a1);
                psarr.Add(b1);
            }
            else
            {
                // Slope and intercept of the line through both points.
                double k = (a1.Y - b1.Y) / (double)(a1.X - b1.X);
                double b = a1.Y - k * a1.X;

                int x1 = 0;
                int x2 = 0;

                // The ends move 10 pixels in X, so each end gains 10 times sqrt(1 + k²) along the
                // line.
                if (a1.X < b1.X)
                {
                    x1 = a1.X - 10;
                    x2 = b1.X + 10;
                }
                else
                {
                    x1 = a1.X + 10;
                    x2 = b1.X - 10;
                }
                // Y is recomputed on the line and truncated to int. Example: (0,0) and (10,20)
                // give k 2 and b 0, and the result is (-10,-20), (20,40).
                psarr.Add(new System.Drawing.Point(x1, (int)(k * x1 + b)));
                psarr.Add(new System.Drawing.Point(x2, (int)(k * x2 + b)));

            }
            return psarr;
        }
        /// <summary>
        /// 根据点数组，算出最左边，最右边和最上边和最下边的距离
        /// </summary>
        /// <param name="points"></param>
        public static double GetLeftAndRightOrTopAndBottomPoint(List<System.Drawing.Point> points)
        {
            // All four extremes start at the first point, so an empty list throws; ties keep the
            // first point found.
            System.Drawing.Point leftIndex = points[0];
            System.Drawing.Point rightIndex = points[0];
            System.Drawing.Point topIndex = points[0];
            System.Drawing.Point bottomIndex = points[0];
            foreach (var item in points)
            {
                if (leftIndex.X > item.X)
                {
                    leftIndex = item;
                }
                if (rightIndex.X < item.X)
                {
                    rightIndex = item;
                }
            }
            foreach (var item in points)
            {
                if (topIndex.Y > item.Y)
                {
                    topIndex = item;
                }
                if (bottomIndex.Y < item.Y)
                {
                    bottomIndex = item;
                }
            }
            int transverseDistance = rightIndex.X - leftIndex.X;
            int longitudinalDistance = bottomIndex.Y - topIndex.Y;

            // The longer span chooses the pair, and a tie chooses top and bottom. The Euclidean
            // distance between the chosen points is returned to 2 digits, so it includes any
            // offset on the other axis: (0,0), (10,3), (5,-2) give spans 10 and 5 and return
            // 10.44.
            if (transverseDistance > longitudinalDistance)
            {
                return GetDistance(leftIndex, rightIndex, 2);
            }
            else
            {
                return GetDistance(topIndex, bottomIndex, 2);
            }
        }
    }
}
