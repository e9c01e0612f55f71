/*
 * Rates inclusions by their worst field: each chosen field of each image is rated on its own, and
 * the highest rating seen anywhere becomes the result. The nested result class runs first. Its
 * buildResultBody takes the inclusions inside each field and splits A, B and C into thin and thick
 * series by width, and D by diameter. It turns summed lengths, counts or summed diameters into
 * ratings through ratingInclusion and stores nine rating strings per field, while
 * sumPhysicalLength marks over-long inclusions superBig. buildResultConclusion reads those strings
 * and flags, so resultBody must be built first.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.GBT10561_2005.TypesOfAssessment
{
    /// <summary>
    ///不推荐使用MethodA，因为MethodA的评级结果依赖于选择的视场数量
    /// </summary>
    public class MethodA : MethodOfAssessment
    {

     

        /// <summary>
        /// Holds one image's fields. resultBody maps each FieldOfView to its nine rating strings,
        /// in the order of getDedicatedResultHead.
        /// </summary>
        public class GBT1056MethodAResult : AnalysisResult
        {
            public override void buildResultBody()
            {
                // With no chosen field, the whole image becomes one, and that rectangle stays in
                // rectangles for later calls.
                if (rectangles.Count == 0) //如果没有选择评级视场
                {
                    rectangles.Add(new RectangleF(0, 0, mat.Width, mat.Height)); //将整个图片作为一个视场
                }


                // Clearing first means a second call rebuilds the fields instead of adding them
                // again.
                resultBody.Clear();
                for (int i = 0; i < rectangles.Count; i++) //对于每一个评级视场
                {
                    List<string> evaluationResults = new List<string>();//每一个视场的评级结果
                    FieldOfView fieldOfView = new FieldOfView();//创建一个视场对象
                    fieldOfView.name = "view" + (i + 1);
                    fieldOfView.rectangle = rectangles[i];//获取每一个视场的矩形
                    // The list is added before it is filled. resultBody holds the same list, so
                    // the nine ratings added below land there.
                    resultBody.Add(fieldOfView, evaluationResults);// 添加一个字段

                    //评级结果包括细系列的视场评级，粗系列的视场评级，和超大颗粒的视场评级
                    double sizeOfFieldOfView = rectangles[i].Height * inclusionsStandard.globalSettings.pxPerUnit;//视场的大小，在粗细评级中做出判断
                    // The field height times pxPerUnit, computed just above, caps each inclusion's
                    // length in sumPhysicalLength. For example, a height of 710 with pxPerUnit 1
                    // gives a cap of 710. The field keeps its own inclusions so
                    // buildResultConclusion can scan them for superBig flags.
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
                             // A, B and C are split at a width bound, and a width equal to the
                             // bound goes to the thin series: A at 4, B at 9, C at 5. So an A of
                             // width 4 is thin and one of width 4.1 is thick. D is split by
                             // diameter, thin above 3 up to 8 and thick above 8, and diameters of
                             // 3 or less are left out. DS sums all diameters. The nine entries
                             // must keep this order, since buildResultConclusion reads them by
                             // index 0 to 8.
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
            /// These nine headers line up one to one with the nine rating strings built for each
            /// field.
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
                // Each type walks a rising list of bounds with strict less-than, so a value equal
                // to a bound gets the higher rating: A 126 rates 0.5 and A 127 rates 1. Anything
                // at or past the last bound rates 5. For A, B and C the value is a summed length.
                // For D it is a particle count, so 4 rates 1. For DS it is a summed diameter, so
                // 14 plus 6 gives 20 and rates 1.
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

                    // An unknown type string rates 0 instead of throwing.
                    default:
                        return 0;
                }

            }



            /// <summary>
            /// Sums lengths, but counts any inclusion longer than the field as only the field's
            /// length and marks it superBig. Example: with a field of 710, lengths 800 and 100 give
            /// 710 + 100 = 810, an A rating of 2.5. The flag is set on the Inclusion object itself,
            /// and this method never clears it. D and DS inclusions are not summed here, so this
            /// method does not flag them.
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
        /// 评片方法A
        /// </summary>
        /// <param name="pxPerUnit"></param>
        public MethodA(double pxPerUnit) : base()
        {
            // The GB/T 10561-2005 standard supplies the settings, and its determineType sets the
            // type names the series filter on.
            inclusionsStandard = new GBT10561_2005(pxPerUnit);

            resourcesName = "Template.Manager.item3.Inclusions_GBT10561_2005_MethodA";
        }

        /// <summary>
        /// Returns a new, empty result object on each call, so no field data carries over between
        /// images.
        /// </summary>
        public override AnalysisResult GetAnalysisResult()
        {
            GBT1056MethodAResult result = new GBT1056MethodAResult();
            return result;
        }

        /// <summary>
        /// 将多个异常值结果判断出整体的评级结果
        /// </summary>
        public override List<String> buildResultConclusion(List<AnalysisResult> analysisResults)
        {
            String[] type = { "A", "B", "C", "D", "DS" };

            // N tracks the thin series and W the thick one. Starting at 0 works because
            // ratingInclusion never returns less than 0, and with no fields every type ends at 0.
            double aMaxRatingW = 0;//宽者的A类最高级别
            double aMaxRatingN = 0;
            double bMaxRatingW = 0;
            double bMaxRatingN = 0;
            double cMaxRatingW = 0;
            double cMaxRatingN = 0;
            double dMaxRatingW = 0;
            double dMaxRatingN = 0;
            double dsMaxSign = 0;

            // An empty string means no oversized inclusion of that type was met. It becomes "S"
            // once one is.
            String aOverSized = "";
            String bOverSized = "";
            String cOverSized = "";
            String dOverSized = "";
            String dsOverSized = "";


            foreach (var evaluationResult in analysisResults) //对每一张图片的评级结果
            {
                foreach (AnalysisResult.FieldOfView fieldOfView in evaluationResult.resultBody.Keys) //对于每一个视场的评级结果
                {

                    List<String> allRatings = evaluationResult.resultBody[fieldOfView];

                    double ratingAN = Convert.ToDouble(allRatings[0]);
                    double ratingAW = Convert.ToDouble(allRatings[1]);
                    double ratingBN = Convert.ToDouble(allRatings[2]);
                    double ratingBW = Convert.ToDouble(allRatings[3]);
                    double ratingCN = Convert.ToDouble(allRatings[4]);
                    double ratingCW = Convert.ToDouble(allRatings[5]);
                    double ratingDN = Convert.ToDouble(allRatings[6]);
                    double ratingDW = Convert.ToDouble(allRatings[7]);
                    double ratingDS = Convert.ToDouble(allRatings[8]);


                    // Only the highest rating across every field of every image is kept for each
                    // series.
                    aMaxRatingN = ratingAN > aMaxRatingN ? ratingAN : aMaxRatingN;
                    aMaxRatingW = ratingAW > aMaxRatingW ? ratingAW : aMaxRatingW;

                    bMaxRatingN = ratingBN > bMaxRatingN ? ratingBN : bMaxRatingN;
                    bMaxRatingW = ratingBW > bMaxRatingW ? ratingBW : bMaxRatingW;

                    cMaxRatingN = ratingCN > cMaxRatingN ? ratingCN : cMaxRatingN;
                    cMaxRatingW = ratingCW > cMaxRatingW ? ratingCW : cMaxRatingW;

                    dMaxRatingN = ratingDN > dMaxRatingN ? ratingDN : dMaxRatingN;
                    dMaxRatingW = ratingDW > dMaxRatingW ? ratingDW : dMaxRatingW;

                    dsMaxSign = ratingDS > dsMaxSign ? ratingDS : dsMaxSign;


                    // Any superBig inclusion in any field adds an S to its type in the final text.
                    foreach (Inclusion inc in fieldOfView.inclusions)
                    {
                        if (inc.superBig)
                        {
                            switch (inc.type.type)
                            {
                                case "A":
                                    aOverSized = "S";
                                    break;
                                case "B":
                                    bOverSized = "S";
                                    break;
                                case "C":
                                    cOverSized = "S";
                                    break;
                                case "D":
                                    dOverSized = "S";
                                    break;
                                case "DS":
                                    dsOverSized = "S";
                                    break;
                            }
                        }
                    }
                }
            }

            List<String> list = new List<string>();

            // The thick value is shown, with an e suffix, only when it is strictly higher than the
            // thin one; on a tie the thin value is shown. Example: A thin max 1.5, thick max 2 and
            // one superBig A give "AS2e".
            list.Add(type[0] + aOverSized + (aMaxRatingW > aMaxRatingN ? aMaxRatingW + "e" : aMaxRatingN + ""));
            list.Add(type[1] + bOverSized + (bMaxRatingW > bMaxRatingN ? bMaxRatingW + "e" : bMaxRatingN + ""));
            list.Add(type[2] + cOverSized + (cMaxRatingW > cMaxRatingN ? cMaxRatingW + "e" : cMaxRatingN + ""));
            list.Add(type[3] + dOverSized + (dMaxRatingW > dMaxRatingN ? dMaxRatingW + "e" : dMaxRatingN + ""));
            // DS has a single series, so it never gets the e suffix.
            list.Add(type[4] + dsOverSized + dsMaxSign);

            return list;
        }

        /// <summary>
        /// The five headers follow the order of the five strings built by buildResultConclusion.
        /// </summary>
        public override List<string> getResultConclusionHead()
        {
            return new List<string>()
            {
                 "A最坏视场级别",
                 "B最坏视场级别",
                "C最坏视场级别",
                "D最坏视场级别",
                "DS最坏视场级别"
            };

        }
    }
}
