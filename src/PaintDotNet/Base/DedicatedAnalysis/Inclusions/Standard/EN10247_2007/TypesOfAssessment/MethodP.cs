/*
 * Produces the EN 10247 (2007) method P results for inclusions. The nested result class turns each
 * field of view into a row of twelve strings: for each class α, β, γ and δ, a rating, the worst
 * length (or diameter for δ) and the worst area. buildResultConclusion reads that row back by
 * fixed index and sums and averages each length and area column over every field of view of every
 * result. So the column order in buildResultBody, getDedicatedResultHead, buildResultConclusion
 * and getResultConclusionHead must change together. The private rating table maps a length band
 * and a width band to a "band,column" string, or "∞" when outside the table.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007.TypesOfAssessment
{
    public class MethodP : MethodOfAssessment
    {
        /// <summary>
        /// Per-image result type handed out by GetAnalysisResult. It fills resultBody with one row
        /// per rectangle.
        /// </summary>
        public class EN10247MethodAResult : AnalysisResult
        {
            public override void buildResultBody()
            {
                // With no rectangles set, the whole image becomes a single field of view. The
                // rectangle stays in the list, so later calls see it.
                if (rectangles.Count == 0)
                {
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height));
                }

                // Clearing first keeps repeated calls from adding duplicate fields of view.
                resultBody.Clear();
                // This instance is built with the parameterless constructor and is used only to
                // reach the private rating table, which needs no standard or resources.
                MethodP methodP = new MethodP();
                for (int i = 0; i < rectangles.Count; i++)
                {
                    List<string> resultValue = new List<string>();
                    FieldOfView fov = new FieldOfView();
                    fov.name = "view" + (i+1);
                    fov.rectangle = rectangles[i];
                    // The row list is stored before it is filled. Every Add below goes into the
                    // same list, so the dictionary entry ends up with all twelve values.
                    resultBody.Add(fov,resultValue);
                    List<Inclusion> inclusionsFOV = fov.effectiveFilteringInclusion(inclusions);

                    // Classes are matched by the enum value's name, so the letters here must equal
                    // the ClassesOfInclusions member names. α, β and γ pick the inclusion with the
                    // largest physicalLength, and δ picks the one with the largest diameter.
                    // FirstOrDefault gives null when the field holds none of that class.
                    Inclusion aMax = inclusionsFOV.Where(inc => inc.classes.ToString().Equals("α")).OrderByDescending(m => m.physicalLength).FirstOrDefault();
                    Inclusion bMax = inclusionsFOV.Where(inc => inc.classes.ToString().Equals("β")).OrderByDescending(m => m.physicalLength).FirstOrDefault();
                    Inclusion cMax = inclusionsFOV.Where(inc => inc.classes.ToString().Equals("γ")).OrderByDescending(m => m.physicalLength).FirstOrDefault();
                    Inclusion dMax = inclusionsFOV.Where(inc => inc.classes.ToString().Equals("δ")).OrderByDescending(m => m.diameter).FirstOrDefault();
                    // Each class always adds exactly three entries, with empty strings when
                    // absent. That fixes class k at indexes 3k to 3k+2, which
                    // buildResultConclusion depends on.
                    if (aMax != null)
                    {
                        resultValue.Add(methodP.ratingMethodPInclusion("α",aMax.physicalLength,aMax.physicalWidth));
                        resultValue.Add(aMax.physicalLength.ToString());
                        // The area is the maximum over all α inclusions in the field, so it can
                        // come from a different inclusion than the longest one.
                        resultValue.Add(inclusionsFOV.Where(inc => inc.classes.ToString().Equals("α")).Max<Inclusion>(s => s.area).ToString());
                    }
                    else
                    {
                        resultValue.Add("");
                        resultValue.Add("");
                        resultValue.Add("");
                    }
                    if (bMax != null)
                    {
                        resultValue.Add(methodP.ratingMethodPInclusion("β", bMax.physicalLength, bMax.physicalWidth));
                        resultValue.Add(bMax.physicalLength.ToString());
                        resultValue.Add(inclusionsFOV.Where(inc => inc.classes.ToString().Equals("β")).Max<Inclusion>(s => s.area).ToString());
                    }
                    else
                    {
                        resultValue.Add("");
                        resultValue.Add("");
                        resultValue.Add("");
                    }
                    if (cMax != null)
                    {
                        resultValue.Add(methodP.ratingMethodPInclusion("γ", cMax.physicalLength, cMax.physicalWidth));
                        resultValue.Add(cMax.physicalLength.ToString());
                        resultValue.Add(inclusionsFOV.Where(inc => inc.classes.ToString().Equals("γ")).Max<Inclusion>(s => s.area).ToString());
                    }
                    else
                    {
                        resultValue.Add("");
                        resultValue.Add("");
                        resultValue.Add("");
                    }
                    if (dMax != null)
                    {
                        // δ is rated on the chosen inclusion's physicalLength, while its second
                        // column shows that inclusion's diameter. The δ rating ignores width.
                        resultValue.Add(methodP.ratingMethodPInclusion("δ", dMax.physicalLength, dMax.physicalWidth));
                        resultValue.Add(dMax.diameter.ToString());
                        resultValue.Add(inclusionsFOV.Where(inc => inc.classes.ToString().Equals("δ")).Max<Inclusion>(s => s.area).ToString());
                    }
                    else
                    {
                        resultValue.Add("");
                        resultValue.Add("");
                        resultValue.Add("");
                    }
                }
            }

            /// <summary>
            /// Column titles in the same order as the twelve values added per field in
            /// buildResultBody.
            /// </summary>
            public override List<string> getDedicatedResultHead()
            {
                return new List<string>() { "α-评级", "α-最坏长度", "α-最坏面积", "β-评级", "β-最坏长度", "β-最坏面积", "γ-评级", "γ-最坏长度", "γ-最坏面积", "δ-评级", "δ-最坏直径", "δ-最坏面积" };
            }

            /// <summary>
            /// Gives 0 for every type and value; ratings for this result come from
            /// ratingMethodPInclusion instead.
            /// </summary>
            public override double ratingInclusion(string type, double value)
            {
                return 0;
            }
        }

        /// <summary>
        /// Leaves inclusionsStandard and resourcesName unset. buildResultBody uses this form only
        /// to call the rating table.
        /// </summary>
        public MethodP()
        {

        }

        /// <summary>
        /// Builds the EN 10247 standard with the given pixel scale and names the resource used for
        /// this method.
        /// </summary>
        public MethodP(double pxPerUnit)
        {
            this.inclusionsStandard = new EN10247_2007(pxPerUnit);
            this.resourcesName = "Template.Manager.item3.Inclusions_EN10247_2007_MethodP";
        }

        /// <summary>
        /// Each call returns a new, empty result whose body is filled later by buildResultBody.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            EN10247MethodAResult result = new EN10247MethodAResult();
            return result;
        }

        /// <summary>
        /// Sums each class's worst length and worst area over all fields of view in all results,
        /// then divides by the number of views. For example, two views with α lengths "12" and ""
        /// give a sum of 12 and a mean of 6, because views with no α inclusion still count in
        /// viewCount.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            List<string> resultValues = new List<string>();

            double aLengthSum = 0;
            double aAreaSum = 0;
            double bLengthSum = 0;
            double bAreaSum = 0;
            double cLengthSum = 0;
            double cAreaSum = 0;
            double dLengthSum = 0;
            double dAreaSum = 0;

            int viewCount = 0;
            foreach (AnalysisResult aResult in analysisResults)
            {
                // Every field of view counts toward viewCount, including fields whose row is all
                // empty strings.
                foreach (AnalysisResult.FieldOfView fov in aResult.resultBody.Keys)
                {
                    viewCount++;
                    List<string> vaules = aResult.resultBody[fov];
                    double aLength = vaules[1] == "" ? 0 : Convert.ToDouble(vaules[1]);
                    double aArea = vaules[2] == "" ? 0 : Convert.ToDouble(vaules[2]);
                    double bLength = vaules[4] == "" ? 0 : Convert.ToDouble(vaules[4]);
                    double bArea = vaules[5] == "" ? 0 : Convert.ToDouble(vaules[5]);
                    double cLength = vaules[7] == "" ? 0 : Convert.ToDouble(vaules[7]);
                    double cArea = vaules[8] == "" ? 0 : Convert.ToDouble(vaules[8]);
                    // For δ this column holds diameters, so the δ "length" sum and mean below are
                    // diameter totals.
                    double dLength = vaules[10] == "" ? 0 : Convert.ToDouble(vaules[10]);
                    double dArea = vaules[11] == "" ? 0 : Convert.ToDouble(vaules[11]);
                    aLengthSum += aLength;
                    aAreaSum += aArea;
                    bLengthSum += bLength;
                    bAreaSum += bArea;
                    cLengthSum += cLength;
                    cAreaSum += cArea;
                    dLengthSum += dLength;
                    dAreaSum += dArea;
                }
            }
            resultValues.Add(aLengthSum.ToString());
            resultValues.Add(aAreaSum.ToString());
            // The guard returns "0" when there are no views instead of dividing 0 by 0.
            resultValues.Add(viewCount == 0 ? "0" : (aLengthSum / viewCount).ToString());
            resultValues.Add(viewCount == 0 ? "0" : (aAreaSum / viewCount).ToString());
            resultValues.Add(bLengthSum.ToString());
            resultValues.Add(bAreaSum.ToString());
            resultValues.Add(viewCount == 0 ? "0" : (bLengthSum / viewCount).ToString());
            resultValues.Add(viewCount == 0 ? "0" : (bAreaSum / viewCount).ToString());
            resultValues.Add(cLengthSum.ToString());
            resultValues.Add(cAreaSum.ToString());
            resultValues.Add(viewCount == 0 ? "0" : (cLengthSum / viewCount).ToString());
            resultValues.Add(viewCount == 0 ? "0" : (cAreaSum / viewCount).ToString());
            resultValues.Add(dLengthSum.ToString());
            resultValues.Add(dAreaSum.ToString());
            resultValues.Add(viewCount == 0 ? "0" : (dLengthSum / viewCount).ToString());
            resultValues.Add(viewCount == 0 ? "0" : (dAreaSum / viewCount).ToString());

            return resultValues;
        }

        /// <summary>
        /// Titles follow resultValues exactly: for each class in α, β, γ, δ order, the length sum,
        /// the area sum, the length mean and the area mean.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            List<string> value = new List<string>()
            {
                "α-最坏长度合计","α-最坏面积合计","α-最坏长度平均值","α-最坏面积平均值",
                "β-最坏长度合计","β-最坏面积合计","β-最坏长度平均值","β-最坏面积平均值",
                "γ-最坏长度合计","γ-最坏面积合计","γ-最坏长度平均值","γ-最坏面积平均值",
                "δ-最坏长度合计","δ-最坏面积合计","δ-最坏长度平均值","δ-最坏面积平均值",
            };

            return value;
        }

        /// <summary>
        /// Picks a length band first and then a width band inside it, and returns "band,column" as
        /// text. Bounds are inclusive: a length of exactly 5.5 falls in band 1. For example, α with
        /// length 30 and width 5 falls in the ≤44 band, then under ≤6, giving "4,3". A NaN length
        /// fails every comparison and falls through to "∞", as does any length above 1410 or any
        /// width above the band's last limit.
        /// </summary>
        private string ratingMethodPInclusion(string type, double value, double width)
        {
            switch (type)
            {
                // The length bands go ≤5.5, ≤11, ≤22, ≤44, ≤88, ≤176, ≤353, ≤705, ≤1410 and number
                // 1 to 9. The width limits repeat in a three-band cycle (2/3/4 at the narrowest),
                // and more width columns open as length grows.
                case "α":
                    if (value <= 5.5)
                    {
                        if (width <= 2)
                        {
                            return "1,3";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 11)
                    {
                        if (width <= 3)
                        {
                            return "2,3";
                        }
                        else if (width <= 8)
                        {
                            return "2,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 22)
                    {
                        if (width <= 4)
                        {
                            return "3,3";
                        }
                        else if (width <= 12)
                        {
                            return "3,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 44)
                    {
                        // From this band on, the narrowest width limit starts one column lower
                        // than in the shorter bands, so a width of 2 gives column 2 rather than 3.
                        if (width <= 2)
                        {
                            return "4,2";
                        }
                        else if (width <= 6)
                        {
                            return "4,3";
                        }
                        else if (width <= 16)
                        {
                            return "4,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 88)
                    {
                        if (width <= 3)
                        {
                            return "5,2";
                        }
                        else if (width <= 8)
                        {
                            return "5,3";
                        }
                        else if (width <= 23)
                        {
                            return "5,4";
                        }
                        else if (width <= 65)
                        {
                            return "5,5";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 176)
                    {
                        if (width <= 4)
                        {
                            return "6,2";
                        }
                        else if (width <= 12)
                        {
                            return "6,3";
                        }
                        else if (width <= 33)
                        {
                            return "6,4";
                        }
                        else if (width <= 93)
                        {
                            return "6,5";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 353)
                    {
                        if (width <= 2)
                        {
                            return "7,1";
                        }
                        else if (width <= 6)
                        {
                            return "7,2";
                        }
                        else if (width <= 16)
                        {
                            return "7,3";
                        }
                        else if (width <= 46)
                        {
                            return "7,4";
                        }
                        else if (width <= 131)
                        {
                            return "7,5";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 705)
                    {
                        if (width <= 3)
                        {
                            return "8,1";
                        }
                        else if (width <= 8)
                        {
                            return "8,2";
                        }
                        else if (width <= 23)
                        {
                            return "8,3";
                        }
                        else if (width <= 65)
                        {
                            return "8,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 1410)
                    {
                        if (width <= 4)
                        {
                            return "9,1";
                        }
                        else if (width <= 12)
                        {
                            return "9,2";
                        }
                        else if (width <= 33)
                        {
                            return "9,3";
                        }
                        else if (width <= 93)
                        {
                            return "9,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else
                    {
                        return "∞";
                    }
                // β uses exactly the same bands, limits and results as α.
                case "β":
                    if (value <= 5.5)
                    {
                        if (width <= 2)
                        {
                            return "1,3";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 11)
                    {
                        if (width <= 3)
                        {
                            return "2,3";
                        }
                        else if (width <= 8)
                        {
                            return "2,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 22)
                    {
                        if (width <= 4)
                        {
                            return "3,3";
                        }
                        else if (width <= 12)
                        {
                            return "3,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 44)
                    {
                        if (width <= 2)
                        {
                            return "4,2";
                        }
                        else if (width <= 6)
                        {
                            return "4,3";
                        }
                        else if (width <= 16)
                        {
                            return "4,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 88)
                    {
                        if (width <= 3)
                        {
                            return "5,2";
                        }
                        else if (width <= 8)
                        {
                            return "5,3";
                        }
                        else if (width <= 23)
                        {
                            return "5,4";
                        }
                        else if (width <= 65)
                        {
                            return "5,5";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 176)
                    {
                        if (width <= 4)
                        {
                            return "6,2";
                        }
                        else if (width <= 12)
                        {
                            return "6,3";
                        }
                        else if (width <= 33)
                        {
                            return "6,4";
                        }
                        else if (width <= 93)
                        {
                            return "6,5";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 353)
                    {
                        if (width <= 2)
                        {
                            return "7,1";
                        }
                        else if (width <= 6)
                        {
                            return "7,2";
                        }
                        else if (width <= 16)
                        {
                            return "7,3";
                        }
                        else if (width <= 46)
                        {
                            return "7,4";
                        }
                        else if (width <= 131)
                        {
                            return "7,5";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 705)
                    {
                        if (width <= 3)
                        {
                            return "8,1";
                        }
                        else if (width <= 8)
                        {
                            return "8,2";
                        }
                        else if (width <= 23)
                        {
                            return "8,3";
                        }
                        else if (width <= 65)
                        {
                            return "8,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 1410)
                    {
                        if (width <= 4)
                        {
                            return "9,1";
                        }
                        else if (width <= 12)
                        {
                            return "9,2";
                        }
                        else if (width <= 33)
                        {
                            return "9,3";
                        }
                        else if (width <= 93)
                        {
                            return "9,4";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else
                    {
                        return "∞";
                    }
                // γ keeps the same length bands, but its second number runs from 7 to 10. It also
                // accepts fewer wide columns in bands 5 to 7: widths above 23, 33 and 46 give "∞"
                // there, where α allowed 65, 93 and 131. For example, γ with length 60 and width
                // 30 gives "∞", while α with the same size gives "5,5".
                case "γ":
                    if (value <= 5.5)
                    {
                        if (width <= 2)
                        {
                            return "1,9";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 11)
                    {
                        if (width <= 3)
                        {
                            return "2,9";
                        }
                        else if (width <= 8)
                        {
                            return "2,10";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 22)
                    {
                        if (width <= 4)
                        {
                            return "3,9";
                        }
                        else if (width <= 12)
                        {
                            return "3,10";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 44)
                    {
                        if (width <= 2)
                        {
                            return "4,8";
                        }
                        else if (width <= 6)
                        {
                            return "4,9";
                        }
                        else if (width <= 16)
                        {
                            return "4,10";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 88)
                    {
                        if (width <= 3)
                        {
                            return "5,8";
                        }
                        else if (width <= 8)
                        {
                            return "5,9";
                        }
                        else if (width <= 23)
                        {
                            return "5,10";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 176)
                    {
                        if (width <= 4)
                        {
                            return "6,8";
                        }
                        else if (width <= 12)
                        {
                            return "6,9";
                        }
                        else if (width <= 33)
                        {
                            return "6,10";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 353)
                    {
                        if (width <= 2)
                        {
                            return "7,7";
                        }
                        else if (width <= 6)
                        {
                            return "7,8";
                        }
                        else if (width <= 16)
                        {
                            return "7,9";
                        }
                        else if (width <= 46)
                        {
                            return "7,10";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 705)
                    {
                        if (width <= 3)
                        {
                            return "8,7";
                        }
                        else if (width <= 8)
                        {
                            return "8,8";
                        }
                        else if (width <= 23)
                        {
                            return "8,9";
                        }
                        else if (width <= 65)
                        {
                            return "8,10";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else if (value <= 1410)
                    {
                        if (width <= 4)
                        {
                            return "9,7";
                        }
                        else if (width <= 12)
                        {
                            return "9,8";
                        }
                        else if (width <= 33)
                        {
                            return "9,9";
                        }
                        else if (width <= 93)
                        {
                            return "9,10";
                        }
                        else
                        {
                            return "∞";
                        }
                    }
                    else
                    {
                        return "∞";
                    }
                // δ ignores width, stops at band 6 (length ≤176) and always uses column 6. For
                // example, a length of 100 gives "6,6" and 200 gives "∞".
                case "δ":
                    if (value <= 5.5)
                    {
                        return "1,6";
                    }
                    else if (value <= 11)
                    {
                        return "2,6";
                    }
                    else if (value <= 22)
                    {
                        return "3,6";
                    }
                    else if (value <= 44)
                    {
                        return "4,6";
                    }
                    else if (value <= 88)
                    {
                        return "5,6";
                    }
                    else if (value <= 176)
                    {
                        return "6,6";
                    }
                    else
                    {
                        return "∞";
                    }
                // Any type string other than the four class letters rates as "∞"; buildResultBody
                // only passes those four.
                default:
                    return "∞";
            }
        }
    }
}
