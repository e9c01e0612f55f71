/*
 * Base for porosity standards. identifyParticles finds outer contours in a grayscale mask,
 * filterParticles drops particles below the size limits held in globalSettings, and
 * divideInclusion wraps each remaining particle in its own pore through particlesDividePorosity.
 * MethodOfAssessment.generateReport calls these three in that order. Subclasses fill
 * globalSettings in their constructors and supply determineType and edgeErrorsCorrection.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using System.Collections.Generic;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity
{
    /// <summary>
    /// 孔隙分析标准
    /// </summary>
    public abstract class PorositysStandard
    {
        /// <summary>
        /// 类型显示颜色
        /// </summary>
        public static System.Drawing.Color[] RAINBOW_COLORS = new System.Drawing.Color[]
        {
            System.Drawing.Color.Red,
            System.Drawing.Color.Orange,
            System.Drawing.Color.Yellow,
            System.Drawing.Color.Green,
            System.Drawing.Color.Blue,
            System.Drawing.Color.Cyan,
            System.Drawing.Color.Purple
        };

        /// <summary>
        /// 全局设置
        /// </summary>
        public PorositysGlobalSettings globalSettings = new PorositysGlobalSettings();

        /// <summary>
        /// 将类型带入对应孔隙
        /// </summary>
        /// <param name="Porosity"></param>
        public abstract void determineType(Porositys Porosity);

        /// <summary>
        /// 误差修正
        /// </summary>
        /// <param name="Porositys"></param>
        public abstract void edgeErrorsCorrection(List<Porositys> Porositys);

        /// <summary>
        /// 识别颗粒
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public virtual List<Particle> identifyParticles(Mat @field)
        {
            // Thresholds in place, so the caller's Mat is overwritten: pixels above 175 become 0
            // and the rest become 255, which makes dark areas the foreground that FindContours
            // traces.
            Cv2.Threshold(@field, @field, 175, 255, ThresholdTypes.BinaryInv);
            OpenCvSharp.Point[][] contours;
            HierarchyIndex[] hierarchy;
            Cv2.FindContours(@field, out contours, out hierarchy, RetrievalModes.Tree, ContourApproximationModes.ApproxNone);

            List<Particle> particles = new List<Particle>();
            for (int i = 0; i < contours.Length; i++)
            {
                //只保留最外层轮廓
                if (hierarchy[i].Parent == -1)
                {
                    // hierarchy runs parallel to contours, and a parent of -1 marks a top-level
                    // contour, so holes inside a particle and anything nested in those holes are
                    // not turned into particles.
                    particles.Add(new Particle(contours[i], this));
                }
            }
            return particles;
        }

        /// <summary>
        /// 生成孔隙
        /// </summary>
        /// <param name="particles"></param>
        /// <returns></returns>
        public virtual List<Porositys> divideInclusion(List<Particle> particles)
        {
            // A subclass can override either this method or particlesDividePorosity to group
            // particles differently.
            return particlesDividePorosity(particles);
        }

        /// <summary>
        /// 删除不符合设定长度, 宽度的颗粒
        /// </summary>
        /// <param name="particles"></param>
        /// <returns></returns>
        public virtual List<Particle> filterParticles(List<Particle> particles)
        {
            // Walks backward so that removing an item does not shift entries still to be visited.
            // The comparisons are strict, so a particle exactly at the minimum is kept. The input
            // list is changed in place and the same instance is returned.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle particle = particles[i];
                if (particle.physicalLength < globalSettings.minimumLength || particle.physicalWidth < globalSettings.minimumWidth)
                {
                    particles.Remove(particle);
                }
            }
            return particles;
        }

        /// <summary>
        /// 每个颗粒生成一个孔隙
        /// </summary>
        /// <param name="particles"></param>
        /// <returns></returns>
        protected virtual List<Porositys> particlesDividePorosity(List<Particle> particles)
        {
            List<Porositys> porositys = new List<Porositys>();
            foreach (Particle particle in particles)
            {
                // Each pore holds exactly one particle, and the pores keep the order of the
                // particle list.
                Porositys porosity = new Porositys(this);
                porosity.addParticles(particle);
                porositys.Add(porosity);
            }
            return porositys;
        }
    }
}
