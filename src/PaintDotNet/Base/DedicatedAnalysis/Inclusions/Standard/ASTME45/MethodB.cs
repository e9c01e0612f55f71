/*
 * Measures inclusion lengths for four inclusion classes (A, B, C, D), each split by physical width
 * into a thin band and a thick band, and combines the results across fields of view. For each
 * rectangle, or for the whole image when there are none, the nested result class builds sixteen
 * strings: the maximum and average physicalLength for each class and band, in a fixed order.
 * buildResultConclusion reads those strings back by position, keeps the overall maximum and
 * averages the per-field averages. Both header methods list sixteen labels in the same order, so
 * all of these lists must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ASTME45
{
    /// <summary>
    /// ASTM E45 方法B 夹杂物分析
    /// </summary>
    public class MethodB : MethodOfAssessment
    {
        /// <summary>
        /// pxPerUnit is passed only to the ASTME45 standard object; the code below reads
        /// physicalWidth and physicalLength from each inclusion and does no pixel conversion
        /// itself.
        /// </summary>
        public MethodB(double pxPerUnit) : base()
        {
            inclusionsStandard = new ASTME45(pxPerUnit);
            resourcesName = "Template.Manager.item3.Inclusions_ASTME45_MethodB";
        }

        /// <summary>
        /// Each call returns a new, empty nested result, so separate analyses share no body data.
        /// </summary>
        public override MethodOfAssessment.AnalysisResult GetAnalysisResult()
        {
            ASTME45MethodAResult analysisResult = new ASTME45MethodAResult();
            return analysisResult;
        }

        public override List<string> buildResultConclusion(List<MethodOfAssessment.AnalysisResult> analysisResults)
        {
            List<string> results = new List<string>();
            // Slot k holds one class and band pair, and it matches positions 2k (maximum) and 2k+1
            // (average) in every field's value list.
            double[] maxLengths = new double[8];
            double[] sumAverageLengths = new double[8];
            // This counts fields of view across all results, not results; a result with three
            // rectangles adds three.
            int fovCount = 0;
            foreach (MethodOfAssessment.AnalysisResult analysisResult in analysisResults)
            {
                foreach(var fov in analysisResult.resultBody.Keys)
                {
                    fovCount++;
                    List<string> values = analysisResult.resultBody[fov];
                    double[] fovMax = new double[8];
                    double[] fovAverage = new double[8];
                    for (int k = 0; k < 8; k++)
                    {
                        // For example, k = 2 (B thin) reads values[4] as the maximum and values[5]
                        // as the average. A list with fewer than sixteen entries makes this
                        // indexing throw.
                        fovMax[k] = Convert.ToDouble(values[2 * k]);
                        fovAverage[k] = Convert.ToDouble(values[2 * k + 1]);
                    }
                    for (int k = 0; k < 8; k++)
                    {
                        // The running maximum starts at 0, so a field that wrote "0" for an empty
                        // band never lowers it.
                        maxLengths[k] = maxLengths[k] > fovMax[k] ? maxLengths[k] : fovMax[k];
                        // The final average is the mean of the per-field averages and is not
                        // weighted by how many inclusions each field had. Fields averaging 10 (one
                        // inclusion) and 20 (five inclusions) give 15, and an empty field's 0
                        // pulls it down: 10 and 0 give 5.
                        sumAverageLengths[k] += fovAverage[k];
                    }
                }
            }
            for (int k = 0; k < 8; k++)
            {
                results.Add(maxLengths[k].ToString());
                // With no fields at all, "0" is written directly, because dividing by zero would
                // produce NaN.
                results.Add(fovCount == 0 ? "0" : (sumAverageLengths[k] / fovCount).ToString());
            }
            return results;
        }

        public override List<string> getResultConclusionHead()
        {
            // These labels follow the same order, maximum then average for each class and band,
            // that buildResultConclusion produces.
            return new List<string> { "A细-最长夹杂物长度", "A细-夹杂物平均长度", "A粗-最长夹杂物长度", "A粗-夹杂物平均长度", "B细-最长夹杂物长度", "B细-夹杂物平均长度", "B粗-最长夹杂物长度", "B粗-夹杂物平均长度", "C细-最长夹杂物长度", "C细-夹杂物平均长度", "C粗-最长夹杂物长度", "C粗-夹杂物平均长度", "D细-最长夹杂物长度", "D细-夹杂物平均长度", "D粗-最长夹杂物长度", "D粗-夹杂物平均长度" };
        }

        public class ASTME45MethodAResult : MethodOfAssessment.AnalysisResult
        {
            public override void buildResultBody()
            {
                // The whole-image rectangle is added to the shared rectangles list itself, so
                // later calls also see it.
                if (rectangles.Count == 0)
                {
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height));
                }

                // The body is cleared first so that calling this again rebuilds it instead of
                // adding duplicate fields.
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++)
                {
                    List<string> values = new List<string>();
                    FieldOfView fieldOfView = new FieldOfView();
                    fieldOfView.name = "view" + (i + 1).ToString();
                    fieldOfView.rectangle = rectangles[i];
                    // The values list is stored before it is filled; the Add calls below fill it
                    // through the same reference.
                    resultBody.Add(fieldOfView, values);

                    // Only inclusions kept by this field's filter are measured for that field.
                    List<Inclusion> inclusionsFiltering = fieldOfView.effectiveFilteringInclusion(inclusions);

                    /// A 细 标准模型
                    #region part1: A细 标准模型

                    List<Inclusion> A细_标准模型变形夹杂物模型 = inclusionsFiltering.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth <= 4);
                    // Thin A means width ≤ 4 and thick A means 4 < width ≤ 12, so an A inclusion
                    // of width 12.5 is in neither band. An empty band writes "0", because Max and
                    // Average throw on an empty list.
                    values.Add(A细_标准模型变形夹杂物模型.Count == 0 ? "0" : A细_标准模型变形夹杂物模型.Max(s => s.physicalLength).ToString());
                    values.Add(A细_标准模型变形夹杂物模型.Count == 0 ? "0" : A细_标准模型变形夹杂物模型.Average(s => s.physicalLength).ToString());

                    #endregion

                    /// A 粗 标准模型
                    #region part1: A粗 标准模型

                    List<Inclusion> A粗_标准模型变形夹杂物模型 = inclusionsFiltering.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth > 4 && inc.physicalWidth <= 12);
                    values.Add(A粗_标准模型变形夹杂物模型.Count == 0 ? "0" : A粗_标准模型变形夹杂物模型.Max(s => s.physicalLength).ToString());
                    values.Add(A粗_标准模型变形夹杂物模型.Count == 0 ? "0" : A粗_标准模型变形夹杂物模型.Average(s => s.physicalLength).ToString());

                    #endregion

                    /// B 细 标准模型
                    #region part1: B细 标准模型

                    List<Inclusion> B细_标准模型变形夹杂物模型 = inclusionsFiltering.FindAll(inc => object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9);
                    // B uses width ≤ 9 for thin and 9 < width ≤ 15 for thick.
                    values.Add(B细_标准模型变形夹杂物模型.Count == 0 ? "0" : B细_标准模型变形夹杂物模型.Max(s => s.physicalLength).ToString());
                    values.Add(B细_标准模型变形夹杂物模型.Count == 0 ? "0" : B细_标准模型变形夹杂物模型.Average(s => s.physicalLength).ToString());

                    #endregion

                    /// B 粗 标准模型
                    #region part1: B粗 标准模型

                    List<Inclusion> B粗_标准模型变形夹杂物模型 = inclusionsFiltering.FindAll(inc => object.Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15);
                    values.Add(B粗_标准模型变形夹杂物模型.Count == 0 ? "0" : B粗_标准模型变形夹杂物模型.Max(s => s.physicalLength).ToString());
                    values.Add(B粗_标准模型变形夹杂物模型.Count == 0 ? "0" : B粗_标准模型变形夹杂物模型.Average(s => s.physicalLength).ToString());

                    #endregion

                    /// C 细 标准模型
                    #region part1: C细 标准模型

                    List<Inclusion> C细_标准模型变形夹杂物模型 = inclusionsFiltering.FindAll(inc => object.Equals(inc.type.type, "C") && inc.physicalWidth <= 5);
                    // C uses width ≤ 5 for thin and 5 < width ≤ 12 for thick.
                    values.Add(C细_标准模型变形夹杂物模型.Count == 0 ? "0" : C细_标准模型变形夹杂物模型.Max(s => s.physicalLength).ToString());
                    values.Add(C细_标准模型变形夹杂物模型.Count == 0 ? "0" : C细_标准模型变形夹杂物模型.Average(s => s.physicalLength).ToString());

                    #endregion

                    /// C 粗 标准模型
                    #region part1: C粗 标准模型

                    List<Inclusion> C粗_标准模型变形夹杂物模型 = inclusionsFiltering.FindAll(inc => object.Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12);
                    values.Add(C粗_标准模型变形夹杂物模型.Count == 0 ? "0" : C粗_标准模型变形夹杂物模型.Max(s => s.physicalLength).ToString());
                    values.Add(C粗_标准模型变形夹杂物模型.Count == 0 ? "0" : C粗_标准模型变形夹杂物模型.Average(s => s.physicalLength).ToString());

                    #endregion

                    /// D 细 标准模型
                    #region part1: D细 标准模型

                    List<Inclusion> D细_标准模型变形夹杂物模型 = inclusionsFiltering.FindAll(inc => object.Equals(inc.type.type, "D") && inc.physicalWidth <= 8);
                    // D uses width ≤ 8 for thin and 8 < width ≤ 13 for thick; any wider inclusion
                    // is left out.
                    values.Add(D细_标准模型变形夹杂物模型.Count == 0 ? "0" : D细_标准模型变形夹杂物模型.Max(s => s.physicalLength).ToString());
                    values.Add(D细_标准模型变形夹杂物模型.Count == 0 ? "0" : D细_标准模型变形夹杂物模型.Average(s => s.physicalLength).ToString());

                    #endregion

                    /// D 粗 标准模型
                    #region part1: D粗 标准模型

                    List<Inclusion> D粗_标准模型变形夹杂物模型 = inclusionsFiltering.FindAll(inc => object.Equals(inc.type.type, "D") && inc.physicalWidth > 8 && inc.physicalWidth <= 13);
                    values.Add(D粗_标准模型变形夹杂物模型.Count == 0 ? "0" : D粗_标准模型变形夹杂物模型.Max(s => s.physicalLength).ToString());
                    values.Add(D粗_标准模型变形夹杂物模型.Count == 0 ? "0" : D粗_标准模型变形夹杂物模型.Average(s => s.physicalLength).ToString());

                    #endregion

                }
            }

            public override List<string> getDedicatedResultHead()
            {
                // These per-field labels are worded differently from the conclusion headers but
                // keep the same sixteen-slot order as buildResultBody.
                return new List<string> { "A细-最坏夹杂物长度", "A细-夹杂物长度", "A粗-最坏夹杂物长度", "A粗-夹杂物长度", "B细-最坏夹杂物长度", "B细-夹杂物长度", "B粗-最坏夹杂物长度", "B粗-夹杂物长度", "C细-最坏夹杂物长度", "C细-夹杂物长度", "C粗-最坏夹杂物长度", "C粗-夹杂物长度", "D细-最坏夹杂物长度", "D细-夹杂物长度", "D粗-最坏夹杂物长度", "D粗-夹杂物长度" };
            }

            public override double ratingInclusion(string type, double value)
            {
                return 0;
            }
        }
    }
}
