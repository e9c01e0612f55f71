/*
 * Turns a marked image into a porosity result. generateReport converts a binary image to a mask
 * and lets the standard in porositysStandard find, filter and wrap particles into pores. It then
 * asks the subclass for a fresh AnalysisResult through GetAnalysisResult, fills every field of it
 * and calls buildResultBody last. Subclasses supply the standard and the conclusion table. The
 * nested AnalysisResult supplies per-field rows keyed by FieldOfView, with the shared 图片/视场
 * columns placed before the subclass columns.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using PaintDotNet.Base.Functionodel;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity
{
    /// <summary>
    /// 分析方式
    /// </summary>
    public abstract class MethodOfAssessment
    {
        public static MethodOfAssessment activeMethod;
        /// <summary>
        /// Must be set, normally by the subclass constructor, before generateReport runs, because
        /// generateReport dereferences it and copies it into each result.
        /// </summary>
        public PorositysStandard porositysStandard;
        public Mat @field;
        /// <summary>
        /// generateReport has a parameter with the same name that shadows this field, and that
        /// parameter, not this field, is what ends up in the result.
        /// </summary>
        public List<PhaseModel> phaseModelList;
        /// <summary>
        /// resourcesName and fileName are assigned by subclass constructors such as
        /// MethodOfGBT37787.
        /// </summary>
        public string resourcesName;
        public string fileName;

        /// <summary>
        /// 获取分析结果
        /// </summary>
        /// <returns></returns>
        public abstract AnalysisResult GetAnalysisResult();


        /// <summary>
        /// 获取结论表标题
        /// </summary>
        /// <returns></returns>
        public abstract List<string> getResultConclusionHead();

        /// <summary>
        /// 生成结论表
        /// </summary>
        /// <param name="analysisResults"></param>
        /// <returns></returns>
        public abstract List<string> buildResultConclusion(List<AnalysisResult> analysisResults, PorosityConfig porosityConfig);

        /// <summary>
        /// 生成分析结果
        /// </summary>
        /// <param name="originalImage"></param>
        /// <param name="binary"></param>
        /// <param name="rectangles"></param>
        /// <returns></returns>
        public AnalysisResult generateReport(Mat originalImage, Mat binary, Mat oldMat, List<RectangleF> rectangles,
            List<object> rectangleTypeList, List<PhaseModel> phaseModelList, PorosityConfig porosityConfig, bool isOne)
        {
            // BGR2GRAY needs a 3- or 4-channel input. Thresholding at 249 turns only pixels above
            // 249 into 255 and everything else into 0, and identifyParticles then inverts at 175,
            // so particles are the pixels whose gray value was 249 or less. Example: gray 200
            // becomes 0 here and 255 there, so it is a particle; gray 252 becomes 255 here and 0
            // there, so it is background.
            Mat originalGray = binary.CvtColor(ColorConversionCodes.BGR2GRAY);
            Cv2.Threshold(originalGray, originalGray, 249, 255, ThresholdTypes.Binary);
            //颗粒
            List<Particle> particles = porositysStandard.identifyParticles(originalGray);
            //删除不符合设定长度, 宽度的颗粒
            particles = porositysStandard.filterParticles(particles);
            //生成孔隙
            List<Porositys> Porositys = porositysStandard.divideInclusion(particles);

            // Each call gets a new object from the subclass. All its fields are assigned before
            // buildResultBody because that method reads rectangles, mat, phaseModels and
            // porositysStandard.
            AnalysisResult analysis = this.GetAnalysisResult();
            analysis.porositysStandard = this.porositysStandard;
            analysis.mat = originalImage;
            analysis.binaryMat = binary;
            analysis.porositys = Porositys;
            analysis.rectangles = rectangles;
            analysis.rectangleTypeList = rectangleTypeList;
            analysis.oldMat = oldMat;
            analysis.porosityConfig = porosityConfig;
            analysis.phaseModels = phaseModelList;
            analysis.isOne = isOne;
            analysis.buildResultBody();
            return analysis;
        }

        #region 结果

        /// <summary>
        /// 一个测量的支持,结果额外的方法
        /// </summary>
        public abstract class AnalysisResult
        {
            /// <summary>
            /// 所使用的规则
            /// </summary>
            public PorositysStandard porositysStandard;
            /// <summary>
            /// 原图像
            /// </summary>
            public Mat mat;
            /// <summary>
            /// 处理后的图像
            /// </summary>
            public Mat binaryMat;
            /// <summary>
            /// 优化后的图片
            /// </summary>
            public Mat oldMat;
            /// <summary>
            /// 手工分析为1
            /// 自动分析为0
            /// </summary>
            public bool isOne;
            /// <summary>
            /// 图形类型序列
            /// </summary>
            public List<object> rectangleTypeList;
            /// <summary>
            /// 评级配置
            /// </summary>
            public PorosityConfig porosityConfig;
            /// <summary>
            /// 标记的区域
            /// </summary>
            public List<Porositys> porositys;
            /// <summary>
            /// 标记的视场
            /// </summary>
            public List<RectangleF> rectangles;
            /// <summary>
            /// 标记的相图像
            /// </summary>
            public List<PhaseModel> phaseModels;

            #region 結果額外方法
            /// <summary>
            /// 报告公用部分表头
            /// </summary>
            public List<string> publicResultHead = new List<string>() { "图片", "视场" };

            /// <summary>
            /// 获取表头
            /// </summary>
            /// <returns></returns>
            public List<string> getResultHead()
            {
                // Shared columns come first, then the subclass columns; for the GBT37787 result
                // this gives 图片, 视场, 相名称, 相面积, 比例, 相含量.
                List<string> head = new List<string>();
                head.AddRange(publicResultHead);
                head.AddRange(getDedicatedResultHead());
                return head;
            }

            /// <summary>
            /// 报告专用部分表头
            /// </summary>
            /// <returns></returns>
            public abstract List<string> getDedicatedResultHead();

            /// <summary>
            /// 结果字典
            /// </summary>
            public Dictionary<FieldOfView, List<string>> resultBody = new Dictionary<FieldOfView, List<string>>();

            /// <summary>
            /// 设置结果
            /// </summary>
            public abstract void buildResultBody();

            public abstract double ratingporosity(string type, double value);

            /// <summary>
            /// 被标记区域
            /// </summary>
            public class FieldOfView
            {
                /// <summary>
                /// FieldOfView does not override Equals or GetHashCode, so as a resultBody key each
                /// instance is distinct by reference, even when two have the same name.
                /// </summary>
                public string name;
                public RectangleF rectangle;
                public List<Porositys> porositys;

                /// <summary>
                /// Returns a new list and leaves the argument unchanged; it keeps the pores whose
                /// rectProfile lies inside this rectangle or overlaps it. RectangleF.IntersectsWith
                /// uses strict comparisons, so a pore that only touches an edge is left out, and a
                /// null list throws when enumerated.
                /// </summary>
                public List<Porositys> effectiveFilteringporosity(List<Porositys> porositys)
                {
                    List<Porositys> state = new List<Porositys>();
                    foreach (Porositys portf in porositys)
                    {
                        if (rectangle.Contains(portf.rectProfile) || rectangle.IntersectsWith(portf.rectProfile))
                        {
                            state.Add(portf);
                        }
                    }
                    return state;
                }
            }
            #endregion
        }
        #endregion
    }
}
