/*
 * Rates B and D type inclusions for an ASTM E45 assessment. GetAnalysisResult supplies the nested
 * result class, whose buildResultBody splits the image into fields. For each field it sums fine
 * and coarse B lengths and counts fine and coarse D inclusions, turning each into a severity level
 * through ratingInclusion. buildResultConclusion then reads those four levels from every result,
 * adds up the levels from 0.5 to 2.5, and divides the B and D totals by the summed image area. The
 * two conclusion values line up with getResultConclusionHead, and the four per-field values with
 * getDedicatedResultHead.
 */
using System;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using PaintDotNet.Base.Res;
using OpenCvSharp;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ASTME45
{
    /// <summary>
    /// ASTM E 45 方法 E(图片挑选法)
    /// </summary>
    public unsafe class MethodE : MethodOfAssessment
    {
        public MethodE(double pxPerUnit)
        {
            // Each method instance owns a new ASTME45 standard built from the given pxPerUnit.
            inclusionsStandard = new ASTME45(pxPerUnit);
            resourcesName = "Template.Manager.item3.Inclusions_ASTME45_MethodE";
        }

        public override AnalysisResult GetAnalysisResult()
        {
            // Callers get the nested result type, whose four-column layout buildResultConclusion
            // relies on.
            return new ASTME45MethodAResult();
        }

        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            List<string> resultConclusion = new List<string>();
            // There is one counter per column and level. Max and Min count the first two columns
            // (B fine, B coarse), DMax and DMin the last two (D fine, D coarse). A name without a
            // level suffix counts level 0.5.
            double sumArea = 0;
            double sumMaxSample = 0;
            double sumMaxSample1_0 = 0;
            double sumMaxSample1_5 = 0;
            double sumMaxSample2_0 = 0;
            double sumMaxSample2_5 = 0;
            double sumMinSample = 0;
            double sumMinSample1_0 = 0;
            double sumMinSample1_5 = 0;
            double sumMinSample2_0 = 0;
            double sumMinSample2_5 = 0;
            double sumDMaxSample = 0;
            double sumDMaxSample1_0 = 0;
            double sumDMaxSample1_5 = 0;
            double sumDMaxSample2_0 = 0;
            double sumDMaxSample2_5 = 0;
            double sumDMinSample = 0;
            double sumDMinSample1_0 = 0;
            double sumDMinSample1_5 = 0;
            double sumDMinSample2_0 = 0;
            double sumDMinSample2_5 = 0;
            // This is the pixel length in microns; its square scales the image area below to
            // square millimetres.
            var pxPerUnit = inclusionsStandard.globalSettings.pxPerUnit;
            for (int i = 0; i < analysisResults.Count; i++)
            {
                var analysisResult = analysisResults[i];
                // Pixel counts are divided by 1000 before multiplying: a 2000 by 1500 image gives
                // 3, and with pxPerUnit 0.5 an area of 0.75.
                double dPicWidth = Convert.ToDouble(analysisResult.mat.Width) / Convert.ToDouble(1000);
                double dPicHeight = Convert.ToDouble(analysisResult.mat.Height) / Convert.ToDouble(1000);
                double dPicArea = dPicWidth * dPicHeight;
                double pArea = dPicArea * pxPerUnit * pxPerUnit;
                sumArea += pArea;
                // Counts fields whose fine-B level is 0.5. Matching is by string, so it relies on
                // ToString having produced "0.5", "1", "1.5", "2" and "2.5"; 1.0 prints as "1".
                // Levels 0 and 3.0 to 5.0 match none of these and add nothing.
                sumMaxSample += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "0.5").Count();
                sumMaxSample1_0 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "1").Count();
                sumMaxSample1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "1.5").Count();
                sumMaxSample2_0 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "2").Count();
                sumMaxSample2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "2.5").Count();

                // Index 1 holds the coarse-B level.
                sumMinSample += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "0.5").Count();
                sumMinSample1_0 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "1").Count();
                sumMinSample1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "1.5").Count();
                sumMinSample2_0 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "2").Count();
                sumMinSample2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "2.5").Count();

                // Index 2 holds the fine-D level.
                sumDMaxSample += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "0.5").Count();
                sumDMaxSample1_0 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "1").Count();
                sumDMaxSample1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "1.5").Count();
                sumDMaxSample2_0 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "2").Count();
                sumDMaxSample2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "2.5").Count();

                // Index 3 holds the coarse-D level.
                sumDMinSample += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "0.5").Count();
                sumDMinSample1_0 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "1").Count();
                sumDMinSample1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "1.5").Count();
                sumDMinSample2_0 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "2").Count();
                sumDMinSample2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "2.5").Count();
            }

            // Each count is weighted by its level, and fine and coarse B are pooled: one field
            // rated 1.0 fine and 0.5 coarse gives 1.5.
            double maxValue = 
                sumMaxSample * 0.5 +
                sumMaxSample1_0 * 1.0 +
                sumMaxSample1_5 * 1.5 +
                sumMaxSample2_0 * 2.0 +
                sumMaxSample2_5 * 2.5 +

                sumMinSample * 0.5 +
                sumMinSample1_0 * 1.0 +
                sumMinSample1_5 * 1.5 +
                sumMinSample2_0 * 2.0 +
                sumMinSample2_5 * 2.5;
            // The two D columns are weighted and pooled the same way.
            double dMaxValue =
                sumDMaxSample * 0.5 +
                sumDMaxSample1_0 * 1.0 +
                sumDMaxSample1_5 * 1.5 +
                sumDMaxSample2_0 * 2.0 +
                sumDMaxSample2_5 * 2.5 +

                sumDMinSample * 0.5 +
                sumDMinSample1_0 * 1.0 +
                sumDMinSample1_5 * 1.5 +
                sumDMinSample2_0 * 2.0 +
                sumDMinSample2_5 * 2.5;

            // Division by the total area is guarded against zero, so an empty result list gives
            // "0" for both values; in the running example 1.5 over 0.75 gives "2".
            resultConclusion.Add((sumArea == 0 ? "0" : (maxValue / sumArea).ToString()));
            resultConclusion.Add((sumArea == 0 ? "0" : (dMaxValue / sumArea).ToString()));
            return resultConclusion;
        }
        public override List<string> getResultConclusionHead()
        {
            // The headings follow the order of the two conclusion values.
            return new List<string>()
            {
                "B类评级",
                "D类评级"
            };
        }


        /// <summary>
        /// ASTM E 45 方法 A(标准图谱法) 结果
        /// </summary>
        public class ASTME45MethodAResult : AnalysisResult
        {

            public override void buildResultBody()
            {
                // With no fields marked, the whole image becomes one field; the rectangle is added
                // to the list itself, so it stays there for later calls.
                if (rectangles.Count == 0)
                {
                    rectangles.Add(new System.Drawing.RectangleF(0, 0, mat.Width, mat.Height));
                }
                // Cleared so that a rebuild replaces the rows instead of appending to them.
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++)
                {
                    List<string> inclusionCondition = new List<string>();
                    var fov = new FieldOfView();
                    fov.name = $"view{i + 1}";
                    fov.rectangle = rectangles[i];
                    // The list is stored before it is filled; the Adds below still show through
                    // because the dictionary holds the same reference.
                    resultBody.Add(fov, inclusionCondition);
                    // Only inclusions kept by this field's effectiveFilteringInclusion are rated.
                    // Four values follow in order: the summed physical length of B up to 9 wide,
                    // then of B over 9 up to 15. Then come the counts of D up to 8 wide and of D
                    // over 8 up to 13. Wider inclusions fall in no column. Each value is passed
                    // through ratingInclusion and stored as a string.
                    List<Inclusion> fovInclusions = fov.effectiveFilteringInclusion(inclusions);
                    // 细B集中性
                    inclusionCondition.Add(ratingInclusion("B", fovInclusions.FindAll(inc => Object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Count == 0 ? 0 : fovInclusions.Where(inc => Object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Sum(s => s.physicalLength)).ToString());
                    // 粗B集中性
                    inclusionCondition.Add(ratingInclusion("B",
                        fovInclusions.FindAll(inc => Object.Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Count == 0 ? 0 : fovInclusions.FindAll(inc => Object.Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Sum(s => s.physicalLength)).ToString());
                    // 细D数量
                    inclusionCondition.Add(ratingInclusion("D", fovInclusions.FindAll(inc => Object.Equals(inc.type.type, "D") && inc.physicalWidth <= 8).Count()).ToString());
                    // 粗D数量
                    inclusionCondition.Add(ratingInclusion("D", fovInclusions.FindAll(inc => Object.Equals(inc.type.type, "D") && inc.physicalWidth > 8 && inc.physicalWidth <= 13).Count()).ToString());
                }
            }

            public override List<string> getDedicatedResultHead()
            {
                // The headings follow the order of the four per-field values.
                return new List<string>()
                {
                    "B细",
                    "B粗",
                    "D细",
                    "D粗"
                };
            }

            public override double ratingInclusion(string type, double value)
            {
                // Each type walks a ladder of strict less-than thresholds: below the first gives
                // 0, each further band adds 0.5, and reaching the last gives 5.0. For B, a summed
                // length of 200 lies between 184.2 and 342.7 and rates 1.5.
                switch (type)
                {
                    // buildResultBody in this class passes only B and D, so the A and C ladders
                    // serve other callers.
                    case "A":
                        if (value < 37)
                        {
                            return 0.0;
                        }
                        if (value < 127)
                        {
                            return 0.5;
                        }
                        if (value < 261)
                        {
                            return 1.0;
                        }
                        if (value < 436.1)
                        {
                            return 1.5;
                        }
                        if (value < 649)
                        {
                            return 2.0;
                        }
                        if (value < 898)
                        {
                            return 2.5;
                        }
                        if (value < 1181)
                        {
                            return 3.0;
                        }
                        if (value < 1498)
                        {
                            return 3.5;
                        }
                        if (value < 1898)
                        {
                            return 4.0;
                        }
                        if (value < 2230)
                        {
                            return 4.5;
                        }
                        else
                        {
                            return 5.0;
                        }
                    case "B":
                        if (value < 17.2)
                        {
                            return 0;
                        }
                        if (value < 76.8)
                        {
                            return 0.5;
                        }
                        if (value < 184.2)
                        {
                            return 1.0;
                        }
                        if (value < 342.7)
                        {
                            return 1.5;
                        }
                        if (value < 554.7)
                        {
                            return 2.0;
                        }
                        if (value < 822.2)
                        {
                            return 2.5;
                        }
                        if (value < 1147)
                        {
                            return 3.0;
                        }
                        if (value < 1530)
                        {
                            return 3.5;
                        }
                        if (value < 1973)
                        {
                            return 4.0;
                        }
                        if (value < 2476)
                        {
                            return 4.5;
                        }
                        else
                        {
                            return 5.0;
                        }
                    case "C":
                        if (value < 17.8)
                        {
                            return 0;
                        }
                        if (value < 75.6)
                        {
                            return 0.5;
                        }
                        if (value < 176)
                        {
                            return 1.0;
                        }
                        if (value < 320.5)
                        {
                            return 1.5;
                        }
                        if (value < 510.3)
                        {
                            return 2.0;
                        }
                        if (value < 746.1)
                        {
                            return 2.5;
                        }
                        if (value < 1029)
                        {
                            return 3.0;
                        }
                        if (value < 1359)
                        {
                            return 3.5;
                        }
                        if (value < 1737)
                        {
                            return 4.0;
                        }
                        if (value < 2163)
                        {
                            return 4.5;
                        }
                        else
                        {
                            return 5.0;
                        }
                    // D rates a count against the squares 1 to 100: 10 inclusions are at least 9
                    // and below 16, so 1.5, and none gives 0.
                    case "D":
                        if (value < 1)
                        {
                            return 0.0;
                        }
                        if (value < 4)
                        {
                            return 0.5;
                        }
                        if (value < 9)
                        {
                            return 1.0;
                        }
                        if (value < 16)
                        {
                            return 1.5;
                        }
                        if (value < 25)
                        {
                            return 2.0;
                        }
                        if (value < 36)
                        {
                            return 2.5;
                        }
                        if (value < 49)
                        {
                            return 3.0;
                        }
                        if (value < 64)
                        {
                            return 3.5;
                        }
                        if (value < 81)
                        {
                            return 4.0;
                        }
                        if (value < 100)
                        {
                            return 4.5;
                        }
                        else
                        {
                            return 5.0;
                        }
                    // Any other type string rates 0.
                    default:
                        return 0;
                }
            }
        }
    }
}
