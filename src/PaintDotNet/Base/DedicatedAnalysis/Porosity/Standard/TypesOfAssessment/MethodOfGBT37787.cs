/*
 * Implements the GBT37787 phase-content assessment. The constructor picks the GBT37787 standard
 * and the report names. GetAnalysisResult hands generateReport a fresh GBT37787MethodAResult,
 * whose buildResultBody writes one row per field and phase. buildResultConclusion then pools a
 * list of such results into the six values named by getResultConclusionHead. Every area is the
 * count of nonzero pixels in channel 3 of a Mat times pxPerUnit squared, so the images need at
 * least four channels.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using PaintDotNet.Base.Functionodel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Standard.TypesOfAssessment
{
    public class MethodOfGBT37787 : MethodOfAssessment
    {
        public MethodOfGBT37787(double pxPerUnit)
        {
            // Setting the standard here meets generateReport's need for a non-null
            // porositysStandard.
            porositysStandard = new GBT37787(pxPerUnit);
            resourcesName = "Template.Manager.item3.Porosity_GBT37787";
            fileName = "GBT37787(孔隙率)";
        }

        /// <summary>
        /// Each call returns a new object, so results never share a resultBody.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            GBT37787MethodAResult analysis = new GBT37787MethodAResult();

            return analysis;
        }



        /// <summary>
        /// Fields are counted by mode. A manual result (isOne) is one field, while an automatic
        /// result adds one field per connected region of oldMat. p sums phase areas, Vv_total sums
        /// reference areas, and A_list holds one percentage per phase per field.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults, PorosityConfig porosityConfig)
        {
            List<string> porosity = new List<string>();

            double p = 0;
            double Vv_total = 0;
            double count = 0;
            double totalField = 0;
            List<double> A_list = new List<double>();
            double pxPerUnit = porositysStandard.globalSettings.pxPerUnit;
            foreach (AnalysisResult analysis in analysisResults)
            {
                if (analysis.isOne)
                {
                    totalField++;
                    // Channel 3 of oldMat gives the manual field's reference area; a Mat with
                    // fewer than four channels makes split[3] throw.
                    Mat[] split = analysis.oldMat.Split();
                    double picTotal = Cv2.CountNonZero(split[3]) * pxPerUnit * pxPerUnit;
                    Vv_total += picTotal;
                    if (analysis.phaseModels != null)
                    {
                        for (int i = 0; i < analysis.phaseModels.Count; i++)
                        {
                            PhaseModel phaseModel = analysis.phaseModels[i];
                            Mat originalGray = phaseModel.mat;
                            Mat hierarchy1 = new Mat();
                            Mat grayMat = Mat.FromImageData(originalGray.ToBytes(".png"), ImreadModes.Grayscale);
                            //找到颗粒所有轮廓
                            Cv2.FindContours(grayMat, out Mat[] contours1, hierarchy1, RetrievalModes.External, ContourApproximationModes.ApproxNone);
                            Mat[] splie = originalGray.Split();
                            p += Cv2.CountNonZero(splie[3]) * pxPerUnit * pxPerUnit;
                            // Example: 500 phase pixels in a 10000-pixel reference at pxPerUnit
                            // 0.5 give 125 / 2500 * 100 = 5. A zero reference area gives Infinity
                            // or NaN here rather than an exception.
                            A_list.Add((Cv2.CountNonZero(splie[3]) * pxPerUnit * pxPerUnit) * 100.0 / picTotal);
                        }
                    }
                }
                else
                {
                    Mat labels = new Mat();
                    Mat stats = new Mat();
                    Mat centroids = new Mat();
                    // Labels come from the grayscale oldMat. Label 0 is the background, which is
                    // why the loop below starts at 1, and centroids has one row per label.
                    int num_labels = Cv2.ConnectedComponentsWithStats(analysis.oldMat.CvtColor(ColorConversionCodes.BGR2GRAY), labels, stats, centroids);

                    Mat[] splieMat1 = analysis.mat.Split();
                    // In automatic mode the reference area comes from the alpha channel of
                    // analysis.mat, not oldMat.
                    double picTotal1 = Cv2.CountNonZero(splieMat1[3]) * pxPerUnit * pxPerUnit;
                    Vv_total += picTotal1;

                    for (int i = 1; i < centroids.Rows; i++)
                    {

                        totalField++;
                        // stats columns 0 to 4 hold the component's left, top, width, height and
                        // pixel area.
                        int x = stats.At<int>(i, 0);
                        int y = stats.At<int>(i, 1);
                        int width = stats.At<int>(i, 2);
                        int height = stats.At<int>(i, 3);

                        //连通域面积
                        double star = stats.At<int>(i, 4);
                        count += star;
                        if (analysis.phaseModels != null)
                        {
                            for (int k = 0; k < analysis.phaseModels.Count; k++)
                            {
                                PhaseModel phaseModel = analysis.phaseModels[k];
                                Rect newrec = new Rect();
                                Mat newMat = new Mat();

                                try
                                {
                                    //通过颗粒的左上角坐标和宽高获取相颗粒
                                    newrec = new OpenCvSharp.Rect(x, y, width, height);

                                    // Cuts the component's bounding box out of the phase image as
                                    // a sub-Mat; if the box does not fit, the catch measures the
                                    // whole oldMat instead.
                                    newMat = new Mat(phaseModel.mat, newrec);
                                }
                                catch (System.Exception)
                                {
                                    newMat = analysis.oldMat;
                                }

                                Mat hierarchy1 = new Mat();
                                Mat grayMat = Mat.FromImageData(newMat.ToBytes(".png"), ImreadModes.Grayscale);
                                //找到颗粒所有轮廓
                                Cv2.FindContours(grayMat, out Mat[] contours1, hierarchy1, RetrievalModes.External, ContourApproximationModes.ApproxNone);
                                Mat[] split = newMat.Split();
                                //计算颗粒总面积
                                p += Cv2.CountNonZero(split[3]) * pxPerUnit * pxPerUnit;
                                A_list.Add((Cv2.CountNonZero(split[3]) * pxPerUnit * pxPerUnit) * 100.0 / picTotal1);
                            }
                        }
                    }
                }

            }
            // An empty A_list gives an average of 0 instead of the exception that Average would
            // throw.
            double Average = A_list.Count == 0 ? 0 : A_list.Average(m => m);//平均值
            double value = 0;
            if (Vv_total > 0)
            {
                // Pooled content is the total phase area as a percentage of the total reference
                // area; for example, 250 over 5000 gives 5.
                value = Convert.ToDouble(p) * 100 / Convert.ToDouble(Vv_total);//孔隙体积分量Vv
            }

            double sum = 0;
            foreach (var item in A_list)
            {
                // Sums the squared deviations of each per-field percentage from the mean.
                sum += Math.Pow((item - Average), 2);
            }
            double zzz = 0;
            if (totalField > 1)
            {
                // Sample standard deviation with an n-1 divisor, where n is totalField while the
                // sum runs over A_list. The two counts agree when each field has exactly one
                // phase, and with one field or none the deviation stays 0.
                zzz = Math.Pow((sum / (totalField - 1)), 0.5);
            }
            //置信区间
            double repose = 2 * zzz / Math.Pow(totalField, 0.5);
            //相对误差
            double dsm = repose / Average * 100;

            //(5/A)2
            double wcc = Math.Pow((20 * zzz / Average), 2);

            // Values follow the order of getResultConclusionHead. repose is 2s/√n, dsm is
            // repose/Average·100, and wcc is (20s/Average)². Example: s = 1, n = 4, Average = 5
            // gives repose 1, dsm 20 and wcc 16.
            porosity.Add(p.ToString());
            porosity.Add(value.ToString());
            porosity.Add(zzz.ToString());
            porosity.Add(string.Format("±{0}", repose));
            porosity.Add(dsm.ToString());
            // Above 10 percent relative error the last column shows the rounded wcc, otherwise the
            // field count. A zero Average or zero fields makes dsm NaN, which fails the test, so
            // the count is shown.
            porosity.Add(dsm > 10 ? Math.Round(wcc, 0).ToString() : totalField.ToString());

            return porosity;
        }

        public override List<string> getResultConclusionHead()
        {
            // Six headers, one for each value that buildResultConclusion adds, in the same order.
            return new List<string>() { "相面积", "相含量", "标准差", "置信区间", "相对误差", "视场数" };
        }

        /// <summary>
        /// GBT37787的一个测量的支持,结果额外的方法
        /// </summary>
        public class GBT37787MethodAResult : AnalysisResult
        {
            /// <summary>
            /// 设置结果
            /// </summary>
            public override void buildResultBody()
            {
                double pxPerUnit = porositysStandard.globalSettings.pxPerUnit;
                // Cleared first so that a second call rebuilds the rows rather than appending
                // duplicates.
                resultBody.Clear();
                //没有被画的 直接当做一个全局视场
                if (rectangles.Count == 0)
                {
                    // With no rectangles, each phase model gets one row measured over the whole
                    // image, and picTotal is the alpha area of mat.
                    Mat[] splieMat1 = mat.Split();
                    double picTotal = Cv2.CountNonZero(splieMat1[3]) * pxPerUnit * pxPerUnit;
                    for (int i = 0; i < phaseModels.Count; i++)
                    {
                        List<string> values = new List<string>();
                        var fieldOfView = new FieldOfView();
                        fieldOfView.name = "view" + i.ToString();
                        // The row is added before it is filled, so a phase with a null mat leaves
                        // an empty row named view plus its index.
                        resultBody.Add(fieldOfView, values);
                        PhaseModel phaseModel = phaseModels[i];
                        if (phaseModel.mat != null)
                        {
                            OpenCvSharp.Mat frame = phaseModel.mat;
                            Mat hierarchy1 = new Mat();
                            Mat grayMat = Mat.FromImageData(frame.ToBytes(".png"), ImreadModes.Grayscale);

                            //找到颗粒所有轮廓
                            Cv2.FindContours(grayMat, out Mat[] contours1, hierarchy1, RetrievalModes.External, ContourApproximationModes.ApproxNone);

                            Mat[] split = phaseModel.mat.Split();
                            //颗粒的总面积
                            double area = Cv2.CountNonZero(split[3]) * pxPerUnit * pxPerUnit;

                            values.Add(phaseModel.name);
                            values.Add(area.ToString());
                            // The field here is the whole image, so 比例 and 相含量 both hold the phase
                            // area as a percentage of picTotal.
                            values.Add(picTotal > 0 ? ((double)area * 100 / (double)picTotal).ToString() : "0");
                            values.Add(picTotal > 0 ? ((double)area * 100 / (double)picTotal).ToString() : "0");
                        }
                    }
                }
                else
                {
                    //被画的
                    Mat[] splieMat1 = mat.Split();
                    // x counts every rectangle, including skipped ones, so field names can have
                    // gaps in their numbering.
                    for (int x = 0; x < rectangles.Count; x++)
                    {
                        // Skips rectangles with a zero width or height, or lying outside the image.
                        if (rectangles[x].Width == 0 || rectangles[x].Height == 0 || !rectangles[x].IntersectsWith(new System.Drawing.RectangleF(0, 0, mat.Width, mat.Height)))
                            continue;

                        OpenCvSharp.Mat newmat = new Mat();
                        OpenCvSharp.Mat oldmat = new Mat();
                        OpenCvSharp.Mat origalgray = new Mat();

                        // The casts truncate the float coordinates; for example, an X of 10.7
                        // becomes 10.
                        int rect_x = (int)rectangles[x].X;
                        int rect_y = (int)rectangles[x].Y;
                        int rect_width = (int)rectangles[x].Width;
                        int rect_height = (int)rectangles[x].Height;
                        // A rectangle covering the full image measures the full image.
                        if (rectangles[x] == new System.Drawing.RectangleF(0, 0, mat.Width, mat.Height))
                        {
                            rect_x = 0;
                            rect_y = 0;
                            rect_width = mat.Width;
                            rect_height = mat.Height;
                        }
                        else if (rectangles[x].IntersectsWith(new System.Drawing.RectangleF(0, 0, mat.Width, mat.Height)))
                        {
                            // Clips to the image bounds; for example, (-10, 5, 50, 20) on a
                            // 100×100 image becomes (0, 5, 40, 20).
                            var intersectRect = new System.Drawing.RectangleF(rectangles[x].X, rectangles[x].Y, rectangles[x].Width, rectangles[x].Height);
                            intersectRect.Intersect(new System.Drawing.RectangleF(0, 0, mat.Width, mat.Height));
                            rect_x = (int)intersectRect.X;
                            rect_y = (int)intersectRect.Y;
                            rect_width = (int)intersectRect.Width;
                            rect_height = (int)intersectRect.Height;
                        }

                        // picTotal is the alpha area of the whole image and is the same for every
                        // rectangle. allTotal, computed next, is the clipped rectangle's area
                        // truncated to int.
                        double picTotal = Cv2.CountNonZero(splieMat1[3]) * pxPerUnit * pxPerUnit;

                        // Uses the rectangle clipped to the image as the field area.
                        int allTotal = (int)(rect_width * rect_height * pxPerUnit * pxPerUnit);

                        if (phaseModels != null)
                        {
                            for (int i = 0; i < phaseModels.Count; i++)
                            {
                                List<string> values = new List<string>();
                                var fieldOfView = new FieldOfView();
                                // Rows are named by rectangle index x and phase index i, for
                                // example 视场2-相0.
                                fieldOfView.name = "视场" + x.ToString() + "-相" + i.ToString();
                                resultBody.Add(fieldOfView, values);

                                if (x == 1)
                                {
                                    var effectiveses = fieldOfView.effectiveFilteringporosity(porositys);
                                    fieldOfView.porositys = effectiveses;
                                }
                                PhaseModel phaseModel = phaseModels[i];
                                //通过颗粒的左上角坐标和宽高获取相颗粒
                                Rect newrec = new OpenCvSharp.Rect(rect_x, rect_y, rect_width, rect_height);

                                // The sub-Mat assumes the phase image covers the clipped
                                // rectangle. Unlike the automatic path in buildResultConclusion,
                                // there is no catch here, so a smaller phase image throws.
                                Mat newmat1 = new Mat(phaseModel.mat, new OpenCvSharp.Rect(rect_x, rect_y, rect_width, rect_height));

                                Mat hierarchy1 = new Mat();
                                Mat grayMat = Mat.FromImageData(newmat1.ToBytes(".png"), ImreadModes.Grayscale);
                                //找到原图中a相的轮廓
                                Cv2.FindContours(grayMat, out Mat[] contours1, hierarchy1, RetrievalModes.External, ContourApproximationModes.ApproxNone);
                                Mat[] split = newmat1.Split();
                                //计算颗粒总面积
                                double aTotal = Cv2.CountNonZero(split[3]) * pxPerUnit * pxPerUnit;

                                values.Add(phaseModel.name);
                                values.Add(aTotal.ToString());
                                // 比例 is the phase's share of the field rectangle and 相含量 its share
                                // of the whole image. Example at pxPerUnit 1: aTotal 200, a 40×20
                                // field of 800 and picTotal 8000 give 25 and 2.5.
                                values.Add(allTotal > 0 ? ((double)aTotal * 100 / allTotal).ToString() : "0");
                                values.Add(picTotal > 0 ? ((double)aTotal * 100 / (double)picTotal).ToString() : "0");
                            }
                        }
                    }
                }
            }

            public override List<string> getDedicatedResultHead()
            {
                // Four columns in the same order as the values that buildResultBody writes.
                return new List<string>() { "相名称", "相面积", "比例", "相含量" };
            }

            public override double ratingporosity(string type, double value)
            {
                // Returns 0 for any type and value.
                return 0;
            }
        }
    }
}
