/*
 * Tabulates inclusions of types B, C and D per field of view, split by physical width into a
 * thinner and a thicker band, then merges those tables into a summary. GetAnalysisResult hands out
 * an empty nested result object. Its buildResultBody fills one twelve-column row per field: for
 * each type and band, the largest physical length and then the count. buildResultConclusion reads
 * those columns back by position across all results and fields, taking the maximum of each length
 * column and averaging each count column. Both header methods list labels in that same column
 * order, so the row layout, the headers and the conclusion indices must be changed together.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.JISG0555;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.Method;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.NB32;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.YB250591;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ASTME45
{
    /// <summary>
    /// Assessment method that ties the nested result type to an ASTME45 standard object built from
    /// the caller's pixel-per-unit value.
    /// </summary>
    public class MethodC : MethodOfAssessment
    {
        /// <summary>
        /// Per-image result whose rows follow the column layout of getDedicatedResultHead.
        /// </summary>
        public class ASTME45MethodAResult : AnalysisResult
        {
            public override void buildResultBody()
            {
                // With no fields of view defined, the whole mat becomes a single field, so every
                // image yields at least one row.
                if (rectangles.Count == 0)
                {
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height));
                }
                // Clearing first lets a second call rebuild the rows instead of adding to them;
                // rectangles added on an earlier call stay in place.
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++)
                {
                    List<string> lsRow = new List<string>();
                    FieldOfView fieldOfView = new FieldOfView();
                    fieldOfView.name = "view" + (i + 1);
                    fieldOfView.rectangle = rectangles[i];
                    // The row list is stored in the dictionary before it is filled; it is a
                    // reference, so the values added below appear under this field.
                    resultBody.Add(fieldOfView, lsRow);

                    // Every column below is computed only from the inclusions this call returns
                    // for the field, not from the full inclusion list.
                    List<Inclusion> effectiveIncs = fieldOfView.effectiveFilteringInclusion(inclusions);

                    // The empty check is needed because Max throws on an empty sequence, so a band
                    // with no inclusions writes "0". The B thin band is width up to 9 inclusive;
                    // for example, widths 9, 9.5 and 16 fall into thin, thick and neither.
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Max(s => s.physicalLength).ToString());
                    // Count of B inclusions in the thin band; this is the column that the
                    // conclusion averages per field.
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth <= 9).Count.ToString());

                    // B thick band is width above 9 up to 15 inclusive; wider B inclusions are not
                    // counted in any column.
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Max(s => s.physicalLength).ToString());
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "B") && inc.physicalWidth > 9 && inc.physicalWidth <= 15).Count.ToString());

                    // C bands split at width 5 (thin) and run up to 12 (thick), with the same
                    // empty-band handling as the B columns.
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth <= 5).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth <= 5).Max(s => s.physicalLength).ToString());
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth <= 5).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth <= 5).Count.ToString());

                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12).Max(s => s.physicalLength).ToString());
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "C") && inc.physicalWidth > 5 && inc.physicalWidth <= 12).Count.ToString());

                    // D bands split at width 8 (thin) and run up to 13 (thick); these four values
                    // are columns 8 to 11 of the row.
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth <= 8).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth <= 8).Max(s => s.physicalLength).ToString());
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth <= 8).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth <= 8).Count.ToString());

                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth > 8 && inc.physicalWidth <= 13).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth > 8 && inc.physicalWidth <= 13).Max(s => s.physicalLength).ToString());
                    lsRow.Add(effectiveIncs.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth > 8 && inc.physicalWidth <= 13).Count == 0 ? "0" : effectiveIncs.FindAll(inc => Equals(inc.type.type, "D") && inc.physicalWidth > 8 && inc.physicalWidth <= 13).Count.ToString());
                }
            }

            /// <summary>
            /// Labels in the same order as the twelve values written per row in buildResultBody, a
            /// worst length followed by a count for each type and band.
            /// </summary>
            public override List<string> getDedicatedResultHead()
            {
                return new List<string>() { "B细-最坏夹杂物长度", "B细-夹杂物数量",
                                            "B粗-最坏夹杂物长度", "B粗-夹杂物数量",
                                            "C细-最坏夹杂物长度", "C细-夹杂物数量",
                                            "C粗-最坏夹杂物长度", "C粗-夹杂物数量",
                                            "D细-最坏夹杂物长度", "D细-夹杂物数量",
                                            "D粗-最坏夹杂物长度", "D粗-夹杂物数量"};
            }

            public override double ratingInclusion(String type, double value)
            {
                return 0;
            }

        }

        /// <summary>
        /// The resource name is the key this method is looked up under; the standard object takes
        /// the pixel-per-unit scale.
        /// </summary>
        public MethodC(double pxPerUnit)
        {
            inclusionsStandard = new ASTME45(pxPerUnit);
            resourcesName = "Template.Manager.item3.Inclusions_ASTME45_MethodC";
        }

        /// <summary>
        /// Returns a new, empty result each call; rows exist only after buildResultBody runs on it.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            ASTME45MethodAResult result = new ASTME45MethodAResult();
            return result;
        }

        /// <summary>
        /// Merges the rows of every field in every result into twelve values laid out like a single
        /// row.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            List<string> ret = new List<string>();
            double bThinMaxLength = 0,
                    bThinMeanLength = 0,
                   bThickMaxLength = 0,
                   bThickMeanLength = 0,
                   cThinMaxLength = 0,
                   cThinMeanLength = 0,
                   cThickMaxLength = 0,
                   cThickMeanLength = 0,
                   dThinMaxLength = 0,
                   dThinMeanLength = 0,
                   dThickMaxLength = 0,
                   dThickMeanLength = 0;
            // Counts fields across all results, not results, so each average is taken per field.
            int count = 0;
            foreach (AnalysisResult ar in analysisResults)
            {
                foreach (AnalysisResult.FieldOfView fov in ar.resultBody.Keys)
                {
                    count++;
                    // Expects each row to hold at least twelve entries in the layout
                    // buildResultBody writes; a shorter row makes the indexing throw.
                    List<string> lsRow = ar.resultBody[fov];
                    double bThinMaxLengthOne = Convert.ToDouble(lsRow[0]);
                    // Despite the "Mean" name, even-numbered columns hold per-field counts, which
                    // are summed here and divided by the field count at the end.
                    double bThinMeanLengthOne = Convert.ToDouble(lsRow[1]);
                    double bThickMaxLengthOne = Convert.ToDouble(lsRow[2]);
                    double bThickMeanLengthOne = Convert.ToDouble(lsRow[3]);
                    double cThinMaxLengthOne = Convert.ToDouble(lsRow[4]);
                    double cThinMeanLengthOne = Convert.ToDouble(lsRow[5]);
                    double cThickMaxLengthOne = Convert.ToDouble(lsRow[6]);
                    double cThickMeanLengthOne = Convert.ToDouble(lsRow[7]);
                    double dThinMaxLengthOne = Convert.ToDouble(lsRow[8]);
                    double dThinMeanLengthOne = Convert.ToDouble(lsRow[9]);
                    double dThickMaxLengthOne = Convert.ToDouble(lsRow[10]);
                    double dThickMeanLengthOne = Convert.ToDouble(lsRow[11]);

                    // Running maximum that starts at 0, so with no fields the maximum stays 0.
                    bThinMaxLength = bThinMaxLength > bThinMaxLengthOne ? bThinMaxLength : bThinMaxLengthOne;
                    bThinMeanLength = bThinMeanLength + bThinMeanLengthOne;
                    bThickMaxLength = bThickMaxLength > bThickMaxLengthOne ? bThickMaxLength : bThickMaxLengthOne;
                    bThickMeanLength = bThickMeanLength + bThickMeanLengthOne;

                    cThinMaxLength = cThinMaxLength > cThinMaxLengthOne ? cThinMaxLength : cThinMaxLengthOne;
                    cThinMeanLength = cThinMeanLength + cThinMeanLengthOne;
                    cThickMaxLength = cThickMaxLength > cThickMaxLengthOne ? cThickMaxLength : cThickMaxLengthOne;
                    cThickMeanLength = cThickMeanLength + cThickMeanLengthOne;

                    dThinMaxLength = dThinMaxLength > dThinMaxLengthOne ? dThinMaxLength : dThinMaxLengthOne;
                    dThinMeanLength = dThinMeanLength + dThinMeanLengthOne;
                    dThickMaxLength = dThickMaxLength > dThickMaxLengthOne ? dThickMaxLength : dThickMaxLengthOne;
                    dThickMeanLength = dThickMeanLength + dThickMeanLengthOne;
                }
            }
            ret.Add(bThinMaxLength.ToString());
            // The guard avoids 0/0, which for doubles gives NaN. Example: three fields with B thin
            // counts 2, 0 and 1 give 3 / 3 = "1".
            ret.Add(count == 0 ? "0" : (bThinMeanLength / count).ToString());
            ret.Add(bThickMaxLength.ToString());
            ret.Add(count == 0 ? "0" : (bThickMeanLength / count).ToString());

            ret.Add(cThinMaxLength.ToString());
            ret.Add(count == 0 ? "0" : (cThinMeanLength / count).ToString());
            ret.Add(cThickMaxLength.ToString());
            ret.Add(count == 0 ? "0" : (cThickMeanLength / count).ToString());

            ret.Add(dThinMaxLength.ToString());
            ret.Add(count == 0 ? "0" : (dThinMeanLength / count).ToString());
            ret.Add(dThickMaxLength.ToString());
            ret.Add(count == 0 ? "0" : (dThickMeanLength / count).ToString());

            return ret;
        }

        /// <summary>
        /// Labels for buildResultConclusion's output, in the order it adds values: the longest
        /// length and the average count per field for each type and band.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            return new List<string>() { "B细-最长夹杂物长度", "B细-夹杂物平均数量" ,
                                        "B粗-最长夹杂物长度", "B粗-夹杂物平均数量" ,
                                        "C细-最长夹杂物长度", "C细-夹杂物平均数量" ,
                                        "C粗-最长夹杂物长度", "C粗-夹杂物平均数量" ,
                                        "D细-最长夹杂物长度", "D细-夹杂物平均数量" ,
                                        "D粗-最长夹杂物长度", "D粗-夹杂物平均数量" ,};
        }

    }
}
