/*
 * Rates inclusions per field of view and rolls the ratings up into one summary line per type.
 * GetAnalysisResult hands out a JISG0555MethodAResult, whose buildResultBody turns each field's
 * inclusions into nine rating strings and marks inclusions longer than the field as superBig.
 * buildResultConclusion later parses those strings by position, takes the worst value of each
 * column over all results and fields, and reads the superBig marks. buildResultBody must therefore
 * run first, and both methods must agree on column order. Ratings come from the fixed threshold
 * tables in ratingInclusion.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.JISG0555_2003.TypesOfAssessment
{


    public class MethodA : MethodOfAssessment
    {
        public MethodA(double pxPerUnit)
        {
            // Builds the standard with the caller's scale; its globalSettings hold pxPerUnit and
            // the type table.
            inclusionsStandard = new JISG0555_2003(pxPerUnit);
            resourcesName = "Template.Manager.item3.Inclusions_JISG0555_2003_MethodA";
        }

        public override AnalysisResult GetAnalysisResult()
        {
            // Returns a fresh result on each call. buildResultBody on it reads rectangles, mat,
            // inclusions and inclusionsStandard, none of which it sets itself.
            JISG0555MethodAResult result = new JISG0555MethodAResult();
            return result;
        }

        /// <summary>
        /// Returns five strings in the order A, B, C, D, DS. Each is the type letter, then "S" if
        /// any inclusion of that type was superBig, then the worst level seen.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            String A = "A";
            String B = "B";
            String C = "C";
            String D = "D";
            String DS = "DS";
            // Each running maximum starts at 0, so with no results or no fields every type reports
            // 0, as in "A0".
            double A_bad_field_A_of_view_level = 0D;
            double A_bad_field_A_of_view_level_f = 0D;
            double B_bad_field_A_of_view_level = 0D;
            double B_bad_field_A_of_view_level_f = 0D;
            double C_bad_field_A_of_view_level = 0D;
            double C_bad_field_A_of_view_level_f = 0D;
            double D_bad_field_A_of_view_level = 0D;
            double D_bad_field_A_of_view_level_f = 0D;
            double DS_bad_field_A_of_view_level = 0D;
            // Stays empty until some inclusion of that type is superBig, then stays "S" for the
            // rest of the scan.
            String A_has_very_large_inclusions = "";
            String B_has_very_large_inclusions = "";
            String C_has_very_large_inclusions = "";
            String D_has_very_large_inclusions = "";
            String DS_has_very_large_inclusions = "";
            foreach (AnalysisResult item in analysisResults)
            {
                foreach (AnalysisResult.FieldOfView fieldOfView in item.resultBody.Keys)
                {
                    List<string> fieldOfViewResults = item.resultBody[fieldOfView];
                    double A_A_of_view_level = Convert.ToDouble(fieldOfViewResults[0]);
                    double A_A_of_view_level_f = Convert.ToDouble(fieldOfViewResults[1]);
                    double B_A_of_view_level = Convert.ToDouble(fieldOfViewResults[2]);
                    double B_A_of_view_level_f = Convert.ToDouble(fieldOfViewResults[3]);
                    double C_A_of_view_level = Convert.ToDouble(fieldOfViewResults[4]);
                    double C_A_of_view_level_f = Convert.ToDouble(fieldOfViewResults[5]);
                    double D_A_of_view_level = Convert.ToDouble(fieldOfViewResults[6]);
                    double D_A_of_view_level_f = Convert.ToDouble(fieldOfViewResults[7]);
                    double DS_A_of_view_level = Convert.ToDouble(fieldOfViewResults[8]);


                    // Keeps the per-column maximum over every field of every result. A type's thin
                    // and thick worst values may come from different fields.
                    A_bad_field_A_of_view_level = A_A_of_view_level > A_bad_field_A_of_view_level ? A_A_of_view_level : A_bad_field_A_of_view_level;
                    A_bad_field_A_of_view_level_f = A_A_of_view_level_f > A_bad_field_A_of_view_level_f ? A_A_of_view_level_f : A_bad_field_A_of_view_level_f;
                    B_bad_field_A_of_view_level = B_A_of_view_level > B_bad_field_A_of_view_level ? B_A_of_view_level : B_bad_field_A_of_view_level;
                    B_bad_field_A_of_view_level_f = B_A_of_view_level_f > B_bad_field_A_of_view_level_f ? B_A_of_view_level_f : B_bad_field_A_of_view_level_f;
                    C_bad_field_A_of_view_level = C_A_of_view_level > C_bad_field_A_of_view_level ? C_A_of_view_level : C_bad_field_A_of_view_level;
                    C_bad_field_A_of_view_level_f = C_A_of_view_level_f > C_bad_field_A_of_view_level_f ? C_A_of_view_level_f : C_bad_field_A_of_view_level_f;
                    D_bad_field_A_of_view_level = D_A_of_view_level > D_bad_field_A_of_view_level ? D_A_of_view_level : D_bad_field_A_of_view_level;
                    D_bad_field_A_of_view_level_f = D_A_of_view_level_f > D_bad_field_A_of_view_level_f ? D_A_of_view_level_f : D_bad_field_A_of_view_level_f;
                    DS_bad_field_A_of_view_level = DS_A_of_view_level > DS_bad_field_A_of_view_level ? DS_A_of_view_level : DS_bad_field_A_of_view_level;

                    // This is the list buildResultBody stored on the field, where
                    // sumPhysicalLength set the superBig marks.
                    foreach (Inclusion inclusion in fieldOfView.inclusions)
                    {
                        if (inclusion.superBig == true)
                        {
                            switch (inclusion.type.type)
                            {
                                case "A":
                                    A_has_very_large_inclusions = "S";
                                    break;
                                case "B":
                                    B_has_very_large_inclusions = "S";
                                    break;
                                case "C":
                                    C_has_very_large_inclusions = "S";
                                    break;
                                case "D":
                                    D_has_very_large_inclusions = "S";
                                    break;
                                case "DS":
                                    DS_has_very_large_inclusions = "S";
                                    break;
                            }
                        }
                    }
                }
            }
            List<string> result = new List<string>();
            // Reports the higher of the thin and thick worst values, and the thick value carries
            // an "e" suffix. A tie reports the thin value without the suffix. A thin worst of 1.5,
            // a thick worst of 2 and one superBig A give "AS2e"; thin 2 and thick 2 give "A2".
            result.Add(A + A_has_very_large_inclusions + (A_bad_field_A_of_view_level_f > A_bad_field_A_of_view_level ? A_bad_field_A_of_view_level_f.ToString() + "e" : A_bad_field_A_of_view_level.ToString()));
            result.Add(B + B_has_very_large_inclusions + (B_bad_field_A_of_view_level_f > B_bad_field_A_of_view_level ? B_bad_field_A_of_view_level_f.ToString() + "e" : B_bad_field_A_of_view_level.ToString()));
            result.Add(C + C_has_very_large_inclusions + (C_bad_field_A_of_view_level_f > C_bad_field_A_of_view_level ? C_bad_field_A_of_view_level_f.ToString() + "e" : C_bad_field_A_of_view_level.ToString()));
            result.Add(D + D_has_very_large_inclusions + (D_bad_field_A_of_view_level_f > D_bad_field_A_of_view_level ? D_bad_field_A_of_view_level_f.ToString() + "e" : D_bad_field_A_of_view_level.ToString()));
            // DS has a single column, so there is no thin/thick choice and no suffix.
            result.Add(DS + DS_has_very_large_inclusions + DS_bad_field_A_of_view_level.ToString());
            return result;
        }

        /// <summary>
        /// One header per line of buildResultConclusion, in the same A, B, C, D, DS order.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            //A | B | C | D | DS
            return new List<string> { "A最坏视场级别", "B最坏视场级别", "C最坏视场级别", "D最坏视场级别", "DS最坏视场级别" };
        }



        /// <summary>
        /// Per-field ratings for this method: nine strings per field of view, kept in resultBody
        /// and keyed by FieldOfView.
        /// </summary>
        public class JISG0555MethodAResult : AnalysisResult
        {
            public override void buildResultBody()
            {
                // With no rectangles drawn, the whole image becomes the single field "view1".
                if (rectangles.Count == 0)
                {
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height));
                }
                // Clearing first makes a rebuild replace the old fields instead of adding to them.
                resultBody.Clear();
                for (int j = 0; j < rectangles.Count; j++)
                {
                    List<string> fienldResult = new List<string>();
                    FieldOfView fov = new FieldOfView();
                    fov.name = "view" + (j + 1);
                    fov.rectangle = rectangles[j];
                    // The list is added before it is filled; the later Adds land in the same list
                    // object that resultBody holds.
                    resultBody.Add(fov, fienldResult);

                    // Height times pxPerUnit is the cap on any one inclusion's counted length in
                    // this field (see sumPhysicalLength).
                    double fieldOfViewLength = rectangles[j].Height * this.inclusionsStandard.globalSettings.pxPerUnit;
                    // Storing the filtered list on fov lets buildResultConclusion scan the same
                    // inclusions and their superBig marks.
                    List<Inclusion> currentInclusions = fov.effectiveFilteringInclusion(inclusions);
                    fov.inclusions = currentInclusions;

                    // For A, B and C, each column is the summed length of thin or thick
                    // inclusions, split by width at 4, 9 and 5. A width equal to the limit counts
                    // as thin. Two thin A of lengths 100 and 50 in a field capped at 500 sum to
                    // 150, which rates 1.
                    fienldResult.Add(ratingInclusion("A", sumPhysicalLength(currentInclusions.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth <= 4), fieldOfViewLength)).ToString());
                    fienldResult.Add(ratingInclusion("A", sumPhysicalLength(currentInclusions.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth > 4), fieldOfViewLength)).ToString());
                    fienldResult.Add(ratingInclusion("B", sumPhysicalLength(currentInclusions.FindAll(inc => object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9), fieldOfViewLength)).ToString());
                    fienldResult.Add(ratingInclusion("B", sumPhysicalLength(currentInclusions.FindAll(inc => object.Equals(inc.type.type, "B") && inc.physicalWidth > 9), fieldOfViewLength)).ToString());
                    fienldResult.Add(ratingInclusion("C", sumPhysicalLength(currentInclusions.FindAll(inc => object.Equals(inc.type.type, "C") && inc.physicalWidth <= 5), fieldOfViewLength)).ToString());
                    fienldResult.Add(ratingInclusion("C", sumPhysicalLength(currentInclusions.FindAll(inc => object.Equals(inc.type.type, "C") && inc.physicalWidth > 5), fieldOfViewLength)).ToString());
                    // D counts inclusions rather than summing lengths: width above 3 up to 8 is
                    // thin, and above 8 is thick. A D no wider than 3 falls in neither column.
                    // Five thin D rate 1.
                    fienldResult.Add(ratingInclusion("D", currentInclusions.FindAll(inc => object.Equals(inc.type.type, "D") && inc.physicalWidth > 3 && inc.physicalWidth <= 8).Count()).ToString());
                    fienldResult.Add(ratingInclusion("D", currentInclusions.FindAll(inc => object.Equals(inc.type.type, "D") && inc.physicalWidth > 8).Count()).ToString());
                    // DS sums widths, with no thin/thick split; a total width of 20 rates 1.
                    fienldResult.Add(ratingInclusion("DS", currentInclusions.FindAll(inc => object.Equals(inc.type.type, "DS")).Sum(s => s.physicalWidth)).ToString());
                }
            }

            /// <summary>
            /// Nine headers matching the column order buildResultBody writes.
            /// </summary>
            public override List<string> getDedicatedResultHead()
            {
                //A细, A粗, B细, B粗, C细, C粗, D细, D粗, DS
                return new List<string> { "A细", "A粗", "B细", "B粗", "C细", "C粗", "D细", "D粗", "DS" };
            }

            /// <summary>
            /// Maps a measured value to a level using the type's table. Each band includes its
            /// lower bound and excludes its upper one. Values below the first bound give 0, values
            /// at or above the last bound give 5, and an unknown type gives 0. For A, 126.9 gives
            /// 0.5 and 127 gives 1.
            /// </summary>
            public override double ratingInclusion(string type, double value)
            {
                switch (type)
                {
                    case "A":
                        if (value >= 37 && value < 127)
                        {
                            return 0.5;
                        }
                        else if (value >= 127 && value < 261)
                        {
                            return 1;
                        }
                        else if (value >= 261 && value < 436)
                        {
                            return 1.5;
                        }
                        else if (value >= 436 && value < 649)
                        {
                            return 2;
                        }
                        else if (value >= 649 && value < 898)
                        {
                            return 2.5;
                        }
                        else if (value >= 898 && value < 1181)
                        {
                            return 3;
                        }
                        else if (value >= 1181)
                        {
                            return 5;
                        }
                        else
                        {
                            return 0;
                        }

                    case "B":
                        if (value >= 17 && value < 77)
                        {
                            return 0.5;
                        }
                        else if (value >= 77 && value < 184)
                        {
                            return 1;
                        }
                        else if (value >= 184 && value < 342)
                        {
                            return 1.5;
                        }
                        else if (value >= 342 && value < 555)
                        {
                            return 2;
                        }
                        else if (value >= 555 && value < 822)
                        {
                            return 2.5;
                        }
                        else if (value >= 822 && value < 1147)
                        {
                            return 3;
                        }
                        else if (value >= 1147)
                        {
                            return 5;
                        }
                        else
                        {
                            return 0;
                        }
                    case "C":
                        if (value >= 18 && value < 76)
                        {
                            return 0.5;
                        }
                        else if (value >= 76 && value < 176)
                        {
                            return 1;
                        }
                        else if (value >= 176 && value < 320)
                        {
                            return 1.5;
                        }
                        else if (value >= 320 && value < 510)
                        {
                            return 2;
                        }
                        else if (value >= 510 && value < 746)
                        {
                            return 2.5;
                        }
                        else if (value >= 746 && value < 1029)
                        {
                            return 3;
                        }
                        else if (value >= 1029)
                        {
                            return 5;
                        }
                        else
                        {
                            return 0;
                        }
                    // For D the value is a count, so 0 inclusions give 0 and 1 to 3 inclusions
                    // give 0.5.
                    case "D":
                        if (value >= 1 && value < 4)
                        {
                            return 0.5;
                        }
                        else if (value >= 4 && value < 9)
                        {
                            return 1;
                        }
                        else if (value >= 9 && value < 16)
                        {
                            return 1.5;
                        }
                        else if (value >= 16 && value < 25)
                        {
                            return 2;
                        }
                        else if (value >= 25 && value < 36)
                        {
                            return 2.5;
                        }
                        else if (value >= 36 && value < 49)
                        {
                            return 3;
                        }
                        else if (value >= 49)
                        {
                            return 5;
                        }
                        else
                        {
                            return 0;
                        }
                    // For DS the value is a summed width, so 13 gives 0.5 and 12 gives 0.
                    case "DS":
                        if (value >= 13 && value < 19)
                        {
                            return 0.5;
                        }
                        else if (value >= 19 && value < 27)
                        {
                            return 1;
                        }
                        else if (value >= 27 && value < 38)
                        {
                            return 1.5;
                        }
                        else if (value >= 38 && value < 53)
                        {
                            return 2;
                        }
                        else if (value >= 53 && value < 76)
                        {
                            return 2.5;
                        }
                        else if (value >= 76 && value < 107)
                        {
                            return 3;
                        }
                        else if (value >= 107)
                        {
                            return 5;
                        }
                        else
                        {
                            return 0;
                        }
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Adds up lengths, counting any inclusion longer than fieldOfViewLength as exactly
            /// that length and marking it superBig. Lengths 600 and 100 with a cap of 500 sum to
            /// 600, and the first becomes superBig. An empty list gives 0.
            /// </summary>
            private double sumPhysicalLength(List<Inclusion> inclusions, double fieldOfViewLength)
            {
                double result = 0;
                foreach (Inclusion inclusion in inclusions)
                {
                    // A length equal to the cap is neither capped nor marked. The flag is only
                    // ever set here, never cleared.
                    if (inclusion.physicalLength > fieldOfViewLength)
                    {
                        inclusion.superBig = true;
                        result += fieldOfViewLength;
                    }
                    else
                    {
                        result += inclusion.physicalLength;
                    }
                }
                return result;

            }


        }
    }
}
