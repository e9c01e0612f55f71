/*
 * Runs one image through an InclusionsStandard and packages the outcome for reporting.
 * generateReport reduces the binary mask to near-white versus everything else and finds particles.
 * For the K method it searches a centred grid of square fields; otherwise it searches the whole
 * image. It then filters the particles and groups them into inclusions, and for colour images it
 * gives each inclusion the configured colour that its pixels match most often. A subclass-made
 * AnalysisResult receives the inclusions, rectangles, offsets and field settings and builds its
 * per-field rows in buildResultBody; subclasses also supply the headers and the conclusion built
 * from several results.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.K;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions
{
    /// <summary>
    /// inclusionsStandard must be set before generateReport is called, because that method writes
    /// its settings and runs its pipeline.
    /// </summary>
    public abstract class MethodOfAssessment
    {
        /// <summary>
        /// Static, so a single value is shared by every caller in the process.
        /// </summary>
        public static MethodOfAssessment activeMethod;

        /// <summary>
        /// 从分割后的图片识别夹杂物
        /// </summary>
        public abstract class AnalysisResult
        {


            /// <summary>
            /// Set by generateReport to the standard that produced the inclusions.
            /// </summary>
            public InclusionsStandard inclusionsStandard;
            /// <summary>
            /// The original image, not the binary mask; generateReport disposes the mask but keeps
            /// this one.
            /// </summary>
            public Mat mat;

            /// <summary>
            /// 夹杂物
            /// </summary>
            public List<Inclusion> inclusions;

            /// <summary>
            /// 矩形列表
            /// </summary>
            public List<System.Drawing.RectangleF> rectangles;

            /// <summary>
            /// Rectangles of the fields actually scanned, in full-image coordinates. The K grid
            /// adds one per cell, column by column; when the grid would be empty it holds the
            /// clipped region; without the K method it stays empty.
            /// </summary>
            public List<RectangleF> MedthodKRectangles = new List<RectangleF>();
            /// <summary>
            /// 视场数量
            /// </summary>
            public int kNum;

            /// <summary>
            /// 分割视图
            /// </summary>
            public int segmentationView = 1;

            /// <summary>
            /// 视场仓位
            /// </summary>
            public int viewNum;

            /// <summary>
            /// 偏移量
            /// </summary>
            public int offsetX = 0;
            /// <summary>
            /// offsetX and offsetY stay 0 unless the K grid is used; in that case they hold the
            /// image position of the grid's top-left corner.
            /// </summary>
            public int offsetY = 0;


            /// <summary>
            /// 是否K系的方法，等于1则是K法​
            /// </summary>
            public int is_k;
            /// <summary>
            /// The two common columns, which getResultHead places before the subclass columns.
            /// </summary>
            public List<string> publicResultHead = new List<string>() { "图片", "视场" };

            /// <summary>
            /// 得到结果的头部
            /// </summary>
            /// <returns></returns>
            public List<string> getResultHead()
            {
                // Common columns come first, then the subclass's own.
                List<string> result = new List<string>();
                result.AddRange(publicResultHead);
                result.AddRange(getDedicatedResultHead());
                return result;
            }

            /// <summary>
            /// 获得公有结果的头部
            /// </summary>
            /// <returns></returns>
            public abstract List<string> getDedicatedResultHead();

            /// <summary>
            /// 视场
            /// </summary>
            public class FieldOfView
            {
                /// <summary>
                /// FieldOfView defines no Equals or GetHashCode, so as a resultBody key it is
                /// matched by reference, not by name or rectangle.
                /// </summary>
                public string name;
                public System.Drawing.RectangleF rectangle;
                public List<Inclusion> inclusions;

                /// <summary>
                /// 过滤在视野范围内的夹杂物
                /// </summary>
                /// <param name="inclusions"></param>
                /// <returns></returns>
                public List<Inclusion> effectiveFilteringInclusion(List<Inclusion> inclusions)
                {
                    // Keeps, in input order, every inclusion whose rectangle lies in or overlaps
                    // this field's rectangle, so an inclusion crossing a field boundary is
                    // returned for each field it reaches.
                    List<Inclusion> list = new List<Inclusion>();
                    foreach (Inclusion item in inclusions)
                    {
                        if (rectangle.Contains(item.rectProfile) || rectangle.IntersectsWith(item.rectProfile))
                        {
                            list.Add(item);
                        }
                    }
                    return list;
                }
                public List<Inclusion> effectiveFilteringMethodKInclusion(RectangleF rectangleF, List<Inclusion> inclusions)
                {
                    // Same filter, but against the rectangle passed in and each inclusion's
                    // rectKMethodProfile instead of rectProfile.
                    List<Inclusion> list = new List<Inclusion>();
                    foreach (Inclusion item in inclusions)
                    {
                        if (rectangleF.Contains(item.rectKMethodProfile) || rectangleF.IntersectsWith(item.rectKMethodProfile))
                        {
                            list.Add(item);
                        }
                    }
                    return list;
                }
            }

            /// <summary>
            /// 结果本体
            /// </summary>
            public Dictionary<FieldOfView, List<string>> resultBody = new Dictionary<FieldOfView, List<string>>();

            /// <summary>
            /// 构建结果体
            /// </summary>
            public abstract void buildResultBody();

            /// <summary>
            /// 夹杂物评级
            /// </summary>
            public abstract double ratingInclusion(string type, double value);
        }
        /// <summary>
        /// generateReport overwrites the fields of the returned object and then calls
        /// buildResultBody on it.
        /// </summary>
        public abstract AnalysisResult GetAnalysisResult();

        /// <summary>
        /// 生成结果表头
        /// </summary>
        /// <returns></returns>
        public abstract List<string> getResultConclusionHead();

        /// <summary>
        /// 生成统计结果
        /// </summary>
        public abstract List<string> buildResultConclusion(List<AnalysisResult> analysisResults);

        public InclusionsStandard inclusionsStandard;
        public Mat field;
        public string resourcesName = null;
        /// <summary>
        /// Overwritten with the argument on each generateReport call, before GetAnalysisResult
        /// runs.
        /// </summary>
        public int is_full = 0;

        public AnalysisResult generateReport(Mat originalImage, Mat binary, List<RectangleF> rectangles, int is_k, int viewNum, int kNum, int is_full, InclusionsGlobalSettings.RollingDirection rollingDirection)
        {
            // binary is converted with BGR2GRAY, so it must have three channels. Only gray values
            // above 249 become 255; everything else becomes 0 and turns into foreground when
            // identifyParticles inverts at 175. Example: gray 200 becomes 0 here and 255 there, so
            // it counts as inclusion.
            Mat resultMat = binary.CvtColor(ColorConversionCodes.BGR2GRAY);
            Cv2.Threshold(resultMat, resultMat, 249, 255, ThresholdTypes.Binary);
            List<Particle> particle = new List<Particle>();
            List<RectangleF> addRects = new List<RectangleF>();
            // Written into the shared settings before grouping, because divideInclusion reads it.
            inclusionsStandard.globalSettings.rollingDirection = rollingDirection;
            int offsetX = 0;
            int offsetY = 0;
            int _segmentationView = 1;

            #region
            // Without the K method the whole thresholded image is one field, and no field
            // rectangles are recorded.
            if (is_k != 1)
            {
                particle = inclusionsStandard.identifyParticles(resultMat, is_k);
            }
            else
            {
                // This adds to the caller's list, which is also what result.rectangles will hold.
                if (rectangles.Count == 0)
                {
                    rectangles.Add(new RectangleF(0, 0, originalImage.Width, originalImage.Height));
                }
                // RectangleF is a struct, so clipping rect below leaves the entry in rectangles
                // unclipped.
                RectangleF rect = rectangles[0];
                // Clips width and height so the region ends inside the image, measuring from the
                // origin clamped at 0.
                if (Math.Max(rect.X, 0) + rect.Width > originalImage.Width)
                {
                    rect.Width = originalImage.Width - Math.Max(rect.X, 0);
                }
                if (Math.Max(rect.Y, 0) + rect.Height > originalImage.Height)
                {
                    rect.Height = originalImage.Height - Math.Max(rect.Y, 0);
                }
                double pxperum = inclusionsStandard.globalSettings.pxPerUnit;
                // A field's side in pixels is viewNum / pxperum, so xi and yi count the whole
                // fields across and down. Example: width 1100 px, pxperum 0.5 and viewNum 100 give
                // a 200 px field and xi = trunc(550 / 100) = 5.
                int xi = (int)Math.Truncate(rect.Width * pxperum / viewNum);
                int yi = (int)Math.Truncate(rect.Height * pxperum / viewNum);

                // If either count is 0, the whole image is scanned as a single field.
                if (xi == 0 || yi == 0)
                {
                    particle = inclusionsStandard.identifyParticles(resultMat, is_k);
                    addRects.Add(rect);
                }
                else
                {
                    // Centres the grid in the region: in the example above, (1100 - 200 * 5) / 2
                    // leaves 50 px on each side.
                    offsetX = (int)((rect.Width - viewNum / pxperum * xi) / 2);
                    offsetY = (int)((rect.Height - viewNum / pxperum * yi) / 2);
                    // Adds the region origin unless that makes the start negative, in which case
                    // only the centring offset is used.
                    int offX = (int)rect.X + offsetX < 0 ? offsetX : (int)rect.X + offsetX;
                    int offY = (int)rect.Y + offsetY < 0 ? offsetY : (int)rect.Y + offsetY;
                    for (int x = 0; x < xi; x++)
                    {
                        for (int y = 0; y < yi; y++)
                        {
                            // The sub-Mat shares pixels with resultMat, so identifyParticles'
                            // in-place threshold and flood fill act on that cell of resultMat.
                            // Cell starts are truncated from multiples of the side, so cells never
                            // overlap.
                            Mat m = new Mat(resultMat, new OpenCvSharp.Rect((int)(offX + viewNum / pxperum * x), (int)(offY + viewNum / pxperum * y), (int)(viewNum / pxperum), (int)(viewNum / pxperum)));
                            List<Particle> azi = inclusionsStandard.identifyParticles(m, is_k);
                            foreach (var item in azi)
                            {
                                // Particle coordinates come back relative to the cell, so
                                // rectKMethodProfile and points2 are shifted by the cell's image
                                // position. offsetX and offsetY keep the cell's position relative
                                // to the grid origin, without offX and offY.
                                item.rectKMethodProfile.X += (int)(offX + viewNum / pxperum * x);
                                item.rectKMethodProfile.Y += (int)(offY + viewNum / pxperum * y);
                                List<System.Drawing.Point> list = new List<System.Drawing.Point>();

                                foreach (var azipor in item.points2)
                                {
                                    var poi = new System.Drawing.Point((int)(azipor.X + (offX + viewNum / pxperum * x)), (int)(azipor.Y + (offY + viewNum / pxperum * y)));
                                    list.Add(poi);
                                }
                                item.points2 = list.ToArray();

                                item.offsetX = (int)(x * (viewNum / pxperum));
                                item.offsetY = (int)(y * (viewNum / pxperum));
                            }
                            particle.AddRange(azi);
                            // Recorded in the same column-by-column order as the cells are
                            // scanned.
                            addRects.Add(new Rectangle((int)(offX + viewNum / pxperum * x), (int)(offY + viewNum / pxperum * y), (int)(viewNum / pxperum), (int)(viewNum / pxperum)));
                        }
                    }
                    // 2 marks a gridded result, and the other paths keep 1; offsetX and offsetY
                    // now report the grid origin rather than the centring margin.
                    _segmentationView = 2;
                    offsetX = offX;
                    offsetY = offY;
                }
            }
            #endregion
            // Filtering and grouping run on the particles of every cell together.
            particle = inclusionsStandard.filterParticles(particle);
            List<Inclusion> inclusions = inclusionsStandard.divideInclusion(particle);


            // Colour voting needs three channels; for other images no color is assigned here.
            if (originalImage.Channels() >= 3)
            {
                Dictionary<InclusionsGlobalSettings.ColorOfInclusions, int> colorCount = new Dictionary<InclusionsGlobalSettings.ColorOfInclusions, int>();
                foreach (Inclusion inclu in inclusions)
                {
                    // Counts restart at 0 for every configured color before each inclusion.
                    colorCount.Clear();
                    foreach (KeyValuePair<string, InclusionsGlobalSettings.ColorOfInclusions> item in inclusionsStandard.globalSettings.colorOfInclusions)
                    {
                        colorCount.Add(item.Value, 0);
                    }
                    foreach (var item in inclu.particles)
                    {
                        // Groups the particle's points by row and scans the span between each
                        // row's leftmost and rightmost point, so interior pixels count as well as
                        // the outline. x ends as the row's minimum X and y as its maximum.
                        var azi = from r in item.points2
                                  group r by r.Y;
                        foreach (var a in azi)
                        {
                            var key = a.Key;
                            int? x = null, y = null;
                            foreach (var item2 in a)
                            {
                                if (!x.HasValue)
                                {
                                    x = item2.X;
                                }
                                if (!y.HasValue)
                                {
                                    y = item2.X;
                                }
                                if (item2.X < x)
                                {
                                    x = item2.X;
                                }
                                if (item2.X > y)
                                {
                                    y = item2.X;
                                }
                            }
                            for (int i = x.Value; i <= y.Value; i++)
                            {
                                // At takes (row, column) and the pixel is in BGR order, so rgb[2]
                                // is red, rgb[1] green and rgb[0] blue.
                                var rgb = originalImage.At<Vec3b>(key, i);
                                var list = new List<InclusionsGlobalSettings.ColorOfInclusions>();
                                // Keys are copied first so the counts can be written while
                                // iterating over them.
                                list.AddRange(colorCount.Keys);
                                foreach (var cof in list)
                                {
                                    // A pixel counts for every color whose three inclusive ranges
                                    // all contain it, so one pixel can add to several colors.
                                    if (cof.rd > rgb[2] || cof.ru < rgb[2])
                                    {
                                        continue;
                                    }
                                    if (cof.gd > rgb[1] || cof.gu < rgb[1])
                                    {
                                        continue;
                                    }
                                    if (cof.bd > rgb[0] || cof.bu < rgb[0])
                                    {
                                        continue;
                                    }

                                    colorCount[cof]++;
                                }
                            }
                        }
                    }
                    // The color with the highest count wins. On a tie, or when no pixel matched
                    // any range, the first color in the dictionary's enumeration order is picked.
                    // With no configured colors, the call throws InvalidOperationException.
                    inclu.color = colorCount.First(r => r.Value == colorCount.Max(t => t.Value)).Key;
                }
            }
            // Stored on this instance before GetAnalysisResult is called.
            this.is_full = is_full;
            AnalysisResult result = GetAnalysisResult();

            result.inclusionsStandard = this.inclusionsStandard;
            result.mat = originalImage;
            result.kNum = kNum;
            result.segmentationView = _segmentationView;
            result.inclusions = inclusions;
            result.rectangles = rectangles;
            result.offsetX = offsetX;
            result.offsetY = offsetY;
            result.viewNum = viewNum;
            result.MedthodKRectangles = addRects;

            // Runs only after every field above has been set.
            result.buildResultBody();
            // Disposes the caller's binary Mat, so it must not be used after this call; the
            // original image stays alive in result.mat.
            binary.Dispose();
            return result;
        }
    }
}
