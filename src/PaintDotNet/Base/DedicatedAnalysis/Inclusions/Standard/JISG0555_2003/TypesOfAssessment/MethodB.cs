/*
 * Implements method B of the JIS G 0555:2003 inclusion assessment on top of the shared assessment
 * framework. MethodB binds the JISG0555_2003 standard and creates JISG0555MethodBResult objects.
 * Each result splits its image into fields of view, and buildResultBody stores nine rating strings
 * per field (thin and thick A, B, C and D, plus DS) in the order of getDedicatedResultHead.
 * buildResultConclusion then reads those lists from many results by index, counts how often each
 * rating occurs, and turns the counts into a total and an average per type, labelled by
 * getResultConclusionHead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System.Windows.Forms;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.LayoutUI.InclusionsFilter;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Core;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.LayoutUI.ImageAdjust;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Storage.Upload;
using System.Drawing;
using PaintDotNet.Base.Entities.WrappedObject;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.JISG0555_2003.TypesOfAssessment
{
    public class MethodB : MethodOfAssessment
    {
        public MethodB(double pxPerUnit)
        {
            this.inclusionsStandard = new JISG0555_2003(pxPerUnit);
            this.resourcesName = "Template.Manager.item3.Inclusions_JISG0555_2003_MethodB";
        }

        /// <summary>
        /// Each call returns a new, empty result of the method B type.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            return new JISG0555MethodBResult();
        }

        /// <summary>
        /// Pools the ratings of every field in every result. Each dictionary maps a rating string
        /// to how often it occurred: both A columns (indexes 0 and 1) feed A, likewise B, C and D,
        /// and index 8 feeds DS. Every ratings list therefore needs at least nine entries.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            Dictionary<string, int> A = new Dictionary<string, int>();
            Dictionary<string, int> B = new Dictionary<string, int>();
            Dictionary<string, int> C = new Dictionary<string, int>();
            Dictionary<string, int> D = new Dictionary<string, int>();
            Dictionary<string, int> DS = new Dictionary<string, int>();
            // Counts fields of view, not results, so the averages below are per field.
            int sampleCount = 0;
            foreach (AnalysisResult analysisResult in analysisResults)
            {
                // For example, two fields with A ratings (0.5, 1) and (0, 0.5) leave A as {0.5: 2,
                // 1: 1, 0: 1}.
                foreach (List<string> ratings in analysisResult.resultBody.Values)
                {
                    sampleCount += 1;
                    if (!A.ContainsKey(ratings[0]))
                    {
                        A.Add(ratings[0], 1);
                    }
                    else
                    {
                        A[ratings[0]] += 1;
                    }

                    if (!A.ContainsKey(ratings[1]))
                    {
                        A.Add(ratings[1], 1);
                    }
                    else
                    {
                        A[ratings[1]] += 1;
                    }

                    if (!B.ContainsKey(ratings[2]))
                    {
                        B.Add(ratings[2], 1);
                    }
                    else
                    {
                        B[ratings[2]] += 1;
                    }

                    if (!B.ContainsKey(ratings[3]))
                    {
                        B.Add(ratings[3], 1);
                    }
                    else
                    {
                        B[ratings[3]] += 1;
                    }

                    if (!C.ContainsKey(ratings[4]))
                    {
                        C.Add(ratings[4], 1);
                    }
                    else
                    {
                        C[ratings[4]] += 1;
                    }

                    if (!C.ContainsKey(ratings[5]))
                    {
                        C.Add(ratings[5], 1);
                    }
                    else
                    {
                        C[ratings[5]] += 1;
                    }

                    if (!D.ContainsKey(ratings[6]))
                    {
                        D.Add(ratings[6], 1);
                    }
                    else
                    {
                        D[ratings[6]] += 1;
                    }

                    if (!D.ContainsKey(ratings[7]))
                    {
                        D.Add(ratings[7], 1);
                    }
                    else
                    {
                        D[ratings[7]] += 1;
                    }

                    if (!DS.ContainsKey(ratings[8]))
                    {
                        DS.Add(ratings[8], 1);
                    }
                    else
                    {
                        DS[ratings[8]] += 1;
                    }
                }
            }

            double A_total = 0;
            double B_total = 0;
            double C_total = 0;
            double D_total = 0;
            double DS_total = 0;

            foreach (string index in A.Keys)
            {
                A_total += Convert.ToDouble(index) * A[index];
            }

            foreach (string index in B.Keys)
            {
                B_total += Convert.ToDouble(index) * B[index];
            }

            foreach (string index in C.Keys)
            {
                C_total += Convert.ToDouble(index) * C[index];
            }

            foreach (string index in D.Keys)
            {
                D_total += Convert.ToDouble(index) * D[index];
            }

            foreach (string index in DS.Keys)
            {
                DS_total += Convert.ToDouble(index) * DS[index];
            }

            // Output alternates total and average per type, matching getResultConclusionHead. The
            // average divides by the field count, so the A example gives 2 / 2 = 1. Thin and thick
            // A both add to the total, while each field is counted once. With no fields, 0 / 0
            // yields NaN.
            List<string> results = new List<string>();
            results.Add(A_total.ToString());
            results.Add((A_total / sampleCount).ToString());
            results.Add(B_total.ToString());
            results.Add((B_total / sampleCount).ToString());
            results.Add(C_total.ToString());
            results.Add((C_total / sampleCount).ToString());
            results.Add(D_total.ToString());
            results.Add((D_total / sampleCount).ToString());
            results.Add(DS_total.ToString());
            results.Add((DS_total / sampleCount).ToString());
            return results;
        }

        /// <summary>
        /// Ten headers, total then average for A, B, C, D and DS, in the same order
        /// buildResultConclusion returns its values.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            return new List<string>
            {
                "A类夹杂物总级别",
                "A类夹杂物平均级别",
                "B类夹杂物总级别",
                "B类夹杂物平均级别",
                "C类夹杂物总级别",
                "C类夹杂物平均级别",
                "D类夹杂物总级别",
                "D类夹杂物平均级别",
                "DS类夹杂物总级别",
                "DS类夹杂物平均级别"
            };
        }

        /// <summary>
        /// Rates one analysed image: each rectangle is a field of view whose filtered inclusions
        /// are turned into the nine ratings.
        /// </summary>
        public class JISG0555MethodBResult : AnalysisResult
        {

            public override void buildResultBody()
            {
                // With no rectangles, the whole mat becomes a single field of view.
                if (this.rectangles.Count == 0)
                {
                    this.rectangles.Add(new RectangleF(0, 0, this.mat.Width, this.mat.Height));
                }

                // Clearing first rebuilds the body without keeping fields from an earlier call.
                this.resultBody.Clear();
                for (int i = 0; i < this.rectangles.Count; i++)
                {
                    List<string> ratings = new List<string>(10);
                    FieldOfView fieldOfView = new FieldOfView();
                    fieldOfView.name = "view" + (i + 1);
                    fieldOfView.rectangle = this.rectangles[i];
                    // The list is stored before it is filled; the Add calls below fill this same
                    // list object, so the body sees them.
                    this.resultBody.Add(fieldOfView, ratings);
                    // The field's height times pxPerUnit is the cap that sumPhysicalLength applies
                    // to any one inclusion.
                    double fieldOfViewLength = this.rectangles[i].Height * this.inclusionsStandard.globalSettings.pxPerUnit;
                    List<Inclusion> inclusions = fieldOfView.effectiveFilteringInclusion(this.inclusions);
                    fieldOfView.inclusions = inclusions;

                    // A, B and C are rated on summed capped length, split by physicalWidth at 4, 9
                    // and 5: at or below is thin, above is thick. For example, thin A inclusions
                    // of length 30 and 20 sum to 50, which ratingInclusion rates 0.5.
                    ratings.Add(this.ratingInclusion("A", sumPhysicalLength(inclusions.FindAll(inc => Equals(inc.type.type, "A") && inc.physicalWidth <= 4), fieldOfViewLength)).ToString());
                    ratings.Add(this.ratingInclusion("A", sumPhysicalLength(inclusions.FindAll(inc => Equals(inc.type.type, "A") && inc.physicalWidth > 4), fieldOfViewLength)).ToString());
                    ratings.Add(this.ratingInclusion("B", sumPhysicalLength(inclusions.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth <= 9), fieldOfViewLength)).ToString());
                    ratings.Add(this.ratingInclusion("B", sumPhysicalLength(inclusions.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth > 9), fieldOfViewLength)).ToString());
                    ratings.Add(this.ratingInclusion("C", sumPhysicalLength(inclusions.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth <= 5), fieldOfViewLength)).ToString());
                    ratings.Add(this.ratingInclusion("C", sumPhysicalLength(inclusions.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth > 5), fieldOfViewLength)).ToString());
                    // D is rated on a count: thin holds widths above 3 up to 8, and thick holds
                    // widths above 8. D inclusions of width 3 or less fall in neither column. Five
                    // thin D inclusions rate 1.
                    ratings.Add(this.ratingInclusion("D", inclusions.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth > 3 && inc.physicalWidth <= 8).Count()).ToString());
                    ratings.Add(this.ratingInclusion("D", inclusions.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth > 8).Count()).ToString());
                    // DS is rated on the sum of physicalWidth; a single DS inclusion of width 20
                    // rates 1.
                    ratings.Add(this.ratingInclusion("DS", inclusions.FindAll(inc => Equals(inc.type.type, "DS")).Sum(s => s.physicalWidth)).ToString());
                }
            }

            /// <summary>
            /// Column names in the same order as the nine ratings that buildResultBody writes.
            /// </summary>
            public override List<string> getDedicatedResultHead()
            {
                return new List<string>
                {
                    "A细",
                    "A粗",
                    "B细",
                    "B粗",
                    "C细",
                    "C粗",
                    "D细",
                    "D粗",
                    "DS"
                };
            }

            /// <summary>
            /// Each type has its own ascending limits. The first limit the value falls below picks
            /// a rating in half steps from 0 to 3, and any value at or above the last limit gets 5.
            /// For type B, 100 lies in [77, 184) and rates 1. An unknown type string rates 0.
            /// </summary>
            public override double ratingInclusion(string type, double value)
            {
                switch (type)
                {
                    case "A":
                        {
                            if (value < 37) return 0;
                            if (value < 127) return 0.5;
                            if (value < 261) return 1;
                            if (value < 436) return 1.5;
                            if (value < 649) return 2;
                            if (value < 898) return 2.5;
                            if (value < 1181) return 3;
                            return 5;
                        }
                    case "B":
                        {
                            if (value < 17) return 0;
                            if (value < 77) return 0.5;
                            if (value < 184) return 1;
                            if (value < 342) return 1.5;
                            if (value < 555) return 2;
                            if (value < 822) return 2.5;
                            if (value < 1147) return 3;
                            return 5;
                        }
                    case "C":
                        {
                            if (value < 18) return 0;
                            if (value < 76) return 0.5;
                            if (value < 176) return 1;
                            if (value < 320) return 1.5;
                            if (value < 510) return 2;
                            if (value < 746) return 2.5;
                            if (value < 1029) return 3;
                            return 5;
                        }
                    case "D":
                        {
                            if (value < 1) return 0;
                            if (value < 4) return 0.5;
                            if (value < 9) return 1;
                            if (value < 16) return 1.5;
                            if (value < 25) return 2;
                            if (value < 36) return 2.5;
                            if (value < 49) return 3;
                            return 5;
                        }
                    case "DS":
                        {
                            if (value < 13) return 0;
                            if (value < 19) return 0.5;
                            if (value < 27) return 1;
                            if (value < 38) return 1.5;
                            if (value < 53) return 2;
                            if (value < 76) return 2.5;
                            if (value < 107) return 3;
                            return 5;
                        }
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Adds up physicalLength, but an inclusion longer than the field adds only
            /// fieldOfViewLength and is flagged superBig on the shared Inclusion object. With a cap
            /// of 500, lengths 600 and 100 give 600, and the first inclusion is flagged. An empty
            /// list gives 0.
            /// </summary>
            private double sumPhysicalLength(List<Inclusion> inclusions, double fieldOfViewLength)
            {
                double physicalLength = 0;
                foreach (Inclusion inclusion in inclusions)
                {
                    if (inclusion.physicalLength > fieldOfViewLength)
                    {
                        inclusion.superBig = true;
                        physicalLength += fieldOfViewLength;
                        continue;
                    }
                    physicalLength += inclusion.physicalLength;
                }

                return physicalLength;
            }
        }
    }
}
