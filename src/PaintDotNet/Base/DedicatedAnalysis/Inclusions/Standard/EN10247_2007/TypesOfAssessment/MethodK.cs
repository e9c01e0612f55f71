/*
 * Implements assessment method K of the EN10247 inclusion standard. EN10247MethodAResult turns one
 * image's detected inclusions into a 20-column row per field of view, and buildResultConclusion
 * sums those rows over all images into a 20-value summary. Each row holds five columns for each of
 * the classes α, β, γ and δ, in that order: a rating-chart position, a count, a summed length
 * (summed diameter for δ), the largest area and the summed area. The rating position comes from
 * the private decision table ratingMethodMInclusion, which the nested result class reaches through
 * a parameterless MethodK. The column order written by buildResultBody is the order
 * buildResultConclusion reads back by index and the header lists show, so all of them must change
 * together.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007.field;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model.Inclusion;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007.TypesOfAssessment
{
    /// <summary>
    /// EN10247标准方法K
    /// </summary>
    public class MethodK : MethodOfAssessment
    {
        /// <summary>
        /// This constructor sets neither inclusionsStandard nor resourcesName itself.
        /// buildResultBody creates an instance this way only to call ratingMethodMInclusion, which
        /// uses no instance state.
        /// </summary>
        public MethodK()
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="pxPerUnit"></param>
        public MethodK(double pxPerUnit)
        {
            // buildResultConclusion later reads the scale factor through
            // inclusionsStandard.globalSettings.pxPerUnit, so this standard object must exist
            // before that method runs.
            this.inclusionsStandard = new EN10247_2007(pxPerUnit);
            this.resourcesName = "Template.Manager.item3.Inclusions_EN10247_2007_MethodK";
        }

        /// <summary>
        /// 获取分析结果类
        /// </summary>
        /// <returns></returns>
        public override AnalysisResult GetAnalysisResult()
        {
            // Each image analysed under method K gets the nested result type below, whose rows
            // have the 20-column layout that buildResultConclusion expects.
            return new EN10247MethodAResult();
        }

        /// <summary>
        /// 统计实际结果集合
        /// </summary>
        /// <param name="analysisResults"></param>
        /// <returns></returns>
        public override List<string> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            // Twenty values are appended, five per class in the order α, β, γ, δ, matching
            // getResultConclusionHead. For each class they are: the summed count, the summed area,
            // the count per field of view, the count per unit of total image area, and the summed
            // length (summed diameter for δ) per unit of total image area.
            List<string> dataSource = new List<string>();
            //Ⅰ
            double iAllNum = 0;//Ⅰ总数
            double iAllValue = 0;//Ⅰ总长度
            double iAllArea = 0;//Ⅰ总面积
            //Ⅱ
            double iiAllNum = 0;//Ⅱ总数
            double iiAllValue = 0;//Ⅱ总长度
            double iiAllArea = 0;//Ⅱ总面积
            //Ⅲ
            double iiiAllNum = 0;//Ⅲ总数
            double iiiAllValue = 0;//Ⅲ总长度
            double iiiAllArea = 0;//Ⅲ总面积
            //Ⅳ
            double ivAllNum = 0;//Ⅳ总数
            // For δ the value column of each row holds summed diameters rather than lengths, so
            // this total is a diameter sum.
            double ivAllDiameter = 0;//Ⅳ总直径
            double ivAllArea = 0;//Ⅳ总面积
            //视场数量
            int viewCount = 0;

            //视场总面积
            double allViewPhysicalArea = 0;

            //物理像素比
            double pxPerUnit = this.inclusionsStandard.globalSettings.pxPerUnit;

            // The physical area is added once per image, however many fields of view it has, while
            // viewCount grows once per field. The per-view averages and the per-area densities
            // therefore use different denominators.
            foreach (AnalysisResult analysisResult in analysisResults)
            {
                //计算出实际面积
                double imageX = Convert.ToDouble(analysisResult.mat.Width) / Convert.ToDouble(1000);
                double imageY = Convert.ToDouble(analysisResult.mat.Height) / Convert.ToDouble(1000);
                // Width and height are each divided by 1000 before scaling by pxPerUnit squared.
                // For example, a 2000×1500 image gives 2 × 1.5 = 3, and with pxPerUnit 0.5 the
                // physical area below is 3 × 0.25 = 0.75.
                double imagearea = imageX * imageY;
                //计算出真实毫米尺寸
                double imagePhysicalArea = imagearea * pxPerUnit * pxPerUnit;
                //计算视场面积
                allViewPhysicalArea += imagePhysicalArea;

                // Every key of resultBody is one field of view, and its value is the 20-string row
                // built by buildResultBody.
                foreach (AnalysisResult.FieldOfView view in analysisResult.resultBody.Keys)
                {
                    // Fields are counted across all images, so two images with three fields each
                    // give a divisor of 6 for the per-view averages.
                    viewCount++;

                    // Indices follow the row layout. For class k (α=0 … δ=3) the count is at 5k+1,
                    // the summed length or diameter at 5k+2 and the summed area at 5k+4; the
                    // rating at 5k and the largest area at 5k+3 are not read. A row shorter than
                    // 20 entries throws ArgumentOutOfRangeException here.
                    List<string> fieldResult = analysisResult.resultBody[view];
                    double iNum = fieldResult[1] == "" ? 0 : Convert.ToDouble(fieldResult[1]);
                    double iValue = fieldResult[2] == "" ? 0 : Convert.ToDouble(fieldResult[2]);
                    double iArea = fieldResult[4] == "" ? 0 : Convert.ToDouble(fieldResult[4]);
                    double iiNum = fieldResult[6] == "" ? 0 : Convert.ToDouble(fieldResult[6]);
                    double iiValue = fieldResult[7] == "" ? 0 : Convert.ToDouble(fieldResult[7]);
                    double iiArea = fieldResult[9] == "" ? 0 : Convert.ToDouble(fieldResult[9]);
                    double iiiNum = fieldResult[11] == "" ? 0 : Convert.ToDouble(fieldResult[11]);
                    double iiiValue = fieldResult[12] == "" ? 0 : Convert.ToDouble(fieldResult[12]);
                    double iiiArea = fieldResult[14] == "" ? 0 : Convert.ToDouble(fieldResult[14]);
                    double ivNum = fieldResult[16] == "" ? 0 : Convert.ToDouble(fieldResult[16]);
                    double ivDiameter = fieldResult[17] == "" ? 0 : Convert.ToDouble(fieldResult[17]);
                    double ivArea = fieldResult[19] == "" ? 0 : Convert.ToDouble(fieldResult[19]);
                    iAllNum += iNum;
                    iAllValue += iValue;
                    iAllArea += iArea;
                    iiAllNum += iiNum;
                    iiAllValue += iiValue;
                    iiAllArea += iiArea;
                    iiiAllNum += iiiNum;
                    iiiAllValue += iiiValue;
                    iiiAllArea += iiiArea;
                    ivAllNum += ivNum;
                    ivAllDiameter += ivDiameter;
                    ivAllArea += ivArea;
                }
            }
            // Each class contributes its five values in a fixed order. A zero denominator yields
            // the literal "0" instead of a division, so no images or no fields never produce NaN
            // or infinity.
            dataSource.Add(iAllNum.ToString());
            dataSource.Add(iAllArea.ToString());
            // Average count per field of view; for example, 12 α inclusions over 4 fields give 3.
            dataSource.Add(viewCount == 0 ? "0" : (iAllNum / viewCount).ToString());
            // Count per unit of summed image area; for example, 12 inclusions over an area of 0.75
            // give 16. The zero check covers an empty input list as well as pxPerUnit of 0.
            dataSource.Add(allViewPhysicalArea == 0 ? "0" : (iAllNum / allViewPhysicalArea).ToString());
            // Summed length divided by the same image area. The δ line further down divides the
            // summed diameter instead.
            dataSource.Add(allViewPhysicalArea == 0 ? "0" : (iAllValue / allViewPhysicalArea).ToString());
            dataSource.Add(iiAllNum.ToString());
            dataSource.Add(iiAllArea.ToString());
            dataSource.Add(viewCount == 0 ? "0" : (iiAllNum / viewCount).ToString());
            dataSource.Add(allViewPhysicalArea == 0 ? "0" : (iiAllNum / allViewPhysicalArea).ToString());
            dataSource.Add(allViewPhysicalArea == 0 ? "0" : (iiAllValue / allViewPhysicalArea).ToString());
            dataSource.Add(iiiAllNum.ToString());
            dataSource.Add(iiiAllArea.ToString());
            dataSource.Add(viewCount == 0 ? "0" : (iiiAllNum / viewCount).ToString());
            dataSource.Add(allViewPhysicalArea == 0 ? "0" : (iiiAllNum / allViewPhysicalArea).ToString());
            dataSource.Add(allViewPhysicalArea == 0 ? "0" : (iiiAllValue / allViewPhysicalArea).ToString());
            dataSource.Add(ivAllNum.ToString());
            dataSource.Add(ivAllArea.ToString());
            dataSource.Add(viewCount == 0 ? "0" : (ivAllNum / viewCount).ToString());
            dataSource.Add(allViewPhysicalArea == 0 ? "0" : (ivAllNum / allViewPhysicalArea).ToString());
            dataSource.Add(allViewPhysicalArea == 0 ? "0" : (ivAllDiameter / allViewPhysicalArea).ToString());
            // The list always holds 20 entries; for an empty input every entry is "0".
            return dataSource;
        }

        /// <summary>
        /// 获取结果集标题头部
        /// </summary>
        /// <returns></returns>
        public override List<string> getResultConclusionHead()
        {
            // These 20 captions line up one-to-one with the values appended by
            // buildResultConclusion, so adding or reordering a value there requires the same
            // change here.
            return new List<string>()
            {
                "α-夹杂物数量合计",
                "α-总面积合计",
                "α-夹杂物平均数量",
                "α-夹杂物平均尺寸",
                "α-KL/KD",
                "β-夹杂物数量合计",
                "β-总面积合计",
                "β-夹杂物平均数量",
                "β-夹杂物平均尺寸",
                "β--KL/KD",
                "γ-夹杂物数量合计",
                "γ-总面积合计",
                "γ-夹杂物平均数量",
                "γ-夹杂物平均尺寸",
                "γ-KL/KD",
                "δ-夹杂物数量合计",
                "δ-总面积合计",
                "δ-夹杂物平均数量",
                "δ-夹杂物平均尺寸",
                "δ-KL/KD",
            };
        }

        /// <summary>
        /// EN10247标准方法A结果集
        /// </summary>
        public class EN10247MethodAResult : AnalysisResult
        {
            /// <summary>
            /// 构造结果集合，第一次为空时，默认一个矩形视场
            /// </summary>
            public override void buildResultBody()
            {
                // With no fields of view drawn, the whole image becomes a single field. The
                // rectangle is added to rectangles itself, so it stays there on later calls.
                if (this.rectangles.Count == 0)
                {
                    this.rectangles.Add(new RectangleF(0, 0, this.mat.Width, this.mat.Height));
                }
                // Rows are rebuilt from scratch on each call, so calling again after rectangles
                // change leaves no stale fields behind.
                resultBody.Clear();
                //评级结果
                MethodK methodK = new MethodK();
                // Fields are named view1, view2 and so on, in the order of rectangles. methodK
                // above serves only to reach ratingMethodMInclusion, which this nested class may
                // call although that method is private.
                for (int i = 0; i < rectangles.Count; i++)
                {
                    //文件+视场名称
                    List<string> note = new List<string>();
                    //##视场对象
                    FieldOfView fieldOfView = new FieldOfView();
                    //视场名称
                    fieldOfView.name = "view" + (i + 1);
                    //视场矩形位置
                    fieldOfView.rectangle = rectangles[i];
                    // The row is stored before it is filled. The same list object is referenced,
                    // so the later Add calls still appear in resultBody.
                    resultBody.Add(fieldOfView, note);
                    //获得实际过滤夹杂物
                    List<Inclusion> filteredInclusions = fieldOfView.effectiveFilteringInclusion(this.inclusions);
                    // For each class the inclusion with the largest area is picked, and its length
                    // and area feed the rating, so the rating follows the largest inclusion by
                    // area, not necessarily the longest. Classes are matched on the text of
                    // classes.ToString(), so an inclusion whose class prints otherwise is left out
                    // of every column. On equal areas OrderByDescending keeps source order, so the
                    // earlier inclusion wins.
                    Inclusion iinc = filteredInclusions
                                                    .Where(inc => inc.classes.ToString().Equals("α"))
                                                    .OrderByDescending(m => m.area)
                                                    .FirstOrDefault();
                    Inclusion iiinc = filteredInclusions
                                                    .Where(inc => inc.classes.ToString().Equals("β"))
                                                    .OrderByDescending(m => m.area)
                                                    .FirstOrDefault();
                    Inclusion iiiinc = filteredInclusions
                                                    .Where(inc => inc.classes.ToString().Equals("γ"))
                                                    .OrderByDescending(m => m.area)
                                                    .FirstOrDefault();
                    // δ is picked the same way but is rated by diameter further down.
                    Inclusion inciv = filteredInclusions
                                                    .Where(inc => inc.classes.ToString().Equals("δ"))
                                                    .OrderByDescending(m => m.area)
                                                    .FirstOrDefault();
                    //第一列
                    if (iinc != null)
                    {
                        // Each class fills five columns in this order: rating position, count,
                        // summed physicalLength, largest area and summed area.
                        // buildResultConclusion reads the count, the summed length and the summed
                        // area back by index.
                        note.Add(methodK.ratingMethodMInclusion("α", iinc.physicalLength, iinc.area));
                        note.Add(filteredInclusions.Where(inc => inc.classes.ToString().Equals("α")).Count().ToString());
                        note.Add(filteredInclusions
                            .Where(inc => inc.classes.ToString().Equals("α"))
                            .Sum(s => s.physicalLength).ToString());
                        // The largest area comes from the same inclusion that was rated above.
                        note.Add(iinc.area.ToString());
                        note.Add(filteredInclusions
                            .Where(inc => inc.classes.ToString().Equals("α"))
                            .Sum(s => s.area).ToString());
                    }
                    else
                    {
                        // An absent class still takes five empty columns, so every row stays 20
                        // entries long and later classes keep their indices.
                        note.Add("");
                        note.Add("");
                        note.Add("");
                        note.Add("");
                        note.Add("");
                    }
                    //第二列
                    if (iiinc != null)
                    {
                        note.Add(methodK.ratingMethodMInclusion("β", iiinc.physicalLength, iiinc.area));
                        note.Add(filteredInclusions.Where(inc => inc.classes.ToString().Equals("β")).Count().ToString());
                        note.Add(filteredInclusions
                            .Where(inc => inc.classes.ToString().Equals("β"))
                            .Sum(s => s.physicalLength).ToString());
                        note.Add(iiinc.area.ToString());
                        note.Add(filteredInclusions
                            .Where(inc => inc.classes.ToString().Equals("β"))
                            .Sum(s => s.area).ToString());
                    }
                    else
                    {
                        note.Add("");
                        note.Add("");
                        note.Add("");
                        note.Add("");
                        note.Add("");
                    }
                    //第三列
                    if (iiiinc != null)
                    {
                        note.Add(methodK.ratingMethodMInclusion("γ", iiiinc.physicalLength, iiiinc.area));
                        note.Add(filteredInclusions.Where(inc => inc.classes.ToString().Equals("γ")).Count().ToString());
                        note.Add(filteredInclusions
                            .Where(inc => inc.classes.ToString().Equals("γ"))
                            .Sum(s => s.physicalLength).ToString());
                        note.Add(iiiinc.area.ToString());
                        note.Add(filteredInclusions
                            .Where(inc => inc.classes.ToString().Equals("γ"))
                            .Sum(s => s.area).ToString());
                    }
                    else
                    {
                        note.Add("");
                        note.Add("");
                        note.Add("");
                        note.Add("");
                        note.Add("");
                    }
                    //第四列
                    if (inciv != null)
                    {
                        // δ uses diameter instead of physicalLength for both the rating and the
                        // summed column, and its rating ignores area.
                        note.Add(methodK.ratingMethodMInclusion("δ", inciv.diameter, inciv.area));
                        note.Add(filteredInclusions.Where(inc => inc.classes.ToString().Equals("δ")).Count().ToString());
                        note.Add(filteredInclusions
                            .Where(inc => inc.classes.ToString().Equals("δ"))
                            .Sum(s => s.diameter).ToString());
                        note.Add(inciv.area.ToString());
                        note.Add(filteredInclusions
                            .Where(inc => inc.classes.ToString().Equals("δ"))
                            .Sum(s => s.area).ToString());
                    }
                    else
                    {
                        note.Add("");
                        note.Add("");
                        note.Add("");
                        note.Add("");
                        note.Add("");
                    }
                }
            }

            /// <summary>
            /// 获取结果集的结果
            /// </summary>
            /// <returns></returns>
            public override List<string> getDedicatedResultHead()
            {
                // Twenty headers, one per row column, in the order buildResultBody fills them.
                return new List<string>()
                {
                        "α-评级表位置",
                        "α-夹杂物数量",
                        "α-总长度",
                        "α-最大面积",
                        "α-总面积",
                        "β-评级表位置",
                        "β-夹杂物数量",
                        "β总长度",
                        "β-最大面积",
                        "β-总面积",
                        "γ-评级表位置",
                        "γ-夹杂物数量",
                        "γ-总长度",
                        "γ-最大面积",
                        "γ-总面积",
                        "δ-评级表位置",
                        "δ-夹杂物数量",
                        "δ-总直径",
                        "δ-最大面积",
                        "δ-总面积",
                };
            }

            /// <summary>
            /// ##评级方法M过渡性方法
            /// </summary>
            public override double ratingInclusion(string type, double value)
            {
                // Returns 0 for every input; ratings for this method are produced as strings by
                // ratingMethodMInclusion instead.
                return 0;
            }
        }

        /// <summary>
        /// 根据决断树获取级别
        /// </summary>
        /// <returns></returns>
        private string ratingMethodMInclusion(string type, double value, double area)
        {
            // Returns a chart position as "row,column", or "∞" when the value or area lies beyond
            // the table. The row comes from value, with inclusive upper bounds 5.5, 11, 22, 44,
            // 88, 176, 353, 705 and 1410, each about twice the last. The column comes from area,
            // with bounds that each grow about 2.8 times. An unknown type, or a NaN value or area,
            // fails every comparison and yields "∞".
            switch (type)
            {
                // As a worked example, value 30 falls in the row 22 < value ≤ 44, and area 150
                // then falls in 71 < area ≤ 200, giving "4,3". An area at or below a row's first
                // bound, even 0, gets that row's first listed column. An area above its last bound
                // returns "∞" rather than moving to another row.
                case "α":
                    if (value <= 5.5)
                    {
                        if (area <= 9) { return "1,3"; }
                        // Row 1 has a single column, so any area above 9 gives "∞".
                        return "∞";
                    }
                    else if (value <= 11)
                    {
                        if (area <= 25) { return "2,3"; }
                        else if (area <= 71) { return "2,4"; }
                        return "∞";
                    }
                    else if (value <= 22)
                    {
                        if (area <= 71) { return "3,3"; }
                        else if (area <= 200) { return "3,4"; }
                        return "∞";
                    }
                    else if (value <= 44)
                    {
                        if (area <= 71) { return "4,2"; }
                        else if (area <= 200) { return "4,3"; }
                        else if (area <= 565) { return "4,4"; }
                        return "∞";
                    }
                    else if (value <= 88)
                    {
                        if (area <= 200) { return "5,2"; }
                        else if (area <= 565) { return "5,3"; }
                        else if (area <= 1600) { return "5,4"; }
                        else if (area <= 4525) { return "5,5"; }
                        return "∞";
                    }
                    else if (value <= 176)
                    {
                        if (area <= 565) { return "6,2"; }
                        else if (area <= 1600) { return "6,3"; }
                        else if (area <= 4525) { return "6,4"; }
                        else if (area <= 12800) { return "6,5"; }
                        return "∞";
                    }
                    else if (value <= 353)
                    {
                        if (area <= 566) { return "7,1"; }
                        else if (area <= 1600) { return "7,2"; }
                        else if (area <= 4525) { return "7,3"; }
                        else if (area <= 12800) { return "7,4"; }
                        else if (area <= 36200) { return "7,5"; }
                        return "∞";
                    }
                    else if (value <= 705)
                    {
                        if (area <= 1600) { return "8,1"; }
                        else if (area <= 4525) { return "8,2"; }
                        else if (area <= 12800) { return "8,3"; }
                        else if (area <= 36200) { return "8,4"; }
                        return "∞";
                    }
                    else if (value <= 1410)
                    {
                        if (area <= 4525) { return "9,1"; }
                        else if (area <= 12800) { return "9,2"; }
                        else if (area <= 36200) { return "9,3"; }
                        else if (area <= 102400) { return "9,4"; }
                        return "∞";
                    }
                    else { return "∞"; }

                // Same bounds and results as α.
                case "β":
                    if (value <= 5.5)
                    {
                        if (area <= 9) { return "1,3"; }
                        return "∞";
                    }
                    else if (value <= 11)
                    {
                        if (area <= 25) { return "2,3"; }
                        else if (area <= 71) { return "2,4"; }
                        return "∞";
                    }
                    else if (value <= 22)
                    {
                        if (area <= 71) { return "3,3"; }
                        else if (area <= 200) { return "3,4"; }
                        return "∞";
                    }
                    else if (value <= 44)
                    {
                        if (area <= 71) { return "4,2"; }
                        else if (area <= 200) { return "4,3"; }
                        else if (area <= 565) { return "4,4"; }
                        return "∞";
                    }
                    else if (value <= 88)
                    {
                        if (area <= 200) { return "5,2"; }
                        else if (area <= 565) { return "5,3"; }
                        else if (area <= 1600) { return "5,4"; }
                        else if (area <= 4525) { return "5,5"; }
                        return "∞";
                    }
                    else if (value <= 176)
                    {
                        if (area <= 565) { return "6,2"; }
                        else if (area <= 1600) { return "6,3"; }
                        else if (area <= 4525) { return "6,4"; }
                        else if (area <= 12800) { return "6,5"; }
                        return "∞";
                    }
                    else if (value <= 353)
                    {
                        if (area <= 566) { return "7,1"; }
                        else if (area <= 1600) { return "7,2"; }
                        else if (area <= 4525) { return "7,3"; }
                        else if (area <= 12800) { return "7,4"; }
                        else if (area <= 36200) { return "7,5"; }
                        return "∞";
                    }
                    else if (value <= 705)
                    {
                        if (area <= 1600) { return "8,1"; }
                        else if (area <= 4525) { return "8,2"; }
                        else if (area <= 12800) { return "8,3"; }
                        else if (area <= 36200) { return "8,4"; }
                        return "∞";
                    }
                    else if (value <= 1410)
                    {
                        if (area <= 4525) { return "9,1"; }
                        else if (area <= 12800) { return "9,2"; }
                        else if (area <= 36200) { return "9,3"; }
                        else if (area <= 102400) { return "9,4"; }
                        return "∞";
                    }
                    else { return "∞"; }

                // Type γ uses columns 7 to 10 instead of 1 to 5, so it cannot share the α/β
                // branches.
                case "γ":
                    // With value 30 and area 150 this table gives "4,9" where α gives "4,3". Rows
                    // 5 and 6 stop one area bound earlier than in α, so value 60 with area 2000 is
                    // "∞" here but "5,5" for α.
                    if (value <= 5.5)
                    {
                        if (area <= 9) { return "1,9"; }
                        return "∞";
                    }
                    else if (value <= 11)
                    {
                        if (area <= 25) { return "2,9"; }
                        else if (area <= 71) { return "2,10"; }
                        return "∞";
                    }
                    else if (value <= 22)
                    {
                        if (area <= 71) { return "3,9"; }
                        else if (area <= 200) { return "3,10"; }
                        return "∞";
                    }
                    else if (value <= 44)
                    {
                        if (area <= 71) { return "4,8"; }
                        else if (area <= 200) { return "4,9"; }
                        else if (area <= 565) { return "4,10"; }
                        return "∞";
                    }
                    else if (value <= 88)
                    {
                        if (area <= 200) { return "5,8"; }
                        else if (area <= 565) { return "5,9"; }
                        else if (area <= 1600) { return "5,10"; }
                        return "∞";
                    }
                    else if (value <= 176)
                    {
                        if (area <= 565) { return "6,8"; }
                        else if (area <= 1600) { return "6,9"; }
                        else if (area <= 4525) { return "6,10"; }
                        return "∞";
                    }
                    else if (value <= 353)
                    {
                        if (area <= 565) { return "7,7"; }
                        else if (area <= 1600) { return "7,8"; }
                        else if (area <= 4525) { return "7,9"; }
                        else if (area <= 12800) { return "7,10"; }
                        return "∞";
                    }
                    else if (value <= 705)
                    {
                        if (area <= 1600) { return "8,7"; }
                        else if (area <= 4525) { return "8,8"; }
                        else if (area <= 12800) { return "8,9"; }
                        else if (area <= 36200) { return "8,10"; }
                        return "∞";
                    }
                    else if (value <= 1410)
                    {
                        if (area <= 4525) { return "9,7"; }
                        else if (area <= 12800) { return "9,8"; }
                        else if (area <= 36200) { return "9,9"; }
                        else if (area <= 102400) { return "9,10"; }
                        return "∞";
                    }
                    else { return "∞"; }

                // δ is rated by value alone, always in column 6, and has only six rows. A diameter
                // above 176 gives "∞" whatever the area; for example, value 100 gives "6,6".
                case "δ":
                    if (value <= 5.5) { return "1,6"; }
                    else if (value <= 11) { return "2,6"; }
                    else if (value <= 22) { return "3,6"; }
                    else if (value <= 44) { return "4,6"; }
                    else if (value <= 88) { return "5,6"; }
                    else if (value <= 176) { return "6,6"; }
                    else { return "∞"; }

                // Any type other than α, β, γ or δ gives "∞".
                default: return "∞";
            }
        }

    }
}
