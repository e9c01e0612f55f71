/*
 * Turns detected pores into PV6093 porosity results. GetAnalysisResult hands out a nested result
 * object. Its buildResultBody splits the image into fields of view, filters the pores in each
 * field and writes one eight-column string row per field into resultBody. buildResultConclusion
 * then reads columns 0, 1, 5 and 6 of every row of every result and folds them into one label such
 * as "PV6093-%3/Ø20/A21". Both steps share the private rounding helper and the same PorosityConfig
 * switches, so the column order written, the headers and the indexes read back must stay in step.
 */
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Standard.TypesOfAssessment
{
    /// <summary>
    /// PV6093和VDGP202
    /// </summary>
    public class MethodOfPV6093 : MethodOfAssessment
    {
        /// <summary>
        /// Builds the standard with the given pixel scale and sets the resource key and file name
        /// for this assessment. The parameterless overload sets none of these; buildResultBody
        /// creates one only to reach rounding.
        /// </summary>
        public MethodOfPV6093(double pxPerUnit)
        {
            this.porositysStandard = new PV6093(pxPerUnit);
            this.resourcesName = "Template.Manager.item3.Porosity_PV6093";
            this.fileName = "PV6093(孔隙率)";
        }
        public MethodOfPV6093() { }
        /// <summary>
        /// Each call returns a new, empty result object, which the caller fills before calling
        /// buildResultBody on it.
        /// </summary>
        public override MethodOfAssessment.AnalysisResult GetAnalysisResult()
        {
            return new PV6093MethodAResult();
        }
        /// <summary>
        /// 构建结果判别
        /// </summary>
        /// <returns>判别结果</returns>
        public override List<string> buildResultConclusion(List<MethodOfAssessment.AnalysisResult> analysisResults, PorosityConfig porosityConfig)
        {
            // Without a config the conclusion is one empty string, so the returned list holds
            // exactly one entry either way.
            var analysisConclusion = new List<string>();
            if (porosityConfig != null)
            {
                double maxDiameter = 0;
                double minDistanceA = 0;
                double distance = 0;
                double porosity = 0;
                double porosityPercent = 0;
                int index = 0;
                // Pore areas (column 0) and field areas (column 1) are summed over every field of
                // every result, so the final percentage is weighted by area and is not a mean of
                // per-field percentages. Empty cells count as 0.
                foreach (var i in analysisResults)
                {
                    foreach (var j in i.resultBody.Keys)
                    {
                        var row = i.resultBody[j];
                        var va = row[0] == "" ? 0 : Convert.ToDouble(row[0]);
                        var vb = row[1] == "" ? 0 : Convert.ToDouble(row[1]);
                        var vf = row[5] == "" ? 0 : Convert.ToDouble(row[5]);
                        var vg = row[6] == "" ? 0 : Convert.ToDouble(row[6]);
                        porosity += Convert.ToDouble(va);
                        porosityPercent += Convert.ToDouble(vb);
                        // Column 5 keeps the largest maximum diameter found across all fields.
                        maxDiameter = maxDiameter >= Convert.ToDouble(vf) ? maxDiameter : Convert.ToDouble(vf);
                        // The first row seeds the running minimum of column 6 so the initial 0
                        // cannot win. With no rows it stays 0.
                        if (index == 0)
                        {
                            minDistanceA = Convert.ToDouble(vg);
                        }
                        minDistanceA = minDistanceA <= Convert.ToDouble(vg) ? minDistanceA : Convert.ToDouble(vg);
                        index++;
                    }
                }
                // Convert.ToInt32 rounds half to even, so a factor of 2 times 10.25 gives 20.5 and
                // then 20.
                distance = Convert.ToInt32(porosityConfig.distanceFactor * minDistanceA);
                // Example: pore areas 30 and 20 over field areas 1000 and 1000 give 5000 / 2000 =
                // 2.5. Math.Round, half to even, gives 2, and the result is capped at
                // maxPorosityPercent. With no rows the quotient is 0/0 = NaN, which rounding turns
                // into 0.
                var porositys = rounding(Math.Round((porosity * 100) / porosityPercent)) < porosityConfig.maxPorosityPercent ? rounding(Math.Round((porosity * 100) / porosityPercent)) : porosityConfig.maxPorosityPercent;
                // Each optional part is appended only when its config switch is on. The /U part
                // reuses the smallest column-6 value rounded to one decimal.
                var a = porosityConfig.diameter ? $"/Ø{Convert.ToInt32(maxDiameter)}" : "";
                var b = porosityConfig.minDistanceA ? $"/A{distance}" : "";
                var c = porosityConfig.minDiameterU ? $"/U{Math.Round(minDistanceA, 1)}" : "";
                var d = porosityConfig.surfaceRz ? $"/Rz{porosityConfig.roughSurface}" : "";
                var str = $"PV6093-%{porositys}{a}{b}{c}{d}";
                analysisConclusion.Add(str);
            }
            else
            {
                analysisConclusion.Add("");
            }
            return analysisConclusion;
        }
        /// <summary>
        /// 获取结论在报表中的表头（视项目而定）
        /// </summary>
        /// <returns>表头样式列表</returns>
        public override List<string> getResultConclusionHead()
        {
            // One header, matching the single conclusion string.
            return new List<string> { "级别" };
        }
        /// <summary>
        /// 孔隙率修正（四舍六入逢5进退，修补与前一位数凑偶数）
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private double rounding(double num)
        {
            // NaN and infinities arise when the field area is 0; they map to 0 so a label never
            // shows them.
            if (double.IsNaN(num) || double.IsInfinity(num))
            {
                return 0;
            }
            // n is the first decimal digit, truncated. 37.6 gives 6 and rounds up to 38, and 37.2
            // gives 2 and drops to 37. A digit of 5 leaves the value unchanged. Every caller
            // passes a Math.Round result, whose fraction is already 0, so those calls just return
            // the whole number.
            var n = (int)((num - (int)num) * 10);
            if (n >= 0 && n <= 4)
            {
                n = 0;
                num = (int)num;
            }
            else if (n >= 6)
            {
                n = 0;
                num = (int)num + 1;
            }
            return num;
        }

        /// <summary>
        /// 方法A的分析结果
        /// </summary>
        public class PV6093MethodAResult : AnalysisResult
        {
            /// <summary>
            /// 构建结果表内容
            /// </summary>
            /// <returns>详细结果</returns>
            public override void buildResultBody()
            {
                // With no drawn fields, the whole image becomes one "AllView" field.
                if (rectangles.Count == 0)
                {
                    rectangles.Add(new System.Drawing.RectangleF(0, 0, this.mat.Width, this.mat.Height));
                    rectangleTypeList.Add("AllView");
                }
                else if (rectangles.Count > 0 && rectangles.Count != 1)
                {
                    // With several fields, one anchored at the origin with a non-zero size is
                    // dropped together with its type entry at the same index, keeping rectangles
                    // and rectangleTypeList aligned. When none sits at the origin, FirstOrDefault
                    // yields an empty RectangleF and nothing is removed.
                    var rectangle = rectangles.Where(m => m.X == 0 && m.Y == 0).FirstOrDefault();
                    if (!(rectangle.Width == 0 || rectangle.Height == 0))
                    {
                        var rectangleIndex = rectangles.IndexOf(rectangle);
                        rectangles.Remove(rectangle);
                        rectangleTypeList.RemoveAt(rectangleIndex);
                    }
                }

                // Rows are rebuilt from scratch on each call.
                resultBody.Clear();
                var pxPerUnit = this.porositysStandard.globalSettings.pxPerUnit;
                // A parameterless instance lets this nested class call the outer class's private
                // rounding.
                var method = new MethodOfPV6093();

                for (int i = 0; i < rectangles.Count; i++)
                {
                    // Only fields whose width and height are both zero are skipped. A zero-width
                    // field with some height still gets a row.
                    if (rectangles[i].Width == 0 && rectangles[i].Height == 0)
                    {
                        continue;
                    }
                    var outlineInfo = new List<string>();
                    var view = new FieldOfView();
                    view.name = "view" + (i + 1);
                    view.rectangle = rectangles[i];
                    // The row is registered before it is filled; the later Add calls fill the same
                    // list object.
                    resultBody.Add(view, outlineInfo);

                    dynamic vieldShapeType = rectangleTypeList[i].ToString();
                    // Pores are first limited to this field. A positive maxDiameter or minDiameter
                    // then trims them by diameter, and 0 turns that bound off.
                    var poro = view.effectiveFilteringporosity(this.porositys);
                    double visualPixels = 0;//所在视场内的总体视野面积

                    if (porosityConfig != null)
                    {
                        if (porosityConfig.maxDiameter > 0)
                        {
                            poro = poro.FindAll(m => m.diameter <= porosityConfig.maxDiameter);
                        }
                        if (porosityConfig.minDiameter > 0)
                        {
                            poro = poro.FindAll(m => m.diameter >= porosityConfig.minDiameter);
                        }
                    }

                    var porosityPixels = (poro != null && poro.Count != 0) ? poro.Sum(m => m.area) : 0;//孔隙面积
                    // Field area follows the shape, scaled by pxPerUnit squared. A 200 by 200
                    // ViewCircle at scale 1 gives π·10000 ≈ 31416, a triangle is half its bounding
                    // box, and rectangles, squares and AllView use the full box. Unknown shapes
                    // leave the area at 0, which later yields a percentage of 0.
                    switch ((string)vieldShapeType)
                    {
                        case "ViewOval":
                            visualPixels = Math.PI * (rectangles[i].Width * rectangles[i].Height / 4) * pxPerUnit * pxPerUnit;
                            break;
                        case "ViewCircle":
                            visualPixels = Math.PI * (rectangles[i].Width * rectangles[i].Height / 4) * pxPerUnit * pxPerUnit;
                            break;
                        case "ViewRectangle":
                            visualPixels = rectangles[i].Width * rectangles[i].Height * pxPerUnit * pxPerUnit;
                            break;
                        case "ViewTriangle":
                            visualPixels = (0.5 * rectangles[i].Width * rectangles[i].Height) * pxPerUnit * pxPerUnit;
                            break;
                        case "ViewSquare":
                            visualPixels = rectangles[i].Width * rectangles[i].Height * pxPerUnit * pxPerUnit;
                            break;
                        case "ViewRectangleEx":
                        case "ViewTriangleEx":
                        case "ViewPolygon":
                            // For the Ex and polygon shapes, the loops count whole steps over the
                            // bounding box, giving the rounded-up width times the rounded-up
                            // height: 10.5 by 4 gives 11·4 = 44.
                            for (int j = 0; j < rectangles[i].Height; j++)
                            {
                                for (int y = 0; y < rectangles[i].Width; y++)
                                {
                                    visualPixels++;
                                }
                            }
                            visualPixels = visualPixels * pxPerUnit * pxPerUnit;
                            break;
                        case "AllView":
                            visualPixels = rectangles[i].Width * rectangles[i].Height * pxPerUnit * pxPerUnit;
                            break;
                        default:
                            break;
                    }

                    // Example: 1000 pore pixels in the 31416 circle give 3.18, which rounds to 3.
                    var porosityPercent = method.rounding(Math.Round((porosityPixels * 100) / visualPixels));
                    var count = poro.Count;
                    var maxArea = (poro != null && poro.Count != 0) ? poro.Max(m => m.area) : 0;
                    var minArea = (poro != null && poro.Count != 0) ? poro.Min(m => m.area) : 0;
                    double maxDiameterStr = (poro != null && poro.Count != 0) ? poro.Max(m => m.MinimumCaliperDiameter) : 0;//卡尺的最小直径
                    double minDiameterStr = (poro != null && poro.Count != 0) ? poro.Min(m => m.MinimumCaliperDiameter) : 0;
                    var distance = 0.0;//孔隙最小边距
                    if (porosityConfig != null)
                    {
                        // Without a config both diameters are minimum caliper diameters. With one,
                        // diameterType 1 keeps them, and any other value replaces them with
                        // equivalent-circle diameters 2√(A/π) of the largest and smallest pore
                        // areas; area 314.16 gives 20.
                        if (porosityConfig.diameterType != 1)
                        {
                            //换算直径
                            maxDiameterStr = Math.Pow(maxArea / Math.PI, 0.5) * 2;
                            minDiameterStr = Math.Pow(minArea / Math.PI, 0.5) * 2;

                        }
                        // As in the conclusion, distance is the smallest diameter times
                        // distanceFactor, rounded to an integer: 10.4 × 2 = 20.8 gives 21.
                        distance = Convert.ToInt32(minDiameterStr * porosityConfig.distanceFactor);
                    }

                    // porosityConfig is checked for null here, as in the blocks above.
                    var a = porosityConfig != null && porosityConfig.diameter ? $"/Ø{Convert.ToInt32(maxDiameterStr)}" : "";
                    var b = porosityConfig != null && porosityConfig.minDistanceA ? $"/A{distance}" : "";
                    var c = porosityConfig != null && porosityConfig.minDiameterU ? $"/U{Math.Round(minDiameterStr, 1)}" : "";
                    var d = porosityConfig != null && porosityConfig.surfaceRz ? $"/Rz{porosityConfig.roughSurface}" : "";
                    // The per-field label has the same parts as the one from
                    // buildResultConclusion, but draws only on this field.
                    var str = $"PV6093-%{porosityPercent}{a}{b}{c}{d}";

                    // Column order must match getDedicatedResultHead, and buildResultConclusion
                    // reads columns 0, 1, 5 and 6 by position.
                    outlineInfo.Add(porosityPixels.ToString());
                    outlineInfo.Add(visualPixels.ToString());
                    outlineInfo.Add(porosityPercent.ToString());
                    outlineInfo.Add(count.ToString());
                    outlineInfo.Add(maxArea.ToString());
                    outlineInfo.Add(maxDiameterStr.ToString());
                    outlineInfo.Add(minDiameterStr.ToString());
                    outlineInfo.Add(str);
                }
            }
            /// <summary>
            /// 获取专用结果表头
            /// </summary>
            /// <returns></returns>
            public override List<string> getDedicatedResultHead()
            {
                // Eight headers, one per column written by buildResultBody.
                return new List<string> { "孔隙面积", "视场面积", "孔隙率", "孔隙个数", "最大面积", "最大直径", "最小直径", "级别" };
            }

            public override double ratingporosity(string type, double value)
            {
                // Returns 0 for any type and value.
                return 0;
            }
        }
    }
}
