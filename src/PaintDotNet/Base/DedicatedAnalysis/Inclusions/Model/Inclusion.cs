/*
 * Models one inclusion as a group of particles and derives its size, shape, areas and class from
 * them. Each add or remove reruns parametersCalculation. That method takes the union of the
 * particles' bounding boxes and turns it into physical length and width along the rolling
 * direction. It then sets the shape, whose setter picks the class from the particle count, and
 * finally hands the inclusion to standard.determineType. Setting color also calls determineType,
 * so standard must be set first; both constructors set it before any particle is added.
 */
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Utils;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model
{
    /// <summary>
    /// 夹杂物类
    /// </summary>
    public class Inclusion
    {
        /// <summary>
        /// 颗粒
        /// </summary>
        public List<Particle> particles;

        /// <summary>
        /// 对应标准
        /// </summary>
        public InclusionsStandard standard;

        /// <summary>
        /// 长度像素
        /// </summary>
        public double pixelLength;
        /// <summary>
        /// 宽度像素
        /// </summary>
        public double pixelWidth ;

        /// <summary>
        /// 长度实际
        /// </summary>
        public double physicalLength;
        /// <summary>
        /// 宽度实际
        /// </summary>
        public double physicalWidth;
        /// <summary>
        /// 长宽比
        /// </summary>
        public double lwRatio;
        /// <summary>
        /// 评级
        /// </summary>
        public double rating;
        /// <summary>
        /// 所在视场
        /// </summary>
        public int viewNum;
        /// <summary>
        /// 手绘多边形左侧x坐标
        /// </summary>
        public int viewLeft;
        /// <summary>
        /// 手绘多边形上侧y坐标
        /// </summary>
        public int viewTop;
        /// <summary>
        /// 手绘多边形右侧x坐标
        /// </summary>
        public int viewRight;
        /// <summary>
        /// 手绘多边形底侧y坐标
        /// </summary>
        public int viewBottom;
        /// <summary>
        /// 轮廓
        /// </summary>
        public Rectangle rectProfile;
        /// <summary>
        /// 轮廓(K值法)
        /// </summary>
        public Rectangle rectKMethodProfile;
        /// <summary>
        /// 偏移值 X
        /// </summary>
        public int offsetX;
        /// <summary>
        /// 偏移值 Y
        /// </summary>
        public int offsetY;
        /// <summary>
        /// 排列方式（多个颗粒）
        /// </summary>
        public InclusionArrangement arrangement
        {
            get
            {
                // Worked out again on each read from the particle count, so it changes as
                // particles are added; a single particle, or none, counts as aligned.
                return particles.Count > 1 ? InclusionArrangement.Scattered : InclusionArrangement.Aligned;
            }
        }

        private ParticleShape shape_ ;
        /// <summary>
        /// 颗粒的形状
        /// </summary>
        public ParticleShape shape
        {
            get
            {
                return shape_;
            }
            set
            {
                shape_ = value;
                // The class follows from shape and arrangement: elongated gives γ when aligned and
                // α when scattered, globular gives β when aligned and δ when scattered; any other
                // shape leaves classes unchanged.
                switch (value)
                {
                    case ParticleShape.Elongated:
                        switch(arrangement)
                        {
                            case InclusionArrangement.Aligned:
                                classes = ClassesOfInclusions.γ;
                                break;
                            case InclusionArrangement.Scattered:
                                classes = ClassesOfInclusions.α;
                                break;
                        }
                        break;
                    case ParticleShape.Globular:
                        switch (arrangement)
                        {
                            case InclusionArrangement.Aligned:
                                classes = ClassesOfInclusions.β;
                                break;
                            case InclusionArrangement.Scattered:
                                classes = ClassesOfInclusions.δ;
                                break;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 形状修正因子
        /// </summary>
        public double shapeFactor;
        /// <summary>
        /// 面积
        /// </summary>
        public double area ;
        /// <summary>
        /// 面积(K值法)
        /// </summary>
        public double areaK ;
        /// <summary>
        /// 等效直径
        /// </summary>
        public double diameter;
        
        /// <summary>
        /// 排列行数
        /// </summary>
        public int rowNumber;
        /// <summary>
        /// 排列列数
        /// </summary>
        public int columnNumber;

        /// <summary>
        /// 夹杂物类属
        /// </summary>
        public ClassesOfInclusions classes;

        /// <summary>
        /// 夹杂物类型(DS) ASTM E45 图片评级法使用
        /// </summary>
        public InclusionsGlobalSettings.TypesOfInclusions type;

        /// <summary>
        /// 判断夹杂物类型 ASTM E45 图片评级法使用
        /// </summary>
        private InclusionsGlobalSettings.ColorOfInclusions color_;
        public InclusionsGlobalSettings.ColorOfInclusions color
        {
            get
            {
                return color_;
            }
            set
            {
                // The value is stored before determineType runs, so the standard sees the new
                // colour; a null standard here throws.
                color_ = value;
                standard.determineType(this);
            }
        }


        /// <summary>
        /// Left at 0 by the standard-only constructor and set to 1 by the constructor that builds
        /// the inclusion from a point array.
        /// </summary>
        public int isEdit = 0;

        public string chemicalCharacteristics = "";

        public bool superBig = false;

        /// <summary>
        /// 创建夹杂物
        /// </summary>
        /// <param name="standard"></param>
        public Inclusion(InclusionsStandard standard)
        {
            particles = new List<Particle>();
            this.standard = standard;
        }
        /// <summary>
        /// 夹杂物实例化
        /// </summary>
        /// <param name="standard"></param>
        /// <param name="points"></param>
        public Inclusion(InclusionsStandard standard,PointF[] points)
        {
            particles = new List<Particle>();
            this.standard = standard;
            // Each PointF becomes an integer OpenCvSharp point so the whole polygon can be handled
            // as one Particle.
            OpenCvSharp.Point[] points2 = new OpenCvSharp.Point[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                OpenCvSharp.Point p = new OpenCvSharp.Point(points[i].X, points[i].Y);
                points2[i] = p;
            }
            Particle prticle = new Particle(points2, standard);

            // Going through addParticles computes every derived field right away; with one
            // particle the arrangement is aligned.
            this.addParticles(prticle);

            this.isEdit = 1;


        }

        /// <summary>
        /// 添加颗粒
        /// </summary>
        /// <param name="particle"></param>
        public void addParticles(Particle particle)
        {
            // The list does not reject duplicates; a particle added twice counts twice in the
            // globular share and in areaK.
            particles.Add(particle);
            // 计算参数
            parametersCalculation();
        }
        /// <summary>
        /// 添加颗粒
        /// </summary>
        /// <param name="particles"></param>
        public void addParticles(List<Particle> particles)
        {
            this.particles.AddRange(particles);
            // 计算参数
            parametersCalculation();
        }
        /// <summary>
        /// 移除颗粒
        /// </summary>
        /// <param name="particle"></param>
        public void removeParticles(Particle particle)
        {
            // Only the first matching reference is removed; a particle not in the list leaves it
            // unchanged, but the recalculation still runs.
            particles.Remove(particle);
            // 计算参数
            parametersCalculation();
        }

        /// <summary>
        /// 计算参数
        /// </summary>
        private void parametersCalculation()
        {
            // With no particles nothing is recomputed, so after the last particle is removed the
            // derived fields keep their previous values.
            if (particles.Count == 0)
            {
                return;
            }
            int left = 0, top = 0, right = 0, bottom = 0;
            int left2 = 0, top2 = 0, right2 = 0, bottom2 = 0;
            int globularNumber = 0;
            for (int i = 0; i < particles.Count; i++)
            {
                var particle = particles[i];
                if (i == 0)
                {
                    // Offsets come from the first particle only.
                    offsetX = particle.offsetX;
                    offsetY = particle.offsetY;
                }
                if (particle.shape == ParticleShape.Globular)
                {
                    globularNumber++;
                }
                if (i == 0)
                {
                    // The first particle seeds both boxes; later particles can only widen them.
                    left = particle.rectProfile.Left;
                    right = particle.rectProfile.Right;
                    top = particle.rectProfile.Top;
                    bottom = particle.rectProfile.Bottom;
                    left2 = particle.rectKMethodProfile.Left;
                    right2 = particle.rectKMethodProfile.Right;
                    top2 = particle.rectKMethodProfile.Top;
                    bottom2 = particle.rectKMethodProfile.Bottom;
                    continue;
                }
                // K-method edges follow the particle whose ordinary box sets the extreme, so
                // rectKMethodProfile is not a separate union: with ordinary lefts 10 and 4, left
                // becomes 4 and left2 takes that second particle's K-method left.
                if (particle.rectProfile.Left < left)
                {
                    left = particle.rectProfile.Left;
                    left2 = particle.rectKMethodProfile.Left;
                }
                if (particle.rectProfile.Right> right)
                {
                    right = particle.rectProfile.Right;
                    right2 = particle.rectKMethodProfile.Right;
                }
                if (particle.rectProfile.Top < top)
                {
                    top = particle.rectProfile.Top;
                    top2 = particle.rectKMethodProfile.Top;
                }
                if (particle.rectProfile.Bottom > bottom)
                {
                    bottom = particle.rectProfile.Bottom;
                    bottom2 = particle.rectKMethodProfile.Bottom;
                }
            }
            // 像素长度
            if (standard.globalSettings.rollingDirection == InclusionsGlobalSettings.RollingDirection.PORTRAIT)
            {
                // In portrait rolling direction the vertical extent is the length, otherwise the
                // horizontal one; a box 40 wide and 10 tall gives length 10 and width 40 in
                // portrait.
                pixelLength = bottom - top;
                pixelWidth = right - left;
            }
            else
            {
                pixelWidth = bottom - top;
                pixelLength = right - left;
            }
            // 实际长度
            physicalLength = pixelLength * standard.globalSettings.pxPerUnit;
            // 实际宽度
            physicalWidth = pixelWidth * standard.globalSettings.pxPerUnit;
            // Diameter is the larger physical dimension, e.g. 12 and 3 give 12.
            diameter = physicalLength > physicalWidth ? physicalLength : physicalWidth;
            // Globular only when strictly more than 80% of particles are globular: 1 of 1 gives
            // 1.0 and qualifies, 4 of 5 gives exactly 0.8 and does not. The cast keeps the
            // division from being truncated to an integer.
            if ((double)globularNumber / particles.Count>0.8)
            {
                // Assigning shape runs its setter, which also sets classes. 0.7853981633974483 is
                // π/4, so the area is that of a circle of this diameter: 12 gives about 113.1.
                shape = ParticleShape.Globular;
                area = diameter * diameter * 0.7853981633974483;
            }
            else
            {
                shape = ParticleShape.Elongated;
                // Area of an ellipse with the physical length and width as axes: 12 by 3 gives
                // about 28.27.
                area = physicalLength * physicalWidth * 0.7853981633974483;
            }
            // areaK sums the particles' contour areas in pixels; it is not scaled by pxPerUnit.
            areaK = particles.Sum(m => m.areaK);

            // The inner ratio is length/width for elongated inclusions and (length/diameter)² for
            // globular ones, which is 1 when length is the larger side. For length 12 and width 3:
            // 4 / ln 12 ≈ 1.61, and ln of that ≈ 0.48. A length of 1 makes ln(length) zero and the
            // factor infinite; a length between 0 and 1 gives NaN.
            shapeFactor = Math.Log((0.7853981633974483 * (physicalLength * physicalLength / area)) / Math.Log(physicalLength / 1.0) );
            // Rounded to two decimals; a zero width yields infinity, or NaN when the length is
            // zero too.
            lwRatio = Math.Round(physicalLength / physicalWidth, 2);
            // The Rectangle's width and height are the union's right minus left and bottom minus
            // top.
            rectProfile = new Rectangle(left, top, right - left, bottom - top);
            // Width and height are taken from the K method bounds.
            rectKMethodProfile = new Rectangle(left2, top2, right2 - left2, bottom2 - top2);
            //据此判断集中性
            standard.determineType(this);
        }
    }
}
