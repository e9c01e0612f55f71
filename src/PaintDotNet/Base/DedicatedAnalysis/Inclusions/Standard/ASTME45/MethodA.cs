/*
 * Rates inclusions in each field of view of an image and averages the ratings over all fields of
 * all images. The nested result class makes one row per rectangle, or one row for the whole image
 * when there are none, and keeps only the inclusions that the field's filter returns. It sums
 * physical lengths for types A, B and C, counts type D, and turns each figure into a level through
 * fixed threshold tables. buildResultConclusion reads those rows by position, so the eight entries
 * in buildResultBody must stay in the order of both head lists.
 */
using Model = PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenCvSharp;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ASTME45
{
    public class MethodA : MethodOfAssessment
    {
        /// <summary>
        /// Passes the pixels-per-unit scale on to the standard object and sets the resource key for
        /// this method.
        /// </summary>
        public MethodA(double pxPerUnit)
        {
            inclusionsStandard = new ASTME45(pxPerUnit);
            resourcesName = "Template.Manager.item3.Inclusions_ASTME45_MethodA";
        }



        /// <summary>
        /// Returns a fresh, empty result object each time, which the caller fills and then later
        /// passes back to buildResultConclusion.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            return new ASTME45MethodAResult();
        }

        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            List<string> values = new List<string>();
            double sum方法A细 = 0;
            double sum方法A粗 = 0;
            double sum方法B细 = 0;
            double sum方法B粗 = 0;
            double sum方法C细 = 0;
            double sum方法C粗 = 0;
            double sum方法D细 = 0;
            double sum方法D粗 = 0;
            int count = 0;
            foreach (var ar in analysisResults)//处理每张图片
            {
                foreach (var fov in ar.resultBody.Keys)
                {
                    count++;
                    string[] oneFovValue = ar.resultBody[fov].ToArray();
                    sum方法A细 += Convert.ToDouble(oneFovValue[0]);
                    sum方法A粗 += Convert.ToDouble(oneFovValue[1]);
                    sum方法B细 += Convert.ToDouble(oneFovValue[2]);
                    sum方法B粗 += Convert.ToDouble(oneFovValue[3]);
                    sum方法C细 += Convert.ToDouble(oneFovValue[4]);
                    sum方法C粗 += Convert.ToDouble(oneFovValue[5]);
                    sum方法D细 += Convert.ToDouble(oneFovValue[6]);
                    sum方法D粗 += Convert.ToDouble(oneFovValue[7]);
                }
            }
            // When there are no images or no fields, each column reports "0" instead of dividing 0
            // by 0, which would give NaN.
            values.Add(count == 0 ? "0" : (sum方法A细 / count).ToString());
            values.Add(count == 0 ? "0" : (sum方法A粗 / count).ToString());
            values.Add(count == 0 ? "0" : (sum方法B细 / count).ToString());
            values.Add(count == 0 ? "0" : (sum方法B粗 / count).ToString());
            values.Add(count == 0 ? "0" : (sum方法C细 / count).ToString());
            values.Add(count == 0 ? "0" : (sum方法C粗 / count).ToString());
            values.Add(count == 0 ? "0" : (sum方法D细 / count).ToString());
            values.Add(count == 0 ? "0" : (sum方法D粗 / count).ToString());
            return values;
        }

        /// <summary>
        /// Each head lines up by index with the averages that buildResultConclusion returns.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            return new List<string>() { "A细-平均级别", "A粗-平均级别", "B细-平均级别", "B粗-平均级别", "C细-平均级别", "C粗-平均级别", "D细-平均级别", "D粗-平均级别" };
        }

        /// <summary>
        /// Holds the ratings for one image. Each field of view maps to a list of eight level
        /// strings.
        /// </summary>
        public class ASTME45MethodAResult : AnalysisResult
        {
            public override void buildResultBody()
            {
                // Adding the full-image rectangle changes the shared list, so later calls see one
                // rectangle rather than none.
                if (rectangles.Count == 0)
                {
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height));
                }

                // Rebuilds the rows from scratch, so calling this again does not add rows on top
                // of the old ones.
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++)
                {
                    var body = new List<string>();
                    var t = new FieldOfView();
                    // Fields are numbered from one: view1, view2 and so on.
                    t.name = "view" + (i + 1).ToString();
                    t.rectangle = rectangles[i];
                    // The list is stored before it is filled, and because it is the same
                    // reference, the entries added below appear in the dictionary.
                    resultBody.Add(t, body);
                    List<Model.Inclusion> inclusionsUnion = t.effectiveFilteringInclusion(inclusions);

                    // Sums the physical lengths of A inclusions up to width 4 and rates the total;
                    // an empty match gives 0. For example, lengths 30 and 50 give 80, and 37 ≤ 80
                    // < 127 gives level 0.5.
                    body.Add(ratingInclusion("A", inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "A") && inc.physicalWidth <= 4).Count == 0 ? 0 : inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "A") && inc.physicalWidth <= 4).Sum(
                        s => s.physicalLength)).ToString());

                    // The width band is above 4 and up to 12. A inclusions wider than 12 fall in
                    // neither column.
                    body.Add(ratingInclusion("A", inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "A") && inc.physicalWidth > 4 && inc.physicalWidth <= 12).Count == 0?0:
                        inclusionsUnion.FindAll(inc => object.Equals(inc.type.type, "A") && inc.physicalWidth > 4 && inc.physicalWidth <= 12).Sum(
                        s => s.physicalLength)).ToString());

                    // Sums through Where instead of FindAll, which gives the same total. The band
                    // here is width up to 9.
                    body.Add(ratingInclusion("B", inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Count == 0 ? 0 : inclusionsUnion.Where(
                        inc => object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Sum(
                        s => s.physicalLength)).ToString());

                    // The B band is width above 9 and up to 15. B inclusions wider than 15 are
                    // left out.
                    body.Add(ratingInclusion("B", inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Count == 0 ? 0 : inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Sum(
                        s => s.physicalLength)).ToString());

                    // The C bands are width up to 5, and above 5 up to 12.
                    body.Add(ratingInclusion("C", inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "C") && inc.physicalWidth <= 5).Count == 0 ? 0 : inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "C") && inc.physicalWidth <= 5).Sum(
                        s => s.physicalLength)).ToString());

                    body.Add(ratingInclusion("C", inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12).Count == 0 ? 0 : inclusionsUnion.FindAll(
                        inc => object.Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12).Sum(
                        s => s.physicalLength)).ToString());

                     // D is rated by the number of inclusions, not by length. Five D inclusions up
                     // to width 8 give level 1, because 4 ≤ 5 < 9. The second band is width above
                     // 8 and up to 13.
                     body.Add(ratingInclusion("D", inclusionsUnion.FindAll(inc=> object.Equals(inc.type.type,"D") && inc.physicalWidth <= 8).Count()).ToString()); 
                     body.Add(ratingInclusion("D", inclusionsUnion.FindAll(inc=> object.Equals(inc.type.type,"D") && inc.physicalWidth > 8 && inc.physicalWidth <= 13).Count()).ToString());
                }
            }

            /// <summary>
            /// The order matches the eight entries that buildResultBody adds for each field.
            /// </summary>
            public override List<string> getDedicatedResultHead()
            {
                return new List<string>() { "A细", "A粗", "B细", "B粗", "C细", "C粗", "D细", "D粗" };
            }

            /// <summary>
            /// Each table climbs in half-level steps from 0 to 5. A lower bound counts toward the
            /// higher level, so a value exactly on a threshold moves up a step. Any type other than
            /// A, B, C or D gives 0.
            /// </summary>
            public override double ratingInclusion(string type, double value)
            {
                switch (type)
                {
                    // The value is a summed length. For example, 500 falls between 436.1 and 649,
                    // which gives level 2.
                    case "A":
                        if (value < 37) return 0;
                        else if (value < 127) return 0.5;
                        else if (value < 261) return 1;
                        else if (value < 436.1) return 1.5;
                        else if (value < 649) return 2;
                        else if (value < 898) return 2.5;
                        else if (value < 1181) return 3;
                        else if (value < 1498) return 3.5;
                        else if (value < 1898) return 4;
                        else if (value < 2230) return 4.5;
                        else return 5;
                    // The same stepping applies with B's own bounds. For example, 17.2 is already
                    // level 0.5.
                    case "B":
                        if (value < 17.2) return 0;
                        else if (value < 76.8) return 0.5;
                        else if (value < 184.2) return 1;
                        else if (value < 342.7) return 1.5;
                        else if (value < 554.7) return 2;
                        else if (value < 822.2) return 2.5;
                        else if (value < 1147) return 3;
                        else if (value < 1530) return 3.5;
                        else if (value < 1973) return 4;
                        else if (value < 2476) return 4.5;
                        else return 5;
                    // The C bounds are close to B's at the low end and run lower from 176 upward.
                    case "C":
                        if (value < 17.8) return 0;
                        else if (value < 75.6) return 0.5;
                        else if (value < 176) return 1;
                        else if (value < 320.5) return 1.5;
                        else if (value < 510.3) return 2;
                        else if (value < 746.1) return 2.5;
                        else if (value < 1029) return 3;
                        else if (value < 1359) return 3.5;
                        else if (value < 1737) return 4;
                        else if (value < 2163) return 4.5;
                        else return 5;
                    // The value is a count, and the bounds are the squares 1, 4, 9 up to 100. For
                    // example, 0 inclusions give 0 and 100 or more give 5.
                    case "D":
                        if (value < 1) return 0;
                        else if (value < 4) return 0.5;
                        else if (value < 9) return 1;
                        else if (value < 16) return 1.5;
                        else if (value < 25) return 2;
                        else if (value < 36) return 2.5;
                        else if (value < 49) return 3;
                        else if (value < 64) return 3.5;
                        else if (value < 81) return 4;
                        else if (value < 100) return 4.5;
                        else return 5;
                    default:
                        return 0;
                }
            }
        }

    }
}
