/*
 * Models one particle from a contour point array. The constructor copies the points to
 * System.Drawing points and measures their bounding box. It then orients length and width by the
 * standard's rolling direction, classifies the shape against lwRatioLimit and scales to physical
 * units. Finally it stores the OpenCV contour area. Inclusion reads these results to build its own
 * aggregate.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Utils;
using OpenCvSharp;
using System.Drawing;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model
{
    /// <summary>
    /// 颗粒类
    /// </summary>
    public class Particle
    {
        /// <summary>
        /// 点集
        /// </summary>
        public OpenCvSharp.Point[] points;

        /// <summary>
        /// The same points as System.Drawing points, filled in during parametersCalculation.
        /// </summary>
        public System.Drawing.Point[] points2;


        /// <summary>
        /// 对应标准
        /// </summary>
        public InclusionsStandard standard;

        /// <summary>
        /// 颗粒的水平范围
        /// </summary>
        public double horizontalDistance;
        /// <summary>
        /// 颗粒的垂直范围
        /// </summary>
        public double verticalDistance;
        /// <summary>
        /// 长度像素
        /// </summary>
        public double pixelLength;
        /// <summary>
        /// 宽度像素
        /// </summary>
        public double pixelWidth;

        /// <summary>
        /// 长度实际
        /// </summary>
        public double physicalLength;
        /// <summary>
        /// 宽度实际
        /// </summary>
        public double physicalWidth;
        /// <summary>
        /// 长宽比
        /// </summary>
        public double lwRatio;
        /// <summary>
        /// 颗粒的形状
        /// </summary>
        public ParticleShape shape ;
        /// <summary>
        /// 轮廓
        /// </summary>
        public System.Drawing.Rectangle rectProfile;
        /// <summary>
        /// 轮廓(K值法)
        /// </summary>
        public System.Drawing.Rectangle rectKMethodProfile;
        /// <summary>
        /// 面积 (K值法)
        /// </summary>
        public double areaK;
        /// <summary>
        /// 偏移值 X
        /// </summary>
        public int offsetX;
        /// <summary>
        /// 偏移值 Y
        /// </summary>
        public int offsetY;
        public Particle(
            OpenCvSharp.Point[] points,
            InclusionsStandard standard)
        {
            this.points = points;
            // Must be allocated before parametersCalculation runs, because that method writes into
            // it.
            this.points2 = new System.Drawing.Point[points.Length];
            this.standard = standard;
            // 计算参数
            parametersCalculation();
            // The contour area is measured in pixels from the polygon itself, not from its
            // bounding box; a contour with no enclosed area, such as a line, gives 0.
            this.areaK = Cv2.ContourArea(points);
        }
        /// <summary>
        /// 计算参数
        /// </summary>
        private void parametersCalculation()
        {
            // An empty point array leaves every bound at 0, giving a zero-size box at the origin.
            int left = 0, top = 0, right = 0, bottom = 0;
            for (int i = 0; i < points.Length; i ++)
            {
                points2[i] = new System.Drawing.Point(points[i].X, points[i].Y);

                // The first point seeds all four extremes.
                if (i == 0)
                {
                    left = points[i].X;
                    right = points[i].X;
                    top = points[i].Y;
                    bottom = points[i].Y;
                }
                else
                {
                    if (points[i].X < left)
                    {
                        left = points[i].X;
                    }
                    if (points[i].X > right)
                    {
                        right = points[i].X;
                    }
                    if (points[i].Y < top)
                    {
                        top = points[i].Y;
                    }
                    if (points[i].Y > bottom)
                    {
                        bottom = points[i].Y;
                    }
                }
            }
            // Extents are the maximum minus the minimum coordinate, so a single point gives 0 and
            // points at x 10 and 30 give 20.
            horizontalDistance = right - left;
            verticalDistance = bottom - top;
            // 像素长度
            if (standard.globalSettings.rollingDirection == InclusionsGlobalSettings.RollingDirection.PORTRAIT)
            {
                // Same orientation rule as Inclusion: in portrait the vertical extent is the
                // length.
                pixelLength = bottom - top;
                pixelWidth = right - left;
            }
            else
            {
                pixelWidth = bottom - top;
                pixelLength = right - left;
            }
            rectProfile = new System.Drawing.Rectangle(left, top, right - left, bottom - top);
            // Rectangle is a struct, so the K-method box starts as an independent copy of the
            // ordinary box.
            rectKMethodProfile = rectProfile;
            // 判断形状
            lwRatio = pixelLength / pixelWidth;
            if (lwRatio < standard.globalSettings.lwRatioLimit)
            {
                shape = ParticleShape.Globular;
            }
            else
            {
                shape = ParticleShape.Elongated;
            }
            // 实际长度
            physicalLength = pixelLength * standard.globalSettings.pxPerUnit;
            // 实际宽度
            physicalWidth = pixelWidth * standard.globalSettings.pxPerUnit;
        }
    }
}
