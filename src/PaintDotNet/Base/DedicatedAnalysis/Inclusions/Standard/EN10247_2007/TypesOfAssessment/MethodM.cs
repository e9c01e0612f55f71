/*
 * Builds a per-field-of-view table of inclusion figures for four classes (α, β, γ, δ) and totals
 * it across analyses. GetAnalysisResult hands out an EN10247MethodAResult. Its buildResultBody
 * treats the whole image as one field when none are given, and for each class appends five
 * columns: a chart position from ratingMethodMInclusion, the count, the total length or diameter,
 * the largest area and the total area. buildResultConclusion then reads the count and total-area
 * columns of every row by fixed index and sums them into eight figures, labelled in the same order
 * by getResultConclusionHead. The column order in buildResultBody, both head lists and those fixed
 * indexes must change together.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using PaintDotNet.Data.Model;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007.TypesOfAssessment
{
    /// <summary>
    /// 方法M 检测算法
    /// </summary>
    public class MethodM : MethodOfAssessment
    {
        /// <summary>
        /// Leaves inclusionsStandard and resourcesName as the base constructor sets them;
        /// buildResultBody only needs an instance to reach ratingMethodMInclusion, which reads no
        /// instance state.
        /// </summary>
        public MethodM() : base() { }

        
        public MethodM(double pxPerUnit) 
        {
            // The pixel scale is passed only to the standard object; the rating table in this
            // class works on the length, diameter and area values it is handed and applies no
            // scale itself.
            this.inclusionsStandard = new EN10247_2007(pxPerUnit);
            this.resourcesName = "Template.Manager.item3.Inclusions_EN10247_2007_MethodM";
        }
        
        /// <summary>
        /// 获取分析结果，子类可实现自己的版本。如实现一次分析有多个测量值
        /// </summary>
        /// <returns></returns>
        public override AnalysisResult GetAnalysisResult()
        {
            // Returns a new, empty result on each call; its buildResultBody later reads
            // rectangles, mat and inclusions from that object.
            EN10247MethodAResult result = new EN10247MethodAResult();
            return result;
        }

        /// <summary>
        /// Sums two columns per class over every row of every analysis, so several analyses with
        /// several fields each collapse into one set of eight totals.
        /// </summary>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            List<string> conclusion = new List<string>();
 
            // Eight running totals: a count and a total area for each of α, β, γ and δ, in that
            // order.
            double resultA_1 = 0;
            double resultA_2 = 0;
            double resultB_1 = 0;
            double resultB_2 = 0;
            double resultC_1 = 0;
            double resultC_2 = 0;
            double resultD_1 = 0;
            double resultD_2 = 0;
            // An empty analysisResults list, or results with no rows, yields eight zeros.
            foreach (AnalysisResult result in analysisResults) //每轮分析结果集
            {
                foreach (AnalysisResult.FieldOfView key in result.resultBody.Keys) //每轮分析结果集中每一行结果集
                {
                    List<string> body = result.resultBody[key]; //结果集数据行
                    // Each row holds five columns per class, so class k starts at index 5k; its
                    // count sits at 5k+1 and its total area at 5k+4. That gives α 1 and 4, β 6 and
                    // 9, γ 11 and 14, δ 16 and 19. A class with no inclusions has "" there, which
                    // counts as 0. Rows must have at least 20 entries, as buildResultBody always
                    // writes.
                    double v1 = body[1] == "" ? 0 : Convert.ToDouble(body[1]);
                    double v2 = body[4] == "" ? 0 : Convert.ToDouble(body[4]);
                    double v4 = body[6] == "" ? 0 : Convert.ToDouble(body[6]);
                    double v5 = body[9] == "" ? 0 : Convert.ToDouble(body[9]);
                    double v611 = body[11] == "" ? 0 : Convert.ToDouble(body[11]);
                    double v6112 = body[14] == "" ? 0 : Convert.ToDouble(body[14]);
                    double v6115 = body[16] == "" ? 0 : Convert.ToDouble(body[16]);
                    double v6118 = body[19] == "" ? 0 : Convert.ToDouble(body[19]);
                    resultA_1 += v1;
                    resultA_2 += v2;
                    resultB_1 += v4;
                    resultB_2 += v5;
                    resultC_1 += v611;
                    resultC_2 += v6112;
                    resultD_1 += v6115;
                    resultD_2 += v6118;
                }

            }
            conclusion.Add(resultA_1.ToString());
            conclusion.Add(resultA_2.ToString());
            conclusion.Add(resultB_1.ToString());
            conclusion.Add(resultB_2.ToString());
            conclusion.Add(resultC_1.ToString());
            conclusion.Add(resultC_2.ToString());
            conclusion.Add(resultD_1.ToString());
            conclusion.Add(resultD_2.ToString());
            return conclusion;
        }

        public override List<string> getResultConclusionHead()
        {
            // Eight labels, one per total, in the same order as the list built by
            // buildResultConclusion.
            List<string> head = new List<string>()
                { "α-夹杂物数量合计","α-总面积合计",
                    "β-夹杂物数量合计","β-总面积合计",
                    "γ-夹杂物数量合计","γ-总面积合计",
                    "δ-夹杂物数量合计","δ-总面积合计"};
            return head;
        }

        /// <summary>
        /// 实现方法M检测结果评级方法
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value">长度或者直径</param>
        /// <param name="area"></param>
        /// <returns></returns>
        private string ratingMethodMInclusion(string type,double value,double area) 
        {
            // Returns "series,column" for the chart cell. value picks the width series by upper
            // bounds 5.5, 11, 22, 44, 88, 176, 353, 705 and 1410, and area then picks the column.
            // For example α with value 30 and area 150: 30 exceeds 22 but not 44, so series 4; 150
            // exceeds 71 but not 200, so "4,3".
            switch (type)
            {
                case "α": 
                    // Bounds are inclusive: a value of exactly 5.5 falls in series 1, and 5.6 in
                    // series 2.
                    if (value <= 5.5) {
                        //宽度系列1
                        if (area <= 9) return "1,3";
                    }else if (value <= 11)
                    {
                        //宽度系列2
                        if (area <= 25) return "2,3";
                        else if (area <= 71) return "2,4";
                    }
                    else if (value <= 22)
                    {
                        //宽度系列3
                        if (area <= 71) return "3,3";
                        else if (area <= 200) return "3,4";
                    }
                    else if (value <= 44)
                    {
                        //宽度系列4
                        if (area <= 71) return "4,2";
                        else if (area <= 200) return "4,3";
                        else if (area <= 565) return "4,4";
                    }
                    else if (value <= 88)
                    {
                        //宽度系列5
                        if (area <= 200) return "5,2";
                        else if (area <= 565) return "5,3";
                        else if (area <= 1600) return "5,4";
                        else if (area <= 4525) return "5,5";
                    }
                    else if (value <= 176)
                    {
                        //宽度系列6
                        if (area <= 565) return "6,2";
                        else if (area <= 1600) return "6,3";
                        else if (area <= 4525) return "6,4";
                        else if (area <= 12800) return "6,5";
                    }
                    else if (value <= 353)
                    {
                        //宽度系列7
                        if (area <= 566) return "7,1";
                        else if (area <= 1600) return "7,2";
                        else if (area <= 4525) return "7,3";
                        else if (area <= 12800) return "7,4";
                        else if (area <= 36200) return "7,5";
                    }
                    else if (value <= 705)
                    {
                        //宽度系列8
                        if (area <= 1600) return "8,1";
                        else if (area <= 4525) return "8,2";
                        else if (area <= 12800) return "8,3";
                        else if (area <= 36200) return "8,4";
                    }
                    else if (value <= 1410)
                    {
                        //宽度系列9
                        if (area <= 4525) return "9,1";
                        else if (area <= 12800) return "9,2";
                        else if (area <= 36200) return "9,3";
                        else if (area <= 102400) return "9,4";
                    }
                    else {
                        // A value above 1410 lies beyond every width series.
                        return "∞";
                    }
                    // Reached when value fits a series but area exceeds that series' last band,
                    // e.g. α value 30 with area 600. Control then falls to the final return,
                    // giving "∞".
                    break;
                case "β":
                    // β uses the same bounds and returns the same strings as α for every value and
                    // area.
                    if (value <= 5.5)
                    {
                        //宽度系列1
                        if (area <= 9) return "1,3";
                    }
                    else if (value <= 11)
                    {
                        //宽度系列2
                        if (area <= 25) return "2,3";
                        else if (area <= 71) return "2,4";
                    }
                    else if (value <= 22)
                    {
                        //宽度系列3
                        if (area <= 71) return "3,3";
                        else if (area <= 200) return "3,4";
                    }
                    else if (value <= 44)
                    {
                        //宽度系列4
                        if (area <= 71) return "4,2";
                        else if (area <= 200) return "4,3";
                        else if (area <= 565) return "4,4";
                    }
                    else if (value <= 88)
                    {
                        //宽度系列5
                        if (area <= 200) return "5,2";
                        else if (area <= 565) return "5,3";
                        else if (area <= 1600) return "5,4";
                        else if (area <= 4525) return "5,5";
                    }
                    else if (value <= 176)
                    {
                        //宽度系列6
                        if (area <= 565) return "6,2";
                        else if (area <= 1600) return "6,3";
                        else if (area <= 4525) return "6,4";
                        else if (area <= 12800) return "6,5";
                    }
                    else if (value <= 353)
                    {
                        //宽度系列7
                        if (area <= 566) return "7,1";
                        else if (area <= 1600) return "7,2";
                        else if (area <= 4525) return "7,3";
                        else if (area <= 12800) return "7,4";
                        else if (area <= 36200) return "7,5";
                    }
                    else if (value <= 705)
                    {
                        //宽度系列8
                        if (area <= 1600) return "8,1";
                        else if (area <= 4525) return "8,2";
                        else if (area <= 12800) return "8,3";
                        else if (area <= 36200) return "8,4";
                    }
                    else if (value <= 1410)
                    {
                        //宽度系列9
                        if (area <= 4525) return "9,1";
                        else if (area <= 12800) return "9,2";
                        else if (area <= 36200) return "9,3";
                        else if (area <= 102400) return "9,4";
                    }
                    else {
                        return "∞";
                    }
                    break;
                // γ has the same width thresholds as α and β, but its own area bands and chart
                // columns. For example, series 2 covers area up to 25 here, as it does for α and
                // β.
                case "γ":
                    // γ has fewer area bands in series 5 and 6. For example value 60 with area
                    // 2000 gives "5,5" for α but "∞" for γ, because series 5 here stops at 1600.
                    if (value <= 5.5)
                    {
                        //宽度系列1
                        if (area <= 9) return "1,9";
                    }
                    else if (value <= 11)
                    {
                        //宽度系列2
                        if (area <= 25) return "2,9";
                        else if (area <= 71) return "2,10";
                    }
                    else if (value <= 22)
                    {
                        //宽度系列3
                        if (area <= 71) return "3,9";
                        else if (area <= 200) return "3,10";
                    }
                    else if (value <= 44)
                    {
                        //宽度系列4
                        if (area <= 71) return "4,8";
                        else if (area <= 200) return "4,9";
                        else if (area <= 565) return "4,10";
                    }
                    else if (value <= 88)
                    {
                        //宽度系列5
                        if (area <= 200) return "5,8";
                        else if (area <= 565) return "5,9";
                        else if (area <= 1600) return "5,10";
                    }
                    else if (value <= 176)
                    {
                        //宽度系列6
                        if (area <= 565) return "6,8";
                        else if (area <= 1600) return "6,9";
                        else if (area <= 4525) return "6,10";
                    }
                    else if (value <= 353)
                    {
                        //宽度系列7
                        if (area <= 565) return "7,7";
                        else if (area <= 1600) return "7,8";
                        else if (area <= 4525) return "7,9";
                        else if (area <= 12800) return "7,10";
                    }
                    else if (value <= 705)
                    {
                        //宽度系列8
                        if (area <= 1600) return "8,7";
                        else if (area <= 4525) return "8,8";
                        else if (area <= 12800) return "8,9";
                        else if (area <= 36200) return "8,10";
                    }
                    else if (value <= 1410)
                    {
                        //宽度系列9
                        if (area <= 4525) return "9,7";
                        else if (area <= 12800) return "9,8";
                        else if (area <= 36200) return "9,9";
                        else if (area <= 102400) return "9,10";
                    }
                    else {
                        return "∞";
                    }
                    break;
                // δ is graded by value alone and the area argument is ignored; e.g. a diameter of
                // 50 gives "5,6".
                case "δ":
                    if (value <= 5.5) return "1,6";
                    else if (value <= 11) return "2,6";
                    else if (value <= 22) return "3,6";
                    else if (value <= 44) return "4,6";
                    else if (value <= 88) return "5,6";
                    else if (value <= 176) return "6,6";
                    // A δ value above 176 matches no series and ends as "∞" via the final return.
                    break;
                // Any type string other than the four class letters gets no chart position.
                default: return "∞";//无与之对应 
            }
            // Shared result for every branch above that breaks without a match.
            return "∞";
        }
        /// <summary>
        /// 方法A分析评级结果
        /// </summary>
        public class EN10247MethodAResult : AnalysisResult
        {
            /// <summary>
            /// 采用方法M根据rectangles集合构建执行结果集
            /// </summary>
            public override void buildResultBody()
            {
                // With no fields of view selected, the whole image becomes one field. This
                // rectangle is added to the rectangles list itself, so it stays there after the
                // call.
                if (this.rectangles.Count == 0) 
                {
                    this.rectangles.Add(new System.Drawing.RectangleF(0, 0, this.mat.Width, this.mat.Height));
                }
                // Rows from an earlier call are dropped so a rerun starts from an empty table.
                this.resultBody.Clear(); //重新分析估将之前结果清空
                // Used only to call the private rating table, which a nested class may reach.
                MethodM mm = new MethodM();

                // Rows are named view1, view2, … in rectangle order.
                for (int i = 0; i < this.rectangles.Count; i++)
                {
                    List<string> body = new List<string>(); //行数据
                    FieldOfView view = new FieldOfView();
                    view.name = "view" + (i + 1);
                    view.rectangle = this.rectangles[i];
                    // The row is added before it is filled; List is a reference type, so the Adds
                    // below show up in the stored entry.
                    this.resultBody.Add(view, body);
                    List<Inclusion> incs = view.effectiveFilteringInclusion(this.inclusions); //获取给定区域范围内符合某些条件下的夹杂
                    // Class matching compares the ToString of classes with the Greek letter.
                    // FirstOrDefault gives null when a field has no inclusion of that class, and
                    // among equal areas the first in incs order wins.
                    Inclusion aMax = incs.Where(inc => inc.classes.ToString().Equals("α")).OrderByDescending(m => m.area).FirstOrDefault();
                    Inclusion bMax = incs.Where(inc => inc.classes.ToString().Equals("β")).OrderByDescending(m => m.area).FirstOrDefault();
                    Inclusion cMax = incs.Where(inc => inc.classes.ToString().Equals("γ")).OrderByDescending(m => m.area).FirstOrDefault();
                    Inclusion dMax = incs.Where(inc => inc.classes.ToString().Equals("δ")).OrderByDescending(m => m.area).FirstOrDefault();
                    // Per class the five columns are the rating, count, total length, largest area
                    // and total area. The rating is taken from the largest-area inclusion only,
                    // using its physicalLength as the width value.
                    if (aMax != null)
                    {
                        body.Add(mm.ratingMethodMInclusion("α", aMax.physicalLength, aMax.area));
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("α")).Count().ToString());
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("α")).Sum(s => s.physicalLength).ToString());
                        body.Add(aMax.area.ToString());
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("α")).Sum(s => s.area).ToString());
                    }
                    else 
                    {
                        // Five blanks keep the next class's columns at fixed indexes, which
                        // buildResultConclusion relies on and reads as 0.
                        body.Add("");
                        body.Add("");
                        body.Add("");
                        body.Add("");
                        body.Add("");
                    }
                    if (bMax != null)
                    {
                        body.Add(mm.ratingMethodMInclusion("β", bMax.physicalLength, bMax.area));
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("β")).Count().ToString());
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("β")).Sum(s => s.physicalLength).ToString());
                        body.Add(bMax.area.ToString());
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("β")).Sum(s => s.area).ToString());
                    }
                    else 
                    {
                        body.Add("");
                        body.Add("");
                        body.Add("");
                        body.Add("");
                        body.Add("");
                    }
                    if (cMax != null)
                    {
                        body.Add(mm.ratingMethodMInclusion("γ", cMax.physicalLength, cMax.area));
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("γ")).Count().ToString());
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("γ")).Sum(s => s.physicalLength).ToString());
                        body.Add(cMax.area.ToString());
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("γ")).Sum(s => s.area).ToString());
                    }
                    else 
                    {
                        body.Add("");
                        body.Add("");
                        body.Add("");
                        body.Add("");
                        body.Add("");
                    }
                    if (dMax != null)
                    {
                        // δ uses diameter in place of physicalLength, both for the rating and for
                        // the third column, which holds a diameter sum.
                        body.Add(mm.ratingMethodMInclusion("δ", dMax.diameter, dMax.area));
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("δ")).Count().ToString());
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("δ")).Sum(s => s.diameter).ToString());
                        body.Add(dMax.area.ToString());
                        body.Add(incs.Where(inc => inc.classes.ToString().Equals("δ")).Sum(s => s.area).ToString());
                        
                    }
                    else 
                    {
                        body.Add("");
                        body.Add("");
                        body.Add("");
                        body.Add("");
                        body.Add("");
                    }
                }
            }
            /// <summary>
            /// 获取结果表头
            /// </summary>
            /// <returns>结果表头</returns>
            public override List<string> getDedicatedResultHead()
            {
                // Twenty labels, five per class, in exactly the order buildResultBody appends its
                // columns.
                List<string> head = new List<string>()
                {"α-评级表位置", "α-夹杂物数量", "α-总长度", "α-最大面积","α-总面积",
                    "β-评级表位置", "β-夹杂物数量", "β总长度", "β-最大面积", "β-总面积",
                    "γ-评级表位置", "γ-夹杂物数量", "γ-总长度", "γ-最大面积", "γ-总面积",
                    "δ-评级表位置", "δ-夹杂物数量","δ-总直径", "δ-最大面积", "δ-总面积"};
                return head;
            }
            /// <summary>
            /// rating 评级
            /// </summary>
            /// <param name="type">a-b-c-d</param>
            /// <param name="value">长度或者直径</param>
            /// <returns></returns>
            public override double ratingInclusion(string type, double value)
            {
                // Returns 0 for every input; this method's ratings are the strings written into
                // the rows by buildResultBody.
                return 0;
            }
        }


    }
}
