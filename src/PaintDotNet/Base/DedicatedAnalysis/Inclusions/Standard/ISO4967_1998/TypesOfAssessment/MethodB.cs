/*
 * Rates inclusions per field of view in the same way as the worst-field method, but sums the
 * ratings over all fields into a total and an average per type. The nested result class builds a
 * nine-entry rating row per field. buildResultConclusion tallies how often each rating string
 * appears per type across every row of every result. It then weights each rating by its tally to
 * get totals and divides by the number of fields to get averages. The thin and thick columns of a
 * type feed one tally, so a type's total covers both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ISO4967_1998.TypesOfAssessment
{
    public class MethodB : MethodOfAssessment
    {
        public class ISO4967MethodBResult : AnalysisResult
        {
            /// <summary>
            /// Produces one row per rectangle, or one row for the whole image when none are set,
            /// replacing any earlier rows.
            /// </summary>
            public override void buildResultBody()
            {
                if (rectangles.Count == 0)
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height));
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++)
                {
                    List<string> bd = new List<string>();
                    FieldOfView p = new FieldOfView();
                    p.name = "view" + (i + 1).ToString();
                    p.rectangle = rectangles[i];
                    // The list is filled after being added; the dictionary keeps the same
                    // reference.
                    resultBody.Add(p, bd);

                    // Cap for the length sums below: rectangle height times pxPerUnit.
                    double fieldOfViewLength = rectangles[i].Height * inclusionsStandard.globalSettings.pxPerUnit;
                    // The filtered inclusions are both kept on the field and rated, so the stored
                    // list matches the row.
                    List<Inclusion> tempInclusions = p.effectiveFilteringInclusion(inclusions);
                    p.inclusions = tempInclusions;
                    // Width splits as in the worst-field method: thin at or below 4, 9 and 5 for
                    // A, B and C, thick above.
                    bd.Add(ratingInclusion("A", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth <= 4), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("A", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth > 4), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("B", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("B", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "B") && inc.physicalWidth > 9), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("C", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "C") && inc.physicalWidth <= 5), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("C", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "C") && inc.physicalWidth > 5), fieldOfViewLength)).ToString());
                    // Here the D size split and the DS sum use physicalWidth rather than diameter.
                    // The two D columns count widths above 3 up to 8 and widths above 8. For
                    // example, three D inclusions of width 5 give a count of 3, rated 0.5. A D
                    // inclusion of width 3 or less is counted in neither column.
                    bd.Add(ratingInclusion("D", tempInclusions.FindAll(inc => object.Equals(inc.type.type, "D") && inc.physicalWidth > 3 && inc.physicalWidth <= 8).Count()).ToString());
                    bd.Add(ratingInclusion("D", tempInclusions.FindAll(inc => object.Equals(inc.type.type, "D") && inc.physicalWidth > 8).Count()).ToString());
                    // DS sums the widths of all DS inclusions. For example, widths 20 and 20 give
                    // 40, rated 2.
                    bd.Add(ratingInclusion("DS", tempInclusions.FindAll(inc => object.Equals(inc.type.type, "DS")).Sum(s => s.physicalWidth)).ToString());

                }
            }
            public override List<string> getDedicatedResultHead()
            {
                return new List<string>() { "A细", "A粗", "B细", "B粗", "C细", "C粗", "D细", "D粗", "DS" };
            }
            /// <summary>
            /// Same step tables: below the first bound rates 0, then 0.5 steps up to 3, then 5 at
            /// or above the last bound. For example, B with 100 lies in 77 to 184 and rates 1, and
            /// C with 2000 rates 5.
            /// </summary>
            public override double ratingInclusion(string type, double value)
            {
                switch (type)
                {
                    case "A":
                        if (value < 37) return 0;
                        else if (value >= 37 && value < 127) return 0.5;
                        else if (value >= 127 && value < 261) return 1;
                        else if (value >= 261 && value < 436) return 1.5;
                        else if (value >= 436 && value < 649) return 2;
                        else if (value >= 649 && value < 898) return 2.5;
                        else if (value >= 898 && value < 1181) return 3;
                        else return 5;
                    case "B":
                        if (value < 17) return 0;
                        else if (value >= 17 && value < 77) return 0.5;
                        else if (value >= 77 && value < 184) return 1;
                        else if (value >= 184 && value < 342) return 1.5;
                        else if (value >= 342 && value < 555) return 2;
                        else if (value >= 555 && value < 822) return 2.5;
                        else if (value >= 822 && value < 1147) return 3;
                        else return 5;
                    case "C":
                        if (value < 18) return 0;
                        else if (value >= 18 && value < 76) return 0.5;
                        else if (value >= 76 && value < 176) return 1;
                        else if (value >= 176 && value < 320) return 1.5;
                        else if (value >= 320 && value < 510) return 2;
                        else if (value >= 510 && value < 746) return 2.5;
                        else if (value >= 746 && value < 1029) return 3;
                        else return 5;
                    case "D":
                        if (value < 1) return 0;
                        else if (value >= 1 && value < 4) return 0.5;
                        else if (value >= 4 && value < 9) return 1;
                        else if (value >= 9 && value < 16) return 1.5;
                        else if (value >= 16 && value < 25) return 2;
                        else if (value >= 25 && value < 36) return 2.5;
                        else if (value >= 36 && value < 49) return 3;
                        else return 5;
                    case "DS":
                        if (value < 13) return 0;
                        else if (value >= 13 && value < 19) return 0.5;
                        else if (value >= 19 && value < 27) return 1;
                        else if (value >= 27 && value < 38) return 1.5;
                        else if (value >= 38 && value < 53) return 2;
                        else if (value >= 53 && value < 76) return 2.5;
                        else if (value >= 76 && value < 107) return 3;
                        else return 5;
                }
                // Unknown type strings rate 0.
                return 0;
            }
            /// <summary>
            /// Caps each inclusion's length at the field length and flags longer ones as superBig,
            /// though this class's conclusion never reads the flag. Example: field 500 with lengths
            /// 200 and 600 gives 200 + 500 = 700, rated 2.5 for A.
            /// </summary>
            private double sumPhysicalLength(List<Inclusion> inclusions, double fieldOfViewLength)
            {
                double sum = 0;
                foreach (Inclusion inclusion in inclusions)
                {
                    if (inclusion.physicalLength > fieldOfViewLength)
                    {
                        inclusion.superBig = true;
                        sum += fieldOfViewLength;
                    }
                    else
                    {
                        sum += inclusion.physicalLength;
                    }
                }
                return sum;
            }
        }
        /// <summary>
        /// Builds the standard with the given pixel scale and records the resource name for this
        /// assessment.
        /// </summary>
        public MethodB(double pxPerUnit)
        {
            inclusionsStandard = new ISO4967_1998(pxPerUnit);
            resourcesName = "Template.Manager.item3.Inclusions_ISO4967_1998_MethodB";
        }
        /// <summary>
        /// A fresh result of the nested type on every call.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            ISO4967MethodBResult methodBResult = new ISO4967MethodBResult();
            return methodBResult;
        }
        /// <summary>
        /// Keys are the rating strings exactly as buildResultBody wrote them, so the tallies merge
        /// only values whose text matches.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            // One tally per type, mapping rating text to how many columns across all fields
            // produced it.
            Dictionary<string, int> typeA = new Dictionary<string, int>();
            Dictionary<string, int> typeB = new Dictionary<string, int>();
            Dictionary<string, int> typeC = new Dictionary<string, int>();
            Dictionary<string, int> typeD = new Dictionary<string, int>();
            Dictionary<string, int> typeDS = new Dictionary<string, int>();

            // This counts fields, not columns. A, B, C and D add two columns per field, but their
            // averages still divide by this count.
            int totalFOV = 0;
            foreach (AnalysisResult analsisResult in analysisResults)
            {
                foreach (List<string> resultRow in analsisResult.resultBody.Values)
                {
                    totalFOV++;

                    // Both A columns of the row go into the same tally. The pairs below do the
                    // same for B, C and D, while DS has one column.
                    if (!typeA.ContainsKey(resultRow[0]))
                        typeA.Add(resultRow[0], 1);
                    else
                        typeA[resultRow[0]]++;

                    if (!typeA.ContainsKey(resultRow[1]))
                        typeA.Add(resultRow[1], 1);
                    else
                        typeA[resultRow[1]]++;

                    if (!typeB.ContainsKey(resultRow[2]))
                        typeB.Add(resultRow[2], 1);
                    else
                        typeB[resultRow[2]]++;

                    if (!typeB.ContainsKey(resultRow[3]))
                        typeB.Add(resultRow[3], 1);
                    else
                        typeB[resultRow[3]]++;

                    if (!typeC.ContainsKey(resultRow[4]))
                        typeC.Add(resultRow[4], 1);
                    else
                        typeC[resultRow[4]]++;

                    if (!typeC.ContainsKey(resultRow[5]))
                        typeC.Add(resultRow[5], 1);
                    else
                        typeC[resultRow[5]]++;

                    if (!typeD.ContainsKey(resultRow[6]))
                        typeD.Add(resultRow[6], 1);
                    else
                        typeD[resultRow[6]]++;

                    if (!typeD.ContainsKey(resultRow[7]))
                        typeD.Add(resultRow[7], 1);
                    else
                        typeD[resultRow[7]]++;

                    // Each row must hold at least nine entries, or indexing here throws.
                    if (!typeDS.ContainsKey(resultRow[8]))
                        typeDS.Add(resultRow[8], 1);
                    else
                        typeDS[resultRow[8]]++;
                }

            }
            // Multiplying each rating by its tally and summing gives the plain sum of all ratings
            // of that type. Example: two fields with A rows 0.5/1 and 0.5/0 give the tally {0.5:2,
            // 1:1, 0:1}. The total is 0.5·2 + 1 + 0 = 2 and the average is 2 / 2 = 1.
            double resultTypeA = 0, resultTypeB = 0, resultTypeC = 0, resultTypeD = 0, resultTypeDS = 0;
            foreach (string key in typeA.Keys)
            {
                resultTypeA += Convert.ToDouble(key) * typeA[key];
            }
            foreach (string key in typeB.Keys)
            {
                resultTypeB += Convert.ToDouble(key) * typeB[key];
            }
            foreach (string key in typeC.Keys)
            {
                resultTypeC += Convert.ToDouble(key) * typeC[key];
            }
            foreach (string key in typeD.Keys)
            {
                resultTypeD += Convert.ToDouble(key) * typeD[key];
            }
            foreach (string key in typeDS.Keys)
            {
                resultTypeDS += Convert.ToDouble(key) * typeDS[key];
            }
            // Ten entries: total then average for each type, in heading order. With no rows,
            // totalFOV stays 0 and each average is 0 / 0, which in double arithmetic is NaN.
            List<string> conclusion = new List<string>();
            conclusion.Add(resultTypeA.ToString());
            conclusion.Add((resultTypeA / totalFOV).ToString());
            conclusion.Add(resultTypeB.ToString());
            conclusion.Add((resultTypeB / totalFOV).ToString());
            conclusion.Add(resultTypeC.ToString());
            conclusion.Add((resultTypeC / totalFOV).ToString());
            conclusion.Add(resultTypeD.ToString());
            conclusion.Add((resultTypeD / totalFOV).ToString());
            conclusion.Add(resultTypeDS.ToString());
            conclusion.Add((resultTypeDS / totalFOV).ToString());
            return conclusion;
        }
        /// <summary>
        /// Headings for the ten conclusion entries, paired as total and average per type.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            return new List<string>() { "A类夹杂物总级别", "A类夹杂物平均级别", "B类夹杂物总级别", "B类夹杂物平均级别", "C类夹杂物总级别", "C类夹杂物平均级别", "D类夹杂物总级别", "D类夹杂物平均级别", "DS类夹杂物总级别", "DS类夹杂物平均级别" };
        }
    }

}
