/*
 * Rates inclusions over all fields and reports a total and an average rating per type. The nested
 * result class runs first. Its buildResultBody filters each field's inclusions, splits A, B and C
 * into thin and thick series by width and D by diameter, and maps summed lengths, counts or summed
 * diameters to ratings through ratingInclusion, storing nine strings per field.
 * buildResultConclusion then counts how often each rating string occurs per type, weights each
 * rating by its count to get the total, and divides by the number of fields for the average. It
 * reads resultBody, so every result must be built before it runs.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.GBT10561_2005.TypesOfAssessment
{
    /// <summary>
    /// 评片方法B，全部视场
    /// </summary>
    public class MethodB : MethodOfAssessment
    {

        /// <summary>
        /// Holds one image's fields. resultBody maps each FieldOfView to nine rating strings, in
        /// the order of getDedicatedResultHead.
        /// </summary>
        public class GBT1056MethodBResult : AnalysisResult
        {
            public override void buildResultBody()
            {
                // With no chosen field, the whole image becomes one field, and the rectangle stays
                // in rectangles afterwards.
                if (rectangles.Count == 0) //如果没有选择评级视场
                {
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height)); //将整个图片作为一个视场
                }


                // Clearing first keeps a repeated call from adding the same fields twice.
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++) //对于每一个评级视场
                {
                    List<string> evaluationResults = new List<string>();//每一个视场的评级结果
                    FieldOfView fieldOfView = new FieldOfView();//创建一个视场对象
                    fieldOfView.name = "view" + (i + 1);
                    fieldOfView.rectangle = rectangles[i];//获取每一个视场的矩形
                    // The list is added empty. resultBody shares it, so the ratings appended below
                    // appear there.
                    resultBody.Add(fieldOfView, evaluationResults);// 添加一个字段

                    //评级结果包括细系列的视场评级，粗系列的视场评级，和超大颗粒的视场评级
                    double sizeOfFieldOfView = rectangles[i].Height * inclusionsStandard.globalSettings.pxPerUnit;//视场的大小，在粗细评级中做出判断
                    // The field height times pxPerUnit, computed just above, is the cap
                    // sumPhysicalLength uses for each inclusion's length.
                    List<Inclusion> inclusionsOfView = fieldOfView.effectiveFilteringInclusion(inclusions);//选取当前视场中的有效夹杂物

                    fieldOfView.inclusions = inclusionsOfView;

                    //通过状态判断夹杂物的类型
                    //A类 细系列
                    evaluationResults.Add(ratingInclusion("A",
                        //该类的评价标准需要对宽度有一定判断
                        sumPhysicalLength(inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         { return (object.Equals(inc.type.type, "A") && inc.physicalWidth <= 4); }), sizeOfFieldOfView))
                        .ToString());

                    //A类 粗系列
                    evaluationResults.Add(ratingInclusion("A",
                        sumPhysicalLength(inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         {
                             // A, B and C split at width 4, 9 and 5, and a width equal to the
                             // bound counts as thin. D counts diameters above 3 up to 8 as thin
                             // and above 8 as thick, leaving out 3 or less. DS sums all diameters.
                             // buildResultConclusion reads these nine entries by position, so
                             // their order must stay.
                             return (object.Equals(inc.type.type, "A") && inc.physicalWidth > 4);
                         }), sizeOfFieldOfView))
                        .ToString());

                    //B类 细系列
                    evaluationResults.Add(ratingInclusion("B",
                        sumPhysicalLength(inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         { return (object.Equals(inc.type.type, "B") && inc.physicalWidth <= 9); }), sizeOfFieldOfView))
                        .ToString());

                    //B类 粗系列
                    evaluationResults.Add(ratingInclusion("B",
                        sumPhysicalLength(inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         { return (object.Equals(inc.type.type, "B") && inc.physicalWidth > 9); }), sizeOfFieldOfView))
                        .ToString());

                    //C类 细系列
                    evaluationResults.Add(ratingInclusion("C",
                        sumPhysicalLength(inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         { return (object.Equals(inc.type.type, "C") && inc.physicalWidth <= 5); }), sizeOfFieldOfView))
                        .ToString());

                    //C类 粗系列
                    evaluationResults.Add(ratingInclusion("C",
                        sumPhysicalLength(inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         { return (object.Equals(inc.type.type, "C") && inc.physicalWidth > 5); }), sizeOfFieldOfView))
                        .ToString());

                    //D类 细系列
                    evaluationResults.Add(ratingInclusion("D",
                        //该类的评价标准需要对尺寸有所这个判断
                        inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         { return (object.Equals(inc.type.type, "D") && inc.diameter > 3 && inc.diameter <= 8); }).Count())
                        .ToString());

                    //D类 粗系列
                    evaluationResults.Add(ratingInclusion("D",
                        //该类的评价标准需要对尺寸有所这个判断
                        inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         { return (object.Equals(inc.type.type, "D") && inc.diameter > 8); }).Count())
                        .ToString());

                    //DS类 超系列
                    evaluationResults.Add(ratingInclusion("DS",
                        //该类的评价标准需要对尺寸有所这个判断
                        inclusionsOfView.FindAll(
                         delegate (Inclusion inc)
                         { return (object.Equals(inc.type.type, "DS")); }).Sum(s => s.diameter))
                        .ToString());
                }
            }

            /// <summary>
            /// These headers match the nine per-field rating strings, position by position.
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
                     "DS",
                };
            }

            /// <summary>
            /// 表2
            /// </summary>
            public override double ratingInclusion(string type, double value)
            {
                // Bounds are checked with strict less-than, so a value on a bound takes the higher
                // rating: B 76 rates 0.5 and B 77 rates 1. Values at or past the last bound rate
                // 5. D takes a particle count and DS a summed diameter.
                switch (type)
                {
                    case "A":
                        if (value < 37) return 0;
                        else if (value < 127) return 0.5;
                        else if (value < 261) return 1;
                        else if (value < 436) return 1.5;
                        else if (value < 649) return 2;
                        else if (value < 898) return 2.5;
                        else if (value < 1181) return 3;
                        else return 5;

                    case "B":
                        if (value < 17) return 0;
                        else if (value < 77) return 0.5;
                        else if (value < 184) return 1;
                        else if (value < 343) return 1.5;
                        else if (value < 555) return 2;
                        else if (value < 822) return 2.5;
                        else if (value < 1147) return 3;
                        else return 5;

                    case "C":
                        if (value < 18) return 0;
                        else if (value < 76) return 0.5;
                        else if (value < 176) return 1;
                        else if (value < 320) return 1.5;
                        else if (value < 510) return 2;
                        else if (value < 746) return 2.5;
                        else if (value < 1029) return 3;
                        else return 5;

                    case "D":
                        if (value < 1) return 0;
                        else if (value < 4) return 0.5;
                        else if (value < 9) return 1;
                        else if (value < 16) return 1.5;
                        else if (value < 25) return 2;
                        else if (value < 36) return 2.5;
                        else if (value < 49) return 3;
                        else return 5;

                    case "DS":
                        if (value < 13) return 0;
                        else if (value < 19) return 0.5;
                        else if (value < 27) return 1;
                        else if (value < 38) return 1.5;
                        else if (value < 53) return 2;
                        else if (value < 76) return 2.5;
                        else if (value < 107) return 3;
                        else return 5;

                    // An unrecognized type string rates 0.
                    default:
                        return 0;
                }

            }



            /// <summary>
            /// An inclusion longer than the field adds only the field length and is marked
            /// superBig. Example: with a field of 500, lengths 600, 200 and 50 give 500 + 200 + 50
            /// = 750, a B rating of 2.5.
            /// </summary>
            private double sumPhysicalLength(List<Inclusion> inclusions, double fieldOfViewLength)
            {
                double sumLength = 0;
                foreach (var item in inclusions)
                {
                    if (item.physicalLength > fieldOfViewLength)
                    {
                        item.superBig = true;
                        sumLength += fieldOfViewLength;
                    }
                    else
                    {
                        sumLength += item.physicalLength;
                    }
                }
                return sumLength;
            }
        }



        /// <summary>
        /// 评片方法B
        /// </summary>
        /// <param name="pxPerUnit"></param>
        public MethodB(double pxPerUnit) : base()
        {
            // The GB/T 10561-2005 standard supplies the settings and the determineType that sets
            // the type names filtered on.
            inclusionsStandard = new GBT10561_2005(pxPerUnit);

            resourcesName = "Template.Manager.item3.Inclusions_GBT10561_2005_MethodB";
        }

        /// <summary>
        /// Returns a new result object on each call, so fields from one image never mix with
        /// another's.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            GBT1056MethodBResult result = new GBT1056MethodBResult();
            return result;
        }

        /// <summary>
        /// 全视场下来，平均级别=总级别/视野数量。
        /// </summary>
        public override List<String> buildResultConclusion(List<AnalysisResult> analysisResults)
        {

            // Each dictionary counts how often each rating string occurs for its type. The thin
            // and thick series of a type share one dictionary, so each field adds two counts to
            // each of A to D and one to DS.
            Dictionary<String, Int32> typeDicA = new Dictionary<String, Int32>();
            Dictionary<String, Int32> typeDicB = new Dictionary<String, Int32>();
            Dictionary<String, Int32> typeDicC = new Dictionary<String, Int32>();
            Dictionary<String, Int32> typeDicD = new Dictionary<String, Int32>();
            Dictionary<String, Int32> typeDicDS = new Dictionary<String, Int32>();

            // Counts fields over all images. It is the divisor for every average, so thin and
            // thick entries both add to the same mean.
            int fieldOfViewCount = 0;

            foreach (var evaluationResult in analysisResults) //对每一张图片的评级结果
            {


                foreach (List<String> allRatings in evaluationResult.resultBody.Values) //对于每一个视场的评级结果
                {

                    fieldOfViewCount++;
                    // A rating string seen for the first time is added with count 1, and later
                    // sightings increment it.
                    if (!typeDicA.ContainsKey(allRatings[0]))
                        typeDicA.Add(allRatings[0], 1);
                    else
                        typeDicA[allRatings[0]]++;
                    if (!typeDicA.ContainsKey(allRatings[1]))
                        typeDicA.Add(allRatings[1], 1);
                    else
                        typeDicA[allRatings[1]]++;
                    
                    if (!typeDicB.ContainsKey(allRatings[2]))
                        typeDicB.Add(allRatings[2], 1);
                    else
                        typeDicB[allRatings[2]]++;
                    if (!typeDicB.ContainsKey(allRatings[3]))
                        typeDicB.Add(allRatings[3], 1);
                    else
                        typeDicB[allRatings[3]]++;

                    if (!typeDicC.ContainsKey(allRatings[4]))
                        typeDicC.Add(allRatings[4], 1);
                    else
                        typeDicC[allRatings[4]]++;
                    if (!typeDicC.ContainsKey(allRatings[5]))
                        typeDicC.Add(allRatings[5], 1);
                    else
                        typeDicC[allRatings[5]]++;

                    if (!typeDicD.ContainsKey(allRatings[6]))
                        typeDicD.Add(allRatings[6], 1);
                    else
                        typeDicD[allRatings[6]]++;
                    if (!typeDicD.ContainsKey(allRatings[7]))
                        typeDicD.Add(allRatings[7], 1);
                    else
                        typeDicD[allRatings[7]]++;

                    if (!typeDicDS.ContainsKey(allRatings[8]))
                        typeDicDS.Add(allRatings[8], 1);
                    else
                        typeDicDS[allRatings[8]]++;
                }
            }

            double sumA = 0;
            double sumB = 0;
            double sumC = 0;
            double sumD = 0;
            double sumDS = 0;

            foreach (String key in typeDicA.Keys)
            {
                sumA += Convert.ToDouble(key) * typeDicA[key];
            }
            foreach (String key in typeDicB.Keys)
            {
                sumB += Convert.ToDouble(key) * typeDicB[key];
            }
            foreach (String key in typeDicC.Keys)
            {
                sumC += Convert.ToDouble(key) * typeDicC[key];
            }
            foreach (String key in typeDicD.Keys)
            {
                sumD += Convert.ToDouble(key) * typeDicD[key];
            }
            foreach (String key in typeDicDS.Keys)
            {
                sumDS += Convert.ToDouble(key) * typeDicDS[key];
            }

            // Ten strings, a total and then an average for each of A, B, C, D and DS, matching
            // getResultConclusionHead.
            List<String> list = new List<string>();

            list.Add(sumA.ToString());
            // The average divides by the number of fields, not by the number of series entries, so
            // the example total of 2 over 2 fields gives 1. With no fields, both numbers are 0 and
            // the double division gives NaN.
            list.Add((sumA / fieldOfViewCount).ToString());

            list.Add(sumB.ToString());
            list.Add((sumB / fieldOfViewCount).ToString());

            list.Add(sumC.ToString());
            list.Add((sumC / fieldOfViewCount).ToString());

            list.Add(sumD.ToString());
            list.Add((sumD / fieldOfViewCount).ToString());

            list.Add(sumDS.ToString());
            list.Add((sumDS / fieldOfViewCount).ToString());

            return list;
        }

        /// <summary>
        /// The headers pair up with the ten conclusion strings: total then average for each type in
        /// turn.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            return new List<string>()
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
                "DS类夹杂物平均级别",
            };

        }
    }
}
