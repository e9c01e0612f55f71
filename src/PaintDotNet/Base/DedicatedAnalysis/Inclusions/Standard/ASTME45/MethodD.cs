/*
 * Rates inclusions of types A, B, C and D in each field of view of an image, then averages those
 * ratings across views. For each view, buildResultBody splits every type into a fine and a coarse
 * width band. It sums the inclusion lengths in each band, or counts the inclusions for D, and
 * ratingInclusion turns each total into a half-step grade from 0 to 5, stored as eight strings per
 * view. buildResultConclusion reads those eight columns from every result, counts how many views
 * landed on each grade from 0.5 to 2.5, and divides by the total number of views. That yields
 * forty averages in the order of getResultConclusionHead; buildResultBody must already have run on
 * each result that GetAnalysisResult produced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static PaintDotNet.Base.DedicatedAnalysis.Inclusions.MethodOfAssessment;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ASTME45 {
    public class MethodD : MethodOfAssessment {
        /// <summary>
        /// The pixels-per-unit scale is passed only to the ASTME45 object stored in the inherited
        /// inclusionsStandard field; resourcesName is likewise inherited and names the template
        /// resource used for this method.
        /// </summary>
        public MethodD(double pxPerUnit) {
            inclusionsStandard = new ASTME45(pxPerUnit);
            resourcesName = "Template.Manager.item3.Inclusions_ASTME45_MethodD";
        }

        /// <summary>
        /// Each call returns a fresh nested ASTME45MethodAResult, whose eight-column resultBody
        /// layout is what buildResultConclusion indexes into by position.
        /// </summary>
        public override AnalysisResult GetAnalysisResult() {
            return new ASTME45MethodAResult();
        }

        /// <summary>
        /// Produces forty strings: types A, B, C and D in turn, each with a fine band then a coarse
        /// band, and each band with grades 0.5, 1, 1.5, 2 and 2.5 in that order.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults) {
            List<string> results = new List<string>();

            // Per-column, per-grade view counters are held as double so that the final division by
            // the int viewCount is floating-point rather than integer division.
            double A_fine_0_5 = 0;
            double A_fine_1 = 0;
            double A_fine_1_5 = 0;
            double A_fine_2 = 0;
            double A_fine_2_5 = 0;

            double A_coarse_0_5 = 0;
            double A_coarse_1 = 0;
            double A_coarse_1_5 = 0;
            double A_coarse_2 = 0;
            double A_coarse_2_5 = 0;

            double B_fine_0_5 = 0;
            double B_fine_1 = 0;
            double B_fine_1_5 = 0;
            double B_fine_2 = 0;
            double B_fine_2_5 = 0;

            double B_coarse_0_5 = 0;
            double B_coarse_1 = 0;
            double B_coarse_1_5 = 0;
            double B_coarse_2 = 0;
            double B_coarse_2_5 = 0;

            double C_fine_0_5 = 0;
            double C_fine_1 = 0;
            double C_fine_1_5 = 0;
            double C_fine_2 = 0;
            double C_fine_2_5 = 0;

            double C_coarse_0_5 = 0;
            double C_coarse_1 = 0;
            double C_coarse_1_5 = 0;
            double C_coarse_2 = 0;
            double C_coarse_2_5 = 0;

            double D_fine_0_5 = 0;
            double D_fine_1 = 0;
            double D_fine_1_5 = 0;
            double D_fine_2 = 0;
            double D_fine_2_5 = 0;

            double D_coarse_0_5 = 0;
            double D_coarse_1 = 0;
            double D_coarse_1_5 = 0;
            double D_coarse_2 = 0;
            double D_coarse_2_5 = 0;

            // Total number of views over all results, used as the shared divisor for every
            // average.
            int viewCount = 0;

            foreach (AnalysisResult analysisResult in analysisResults) {
                // Take(1) makes this body run at most once per result, and not at all when its
                // resultBody is empty, so each result's views are counted once even though every
                // query inside scans all of its keys.
                foreach (AnalysisResult.FieldOfView key in analysisResult.resultBody.Keys.Take(1)) {
                    List<String> body = analysisResult.resultBody[key];
                    // All keys of the result are added here, not just one, because this body runs
                    // only once per result.
                    viewCount += analysisResult.resultBody.Keys.Count;

                    // Counts the views whose column 0 (A fine) string equals the grade text. The
                    // strings come from double.ToString in buildResultBody, so grade 1 appears as
                    // "1" and grade 0.5 as "0.5". Views graded 0, or 3 and above, fall into none
                    // of these counters.
                    A_fine_0_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "0.5").Count();
                    A_fine_1 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "1").Count();
                    A_fine_1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "1.5").Count();
                    A_fine_2 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "2").Count();
                    A_fine_2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][0] == "2.5").Count();

                    // Same grade counts for column 1, A coarse.
                    A_coarse_0_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "0.5").Count();
                    A_coarse_1 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "1").Count();
                    A_coarse_1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "1.5").Count();
                    A_coarse_2 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "2").Count();
                    A_coarse_2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][1] == "2.5").Count();

                    // Column 2, B fine.
                    B_fine_0_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "0.5").Count();
                    B_fine_1 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "1").Count();
                    B_fine_1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "1.5").Count();
                    B_fine_2 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "2").Count();
                    B_fine_2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][2] == "2.5").Count();

                    // Column 3, B coarse.
                    B_coarse_0_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "0.5").Count();
                    B_coarse_1 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "1").Count();
                    B_coarse_1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "1.5").Count();
                    B_coarse_2 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "2").Count();
                    B_coarse_2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][3] == "2.5").Count();

                    // Column 4, C fine.
                    C_fine_0_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][4] == "0.5").Count();
                    C_fine_1 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][4] == "1").Count();
                    C_fine_1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][4] == "1.5").Count();
                    C_fine_2 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][4] == "2").Count();
                    C_fine_2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][4] == "2.5").Count();

                    // Column 5, C coarse.
                    C_coarse_0_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][5] == "0.5").Count();
                    C_coarse_1 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][5] == "1").Count();
                    C_coarse_1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][5] == "1.5").Count();
                    C_coarse_2 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][5] == "2").Count();
                    C_coarse_2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][5] == "2.5").Count();

                    // Column 6, D fine, whose grades come from inclusion counts rather than
                    // lengths.
                    D_fine_0_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][6] == "0.5").Count();
                    D_fine_1 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][6] == "1").Count();
                    D_fine_1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][6] == "1.5").Count();
                    D_fine_2 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][6] == "2").Count();
                    D_fine_2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][6] == "2.5").Count();

                    // Column 7, D coarse.
                    D_coarse_0_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][7] == "0.5").Count();
                    D_coarse_1 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][7] == "1").Count();
                    D_coarse_1_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][7] == "1.5").Count();
                    D_coarse_2 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][7] == "2").Count();
                    D_coarse_2_5 += analysisResult.resultBody.Keys.Where(m => analysisResult.resultBody[m][7] == "2.5").Count();
                }
            }

            // Each average is the number of views at that grade divided by all views. For example,
            // 4 views with one A fine view graded 1 give 1 / 4 = "0.25". With no views, the guard
            // returns "0" instead of the NaN that 0.0 / 0 would produce.
            results.Add(viewCount == 0 ? "0" : (A_fine_0_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_fine_1 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_fine_1_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_fine_2 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_fine_2_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_coarse_0_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_coarse_1 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_coarse_1_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_coarse_2 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (A_coarse_2_5 / viewCount).ToString());

            // Type B entries, continuing at index 10 with the same fine-then-coarse layout.
            results.Add(viewCount == 0 ? "0" : (B_fine_0_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_fine_1 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_fine_1_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_fine_2 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_fine_2_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_coarse_0_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_coarse_1 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_coarse_1_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_coarse_2 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (B_coarse_2_5 / viewCount).ToString());

            // Type C entries, starting at index 20.
            results.Add(viewCount == 0 ? "0" : (C_fine_0_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_fine_1 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_fine_1_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_fine_2 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_fine_2_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_coarse_0_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_coarse_1 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_coarse_1_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_coarse_2 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (C_coarse_2_5 / viewCount).ToString());

            // Type D entries, starting at index 30 and ending at index 39.
            results.Add(viewCount == 0 ? "0" : (D_fine_0_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_fine_1 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_fine_1_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_fine_2 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_fine_2_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_coarse_0_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_coarse_1 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_coarse_1_5 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_coarse_2 / viewCount).ToString());
            results.Add(viewCount == 0 ? "0" : (D_coarse_2_5 / viewCount).ToString());
            
            return results;
        }

        /// <summary>
        /// Headings in exactly the order in which buildResultConclusion adds its values, so entry i
        /// here labels value i there; the two lists must change together.
        /// </summary>
        public override List<String> getResultConclusionHead() {
            return new List<String>() {
                "A细-0.5级平均数量",
                "A细-1级平均数量",
                "A细-1.5级平均数量",
                "A细-2级平均数量",
                "A细-2.5级平均数量",

                "A粗-0.5级平均数量",
                "A粗-1级平均数量",
                "A粗-1.5级平均数量",
                "A粗-2级平均数量",
                "A粗-2.5级平均数量",

                "B细-0.5级平均数量",
                "B细-1级平均数量",
                "B细-1.5级平均数量",
                "B细-2级平均数量",
                "B细-2.5级平均数量",

                "B粗-0.5级平均数量",
                "B粗-1级平均数量",
                "B粗-1.5级平均数量",
                "B粗-2级平均数量",
                "B粗-2.5级平均数量",

                "C细-0.5级平均数量",
                "C细-1级平均数量",
                "C细-1.5级平均数量",
                "C细-2级平均数量",
                "C细-2.5级平均数量",

                "C粗-0.5级平均数量",
                "C粗-1级平均数量",
                "C粗-1.5级平均数量",
                "C粗-2级平均数量",
                "C粗-2.5级平均数量",

                "D细-0.5级平均数量",
                "D细-1级平均数量",
                "D细-1.5级平均数量",
                "D细-2级平均数量",
                "D细-2.5级平均数量",

                "D粗-0.5级平均数量",
                "D粗-1级平均数量",
                "D粗-1.5级平均数量",
                "D粗-2级平均数量",
                "D粗-2.5级平均数量",

            };
        }

        /// <summary>
        /// Per-image result: it cuts the image into fields of view, picks the inclusions for each
        /// view and stores eight graded strings per view in resultBody.
        /// </summary>
        public class ASTME45MethodAResult : AnalysisResult {
            public override void buildResultBody() {
                // With no rectangles, the whole image, sized from mat's width and height, becomes
                // a single view.
                if (rectangles.Count==0) {
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height));
                }

                // Cleared first so that calling this again replaces the earlier views instead of
                // adding to them.
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++) {
                    List<string> fovResult = new List<string>();

                    // Views are named view1, view2 and so on, in rectangle order.
                    var key = new FieldOfView {
                        name = "view" + (i + 1),
                        rectangle = rectangles[i]
                    };

                    // The list is stored before it is filled; the Adds below still reach
                    // resultBody because it holds this same list object.
                    resultBody.Add(key, fovResult);

                    // The inclusions picked for this view through its key; all eight columns below
                    // draw from this one list.
                    var list = key.effectiveFilteringInclusion(inclusions);

                    // Column 0, A fine, is the total physicalLength of type A inclusions with
                    // physicalWidth up to 4, graded by ratingInclusion. An empty selection gives
                    // 0, which grades to 0.
                    fovResult.Add(ratingInclusion("A", list.FindAll(inc => Equals(inc.type.type, "A") && inc.physicalWidth <= 4).Count == 0 ? 0 : list.FindAll(inc => Equals(inc.type.type, "A") && inc.physicalWidth <= 4).Sum(s => s.physicalLength)).ToString());
                    // Column 1, A coarse, takes widths above 4 up to 12, so A inclusions wider
                    // than 12 enter neither column.
                    fovResult.Add(ratingInclusion("A", list.FindAll(inc => Equals(inc.type.type, "A") && inc.physicalWidth > 4 && inc.physicalWidth <= 12).Count == 0 ? 0 : list.FindAll(inc => Equals(inc.type.type, "A") && inc.physicalWidth > 4 && inc.physicalWidth <= 12).Sum(s => s.physicalLength)).ToString());

                    // Columns 2 and 3 split type B at widths up to 9 and above 9 up to 15; wider B
                    // inclusions are left out.
                    fovResult.Add(ratingInclusion("B", list.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Count == 0 ? 0 : list.Where(inc => Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Sum(s => s.physicalLength)).ToString());
                    fovResult.Add(ratingInclusion("B", list.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Count == 0 ? 0 : list.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Sum(s => s.physicalLength)).ToString());

                    // Columns 4 and 5 split type C at widths up to 5 and above 5 up to 12.
                    fovResult.Add(ratingInclusion("C", list.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth <= 5).Count == 0 ? 0 : list.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth <= 5).Sum(s => s.physicalLength)).ToString());
                    fovResult.Add(ratingInclusion("C", list.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12).Count == 0 ? 0 : list.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12).Sum(s => s.physicalLength)).ToString());

                    // Columns 6 and 7 grade D by how many inclusions fall in the band (width up to
                    // 8, then above 8 up to 13), not by their length. For example, 5 fine D
                    // inclusions grade to 1, since 4 <= 5 < 9.
                    fovResult.Add(ratingInclusion("D", list.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth <= 8).Count()).ToString());
                    fovResult.Add(ratingInclusion("D", list.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth > 8 && inc.physicalWidth <= 13).Count()).ToString());
                }
            }

            /// <summary>
            /// Eight column headings, in the same order as the strings buildResultBody adds for
            /// each view.
            /// </summary>
            public override List<String> getDedicatedResultHead() {
                return new List<String>() {
                    "A细",
                    "A粗",
                    "B细",
                    "B粗",
                    "C细",
                    "C粗",
                    "D细",
                    "D粗",
                };
            }

            /// <summary>
            /// Maps a summed length (A, B, C) or a count (D) to a grade from 0 to 5 in steps of 0.5
            /// by walking upward through strict less-than thresholds. A value equal to a threshold
            /// gets the higher grade: an A total of exactly 127 gives 1, while 126.9 gives 0.5.
            /// </summary>
            public override double ratingInclusion(string type, double value) {
                switch (type) {
                    case "A":
                        // A: totals below 37 give 0, and anything from 2230 upward is capped at 5.
                        if (value < 37) {
                            return 0;
                        } else if (value < 127) {
                            return 0.5;
                        } else if (value < 261) {
                            return 1;
                        } else if (value < 436.1) {
                            return 1.5;
                        } else if (value < 649) {
                            return 2;
                        } else if (value < 898) {
                            return 2.5;
                        } else if (value < 1181) {
                            return 3;
                        } else if (value < 1498) {
                            return 3.5;
                        } else if (value < 1898) {
                            return 4;
                        } else if (value < 2230) {
                            return 4.5;
                        } else {
                            return 5;
                        }
                    case "B":
                        // B: a total of 200 passes 184.2 but not 342.7, giving 1.5.
                        if (value < 17.2) {
                            return 0;
                        } else if (value < 76.8) {
                            return 0.5;
                        } else if (value < 184.2) {
                            return 1;
                        } else if (value < 342.7) {
                            return 1.5;
                        } else if (value < 554.7) {
                            return 2;
                        } else if (value < 822.2) {
                            return 2.5;
                        } else if (value < 1147) {
                            return 3;
                        } else if (value < 1530) {
                            return 3.5;
                        } else if (value < 1973) {
                            return 4;
                        } else if (value < 2476) {
                            return 4.5;
                        } else {
                            return 5;
                        }
                    case "C":
                        // C: a total of 100 is at least 75.6 and below 176, giving 1.
                        if (value < 17.8) {
                            return 0;
                        } else if (value < 75.6) {
                            return 0.5;
                        } else if (value < 176) {
                            return 1;
                        } else if (value < 320.5) {
                            return 1.5;
                        } else if (value < 510.3) {
                            return 2;
                        } else if (value < 746.1) {
                            return 2.5;
                        } else if (value < 1029) {
                            return 3;
                        } else if (value < 1359) {
                            return 3.5;
                        } else if (value < 1737) {
                            return 4;
                        } else if (value < 2163) {
                            return 4.5;
                        } else {
                            return 5;
                        }
                    case "D":
                        // D thresholds are the squares 1, 4, 9, ..., 100. A count of 0 gives 0,
                        // counts from 1 to 3 give 0.5, and 100 or more give 5.
                        if (value < 1) {
                            return 0;
                        } else if (value < 4) {
                            return 0.5;
                        } else if (value < 9) {
                            return 1;
                        } else if (value < 16) {
                            return 1.5;
                        } else if (value < 25) {
                            return 2;
                        } else if (value < 36) {
                            return 2.5;
                        } else if (value < 49) {
                            return 3;
                        } else if (value < 64) {
                            return 3.5;
                        } else if (value < 81) {
                            return 4;
                        } else if (value < 100) {
                            return 4.5;
                        } else {
                            return 5;
                        }
                    // Any other type string grades to 0.
                    default:
                        return 0;
                }
            }
        }
    }
}
