/*
 * Rates the inclusions found in each field of view of an image, then reduces the per-field ratings
 * to the worst rating per inclusion type. The nested result class builds one row of nine rating
 * strings per field. To do this it filters inclusions to the field, splits them by type and size,
 * sums capped lengths, counts or diameters, and maps each total through a step table.
 * buildResultConclusion reads those rows across several results and keeps the highest rating per
 * column. It also reads the superBig flags that sumPhysicalLength sets while rows are built, so
 * buildResultBody must run on every result before the conclusion is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCvSharp;
using System.Drawing;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ISO4967_1998.TypesOfAssessment
{
    public class MethodA : MethodOfAssessment
    {
        public class ISO4967MethodAResult : AnalysisResult
        {
            /// <summary>
            /// Rebuilds resultBody from scratch with one FieldOfView key per rectangle, named
            /// view1, view2 and so on in rectangle order.
            /// </summary>
            public override void buildResultBody()
            {
                // With no rectangles, the whole image becomes the single field, so a result always
                // has at least one row. The rectangle is added to the shared list, so later calls
                // find it already there.
                if (rectangles.Count == 0)
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height));

                // Clearing first keeps rows from an earlier call from mixing with the new ones.
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++)
                {
                    List<string> bd = new List<string>();
                    FieldOfView p = new FieldOfView();
                    p.name = "view" + (i + 1).ToString();
                    p.rectangle = rectangles[i];
                    // The row list is added before it is filled. The dictionary holds the same
                    // list, so the Add calls below still land in resultBody.
                    resultBody.Add(p, bd);
                    // Field length used as the cap in sumPhysicalLength: the rectangle height
                    // multiplied by pxPerUnit from the standard's global settings.
                    double fieldOfViewLength = rectangles[i].Height * inclusionsStandard.globalSettings.pxPerUnit;
                    // Only inclusions kept by the field's filter are rated. They are stored on the
                    // field so buildResultConclusion can scan them for superBig.
                    List<Inclusion> tempInclusions = p.effectiveFilteringInclusion(inclusions);
                    p.inclusions = tempInclusions;
                    // The nine entries follow getDedicatedResultHead in order. A, B and C are each
                    // split by physicalWidth (at 4, 9 and 5) into a thinner and a thicker column,
                    // and each column rates its capped length sum. For example, a field length of
                    // 700 with A lengths 300 and 900 gives 300 + 700 = 1000, which rates 3.
                    bd.Add(ratingInclusion("A", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth <= 4), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("A", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth > 4), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("B", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("B", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "B") && inc.physicalWidth > 9), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("C", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "C") && inc.physicalWidth <= 5), fieldOfViewLength)).ToString());
                    bd.Add(ratingInclusion("C", sumPhysicalLength(tempInclusions.FindAll(inc => object.Equals(inc.type.type, "C") && inc.physicalWidth > 5), fieldOfViewLength)).ToString());
                    // D columns rate a count, not a length: diameters above 3 up to 8, then above
                    // 8. A D inclusion with diameter 3 or less lands in neither column. Five
                    // inclusions in the first band give a count of 5, which rates 1.
                    bd.Add(ratingInclusion("D", tempInclusions.FindAll(inc => object.Equals(inc.type.type, "D") && inc.diameter > 3 && inc.diameter <= 8).Count()).ToString());
                    bd.Add(ratingInclusion("D", tempInclusions.FindAll(inc => object.Equals(inc.type.type, "D") && inc.diameter > 8).Count()).ToString());
                    // DS rates the summed diameters of every DS inclusion with no size split, so
                    // diameters 10 and 12 give 22, which rates 1.
                    bd.Add(ratingInclusion("DS", tempInclusions.FindAll(inc => object.Equals(inc.type.type, "DS")).Sum(s => s.diameter)).ToString());

                }
            }
            /// <summary>
            /// Column headings, in the same order as the nine entries each row holds.
            /// </summary>
            public override List<string> getDedicatedResultHead()
            {
                return new List<string>() { "A细", "A粗", "B细", "B粗", "C细", "C粗", "D细", "D粗", "DS" };
            }
            /// <summary>
            /// Step table per type: a value below the first bound rates 0, each following band adds
            /// 0.5 up to 3, and anything at or above the last bound rates 5. For example, A with
            /// 200 falls in 127 to 261 and rates 1.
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
                // A type string matched by no case rates 0.
                return 0;
            }
            /// <summary>
            /// Sums the lengths of the given inclusions, counting each at most one field length.
            /// Any inclusion longer than the field is marked superBig as a side effect, which
            /// buildResultConclusion later reads. An empty list sums to 0.
            /// </summary>
            private double sumPhysicalLength(List<Inclusion> inclusions, double fieldOfViewLength)
            {
                double sum = 0;
                foreach (Inclusion inclusion in inclusions)
                {
                    // The test is strictly greater, so an inclusion exactly as long as the field
                    // counts in full and is not flagged.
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
        /// Sets up the standard with the given pixel scale and stores this assessment's resource
        /// name.
        /// </summary>
        public MethodA(double pxPerUnit)
        {
            inclusionsStandard = new ISO4967_1998(pxPerUnit);
            resourcesName = "Template.Manager.item3.Inclusions_ISO4967_1998_MethodA";
        }
        /// <summary>
        /// Each call returns a new result object of the nested type, so results do not share rows.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            ISO4967MethodAResult methodAResult = new ISO4967MethodAResult();
            return methodAResult;
        }
        /// <summary>
        /// Walks every row of every result, keeping the highest rating seen per column and noting
        /// per type whether any field holds a superBig inclusion.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            string temp1 = "A", temp2 = "B", temp3 = "C", temp4 = "D", temp5 = "DS";

            // Maxima start at 0, which is also the lowest rating, so an empty input yields 0 for
            // every type.
            double maxA1 = 0, maxA2 = 0, maxB1 = 0, maxB2 = 0, maxC1 = 0, maxC2 = 0, maxD1 = 0, maxD2 = 0, maxDS = 0;
            // These stay empty unless a superBig inclusion of the type is found, so they insert
            // either nothing or "S" into the output.
            string worstA = "", worstB = "", worstC = "", worstD = "", worstDS = "";
            foreach (AnalysisResult ar in analysisResults)
            {
                foreach (AnalysisResult.FieldOfView fov in ar.resultBody.Keys)
                {
                    List<string> inra = ar.resultBody[fov];
                    // Parses the nine entries back from the strings buildResultBody wrote. A row
                    // with fewer than nine entries throws here.
                    double ac = Convert.ToDouble(inra[0]), bc = Convert.ToDouble(inra[1]), cc = Convert.ToDouble(inra[2]), dc = Convert.ToDouble(inra[3]), ec = Convert.ToDouble(inra[4]), fc = Convert.ToDouble(inra[5]), gc = Convert.ToDouble(inra[6]), hc = Convert.ToDouble(inra[7]), ic = Convert.ToDouble(inra[8]);

                    maxA1 = ac > maxA1 ? ac : maxA1;
                    maxA2 = bc > maxA2 ? bc : maxA2;
                    maxB1 = cc > maxB1 ? cc : maxB1;
                    maxB2 = dc > maxB2 ? dc : maxB2;
                    maxC1 = ec > maxC1 ? ec : maxC1;
                    maxC2 = fc > maxC2 ? fc : maxC2;
                    maxD1 = gc > maxD1 ? gc : maxD1;
                    maxD2 = hc > maxD2 ? hc : maxD2;
                    maxDS = ic > maxDS ? ic : maxDS;

                    // Reads the inclusions buildResultBody stored on the field. The superBig flags
                    // live on the Inclusion objects themselves.
                    foreach (Inclusion inc in fov.inclusions)
                    {
                        if (inc.superBig)
                        {
                            switch (inc.type.type)
                            {
                                case "A":
                                    worstA = "S";
                                    break;
                                case "B":
                                    worstB = "S";
                                    break;
                                case "C":
                                    worstC = "S";
                                    break;
                                case "D":
                                    worstD = "S";
                                    break;
                                case "DS":
                                    worstDS = "S";
                                    break;
                            }
                        }
                    }

                }
            }
            // Each entry is the type letter, then "S" if flagged, then the worst rating. When the
            // thicker column's maximum is strictly higher, it is used and marked with "e". For
            // example, maxA1 1 and maxA2 1.5 give "A1.5e", or "AS1.5e" if an A inclusion was
            // superBig. Equal maxima use the thinner value with no "e".
            List<string> conclusion = new List<string>();
            conclusion.Add(temp1 + worstA + (maxA2 > maxA1 ? maxA2.ToString() + "e" : maxA1.ToString()));
            conclusion.Add(temp2 + worstB + (maxB2 > maxB1 ? maxB2.ToString() + "e" : maxB1.ToString()));
            conclusion.Add(temp3 + worstC + (maxC2 > maxC1 ? maxC2.ToString() + "e" : maxC1.ToString()));
            conclusion.Add(temp4 + worstD + (maxD2 > maxD1 ? maxD2.ToString() + "e" : maxD1.ToString()));
            // DS has a single column, so there is no "e" choice; the double is appended by string
            // concatenation.
            conclusion.Add(temp5 + worstDS + maxDS);
            return conclusion;
        }
        /// <summary>
        /// Headings for the five conclusion entries, in the same type order.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            return new List<string>() { "A最坏视场级别", "B最坏视场级别", "C最坏视场级别", "D最坏视场级别", "DS最坏视场级别" };
        }

    }

}
