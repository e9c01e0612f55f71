/*
 * Turns a grayscale image into grouped inclusions in three steps that callers run in order.
 * identifyParticles thresholds the image and takes each outermost contour as a Particle.
 * filterParticles drops particles shorter or narrower than the configured minimums.
 * divideInclusion first makes a greedy pass that puts each particle into the first inclusion of
 * the same shape that it overlaps or sits close enough to. It then merges whole inclusions by the
 * same test and splits any group of fewer than three particles back into single-particle
 * inclusions. Every threshold, the pixel scale and the rolling direction come from the shared
 * globalSettings instance.
 */
using OpenCvSharp;
using Point = OpenCvSharp.Point;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions
{
    /// <summary>
    /// Subclasses supply determineType and edgeErrorsCorrection and may override any step of the
    /// pipeline; every Particle and Inclusion created here is given this instance.
    /// </summary>
    public abstract class InclusionsStandard
    {

        /// <summary>
        /// Seven colors in order from red to purple; static and writable, so one array is shared by
        /// every standard.
        /// </summary>
        public static Color[] RAINBOW_COLORS = new Color[] { Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Blue, Color.Cyan, Color.Purple };


        /// <summary>
        /// Read by every step below: pxPerUnit scales pixel gaps and K-method areas, minimumLength
        /// and minimumWidth bound filterParticles, and the two distance limits and rollingDirection
        /// drive grouping. MethodOfAssessment.generateReport writes rollingDirection here before
        /// each run.
        /// </summary>
        public InclusionsGlobalSettings globalSettings = new InclusionsGlobalSettings();

        public abstract void determineType(Inclusion inclusion);

        public abstract void edgeErrorsCorrection(List<Inclusion> inclusions);


        /// <summary>
        /// 根据灰度图识别夹杂物
        /// </summary>
        /// 是否K系的方法，等于1则是K法​
        public virtual List<Particle> identifyParticles(Mat field, int isK)
        {
            // Thresholds in place, so the caller's Mat is changed: pixels at or below 175 become
            // 255 (foreground) and brighter ones become 0, so dark regions become particles.
            Cv2.Threshold(field, field, 175, 255, ThresholdTypes.BinaryInv);

            // 找轮廓
            Cv2.FindContours(field, out Point[][] contours, out HierarchyIndex[] hierarchys, RetrievalModes.Tree, ContourApproximationModes.ApproxNone);

            List<Particle> particles = new List<Particle>();

            for (int i = 0; i < contours.Length; i++)
            {
                // RetrievalModes.Tree records nesting, so Parent == -1 keeps only outermost
                // contours; holes, and blobs inside holes, do not become particles of their own.
                if (hierarchys[i].Parent != -1)
                {
                    continue;
                }
                Point[] item = contours[i];
                Particle particle = new Particle(item, this);
                if (isK == 1)
                {
                    // FloodFill seeds at the contour's first point, a pixel on the blob's own
                    // edge, paints the connected foreground 0 and returns how many pixels it
                    // changed; that count times pxPerUnit squared is the area. Example: 400 pixels
                    // at pxPerUnit 0.5 gives areaK 100. The fill also blanks the blob in field.
                    particle.areaK = Cv2.FloodFill(field, contours[i][0], new Scalar(0, 0, 0, 0)) * globalSettings.pxPerUnit * globalSettings.pxPerUnit;
                }
                particles.Add(particle);

            }
            return particles;

        }


        /// <summary>
        /// 过滤颗粒 , 如颗粒的长度和宽度必须再设定值范围内 
        /// </summary>
        /// <param name="particles"></param>
        /// <returns></returns>
        public virtual List<Particle> filterParticles(List<Particle> particles)
        {
            // Walks backwards so removing an entry does not shift entries still to be visited. The
            // list passed in is modified and returned; a particle is dropped if either its length
            // or its width is below its minimum, so it stays only when both reach their minimums.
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
        /// 分割颗粒 
        /// </summary>
        /// <param name="particles"></param>
        /// <returns></returns>
        public virtual List<Inclusion> divideInclusion(List<Particle> particles)
        {
            // The particle pass runs first and its output feeds the inclusion pass; the result is
            // a new list, not the argument.
            return inclusionsDivideInclusion(particlesDivideInclusion(particles));
        }

        /// <summary>
        /// Greedy and order-dependent: each particle joins the first existing inclusion whose first
        /// particle has the same shape and whose rectangle either intersects the particle's or lies
        /// within both distance limits. If none qualifies, the particle starts a new inclusion.
        /// Only particles[0] is compared, so the founding particle decides which shapes may join.
        /// </summary>
        protected virtual List<Inclusion> particlesDivideInclusion(List<Particle> particles)
        {
            List<Inclusion> inclusions = new List<Inclusion>();
            foreach (Particle item in particles)
            {
                // An empty list simply gets a new inclusion; the no-match branch below would
                // produce the same result.
                if (inclusions.Count == 0)
                {
                    Inclusion inclusion = new Inclusion(this);
                    inclusion.addParticles(item);
                    inclusions.Add(inclusion);
                }
                else
                {
                    bool added = false;
                    foreach (Inclusion inclusion in inclusions)
                    {
                        // Different shapes never join in this pass, even when their rectangles
                        // overlap.
                        if (inclusion.particles[0].shape != item.shape)
                        {
                            continue;
                        }
                        if (inclusion.rectProfile.IntersectsWith(item.rectProfile))
                        {
                            inclusion.addParticles(item);
                            added = true;
                            break;
                        }
                        else
                        {
                            // The defaults are 0, so an axis with no gap always passes its limit
                            // test.
                            int x = 0;
                            int y = 0;
                            // In PORTRAIT, x is the vertical gap, checked against the E limit, and
                            // y is the horizontal one, checked against T; the else branch swaps
                            // the axes.
                            if (globalSettings.rollingDirection == InclusionsGlobalSettings.RollingDirection.PORTRAIT)
                            {
                                if (item.rectProfile.Bottom < inclusion.rectProfile.Top)
                                {
                                    x = inclusion.rectProfile.Top - item.rectProfile.Bottom;
                                }
                                if (item.rectProfile.Top > inclusion.rectProfile.Bottom)
                                {
                                    x = item.rectProfile.Top - inclusion.rectProfile.Bottom;
                                }
                                // If the item overlaps the inclusion horizontally instead of lying
                                // beside it, y becomes how far the item sticks out past the
                                // inclusion's left edge. Example: inclusion Left 10, Right 30 and
                                // item Left 5, Right 20 gives y = 10 - 5 = 5.
                                if (item.rectProfile.Right < inclusion.rectProfile.Right)
                                {
                                    if (item.rectProfile.Right < inclusion.rectProfile.Left)
                                    {
                                        y = inclusion.rectProfile.Left - item.rectProfile.Right;
                                    }
                                    else
                                    {
                                        y = inclusion.rectProfile.Left - item.rectProfile.Left;
                                    }
                                }
                                // Checked after the block above, so when the item lies within the
                                // inclusion's span both conditions match and this one wins,
                                // yielding a negative y (item Right minus inclusion Right).
                                if (item.rectProfile.Left > inclusion.rectProfile.Left)
                                {
                                    if (item.rectProfile.Left > inclusion.rectProfile.Right)
                                    {
                                        y = item.rectProfile.Left - inclusion.rectProfile.Right;
                                    }
                                    else
                                    {
                                        y = item.rectProfile.Right - inclusion.rectProfile.Right;
                                    }
                                }
                                // A negative y, meaning the item does not reach past the
                                // inclusion's span, is treated as no gap.
                                if (!(y > 0))
                                {
                                    y = 0;
                                }

                            }
                            else
                            {

                                // Same measure as the PORTRAIT y, taken vertically: the gap above
                                // or below, or how far an overlapping item sticks out past the
                                // inclusion's top or bottom.
                                if (item.rectProfile.Bottom < inclusion.rectProfile.Bottom)
                                {
                                    if (item.rectProfile.Bottom < inclusion.rectProfile.Top)
                                    {
                                        y = inclusion.rectProfile.Top - item.rectProfile.Bottom;
                                    }
                                    else
                                    {
                                        y = inclusion.rectProfile.Top - item.rectProfile.Top;
                                    }
                                }
                                if (item.rectProfile.Top > inclusion.rectProfile.Top)
                                {
                                    if (item.rectProfile.Top > inclusion.rectProfile.Bottom)
                                    {
                                        y = item.rectProfile.Top - inclusion.rectProfile.Bottom;
                                    }
                                    else
                                    {
                                        y = item.rectProfile.Bottom - inclusion.rectProfile.Bottom;
                                    }
                                }
                                if (!(y > 0))
                                {
                                    y = 0;
                                }
                                // x is set here only for a true horizontal gap; overlapping spans
                                // leave it at 0.
                                if (item.rectProfile.Right < inclusion.rectProfile.Left)
                                {
                                    x = inclusion.rectProfile.Left - item.rectProfile.Right;
                                }
                                if (item.rectProfile.Left > inclusion.rectProfile.Right)
                                {
                                    x = item.rectProfile.Left - inclusion.rectProfile.Right;
                                }

                            }
                            // Gaps are in pixels and are scaled by pxPerUnit before the
                            // comparison, and both axes must pass. Example: with pxPerUnit 0.5, x
                            // = 20 and y = 0, the item joins when distancesBetweenParticlesE is at
                            // least 10.
                            if (x * globalSettings.pxPerUnit <= globalSettings.distancesBetweenParticlesE && y * globalSettings.pxPerUnit <= globalSettings.distancesBetweenParticlesT)
                            {
                                inclusion.addParticles(item);
                                added = true;
                                break;
                            }
                        }
                    }
                    if (!added)
                    {
                        Inclusion addinc = new Inclusion(this);
                        addinc.addParticles(item);
                        inclusions.Add(addinc);
                    }
                }
            }
            return inclusions;
        }

        /// <summary>
        /// Each inclusion i absorbs every later inclusion that either intersects it or has the same
        /// founding shape and lies within the distance limits, and the absorbed entry is removed.
        /// After that, inclusions left with fewer than three particles are broken up.
        /// </summary>
        protected virtual List<Inclusion> inclusionsDivideInclusion(List<Inclusion> inclusions)
        {
            for (int i = 0; i < inclusions.Count; i++)
            {
                if (i > inclusions.Count - 1)
                {
                    break;
                }
                Inclusion inclusion = inclusions[i];
                // j runs downwards from the end, so RemoveAt(j) only shifts entries that have
                // already been visited.
                for (int j = inclusions.Count - 1; j > i; j--)
                {
                    if (j > inclusions.Count - 1)
                    {
                        break;
                    }
                    // The intersection test comes before the shape test, so in this pass
                    // overlapping inclusions merge even when their shapes differ.
                    if (inclusion.rectProfile.IntersectsWith(inclusions[j].rectProfile))
                    {
                        inclusion.addParticles(inclusions[j].particles);
                        inclusions.RemoveAt(j);
                        continue;
                    }
                    if (inclusions[j].particles[0].shape != inclusion.particles[0].shape)
                    {
                        continue;
                    }
                    int _distancesBetweenParticlesE = 0;
                    int _distancesBetweenParticlesT = 0;

                    if (globalSettings.rollingDirection == InclusionsGlobalSettings.RollingDirection.PORTRAIT)
                    {


                        // Gap measures match particlesDivideInclusion: in PORTRAIT the E value is
                        // vertical and T horizontal, otherwise the axes are swapped.
                        if (inclusions[j].rectProfile.Bottom < inclusion.rectProfile.Top)
                        {
                            _distancesBetweenParticlesE = inclusion.rectProfile.Top - inclusions[j].rectProfile.Bottom;
                        }
                        if (inclusions[j].rectProfile.Top > inclusion.rectProfile.Bottom)
                        {
                            _distancesBetweenParticlesE = inclusions[j].rectProfile.Top - inclusion.rectProfile.Bottom;
                        }
                        if (inclusions[j].rectProfile.Right < inclusion.rectProfile.Right)
                        {
                            if (inclusions[j].rectProfile.Right < inclusion.rectProfile.Left)
                            {
                                _distancesBetweenParticlesT = inclusion.rectProfile.Left - inclusions[j].rectProfile.Right;
                            }
                            else
                            {
                                _distancesBetweenParticlesT = inclusion.rectProfile.Left - inclusions[j].rectProfile.Left;
                            }
                        }
                        if (inclusions[j].rectProfile.Left > inclusion.rectProfile.Left)
                        {
                            if (inclusions[j].rectProfile.Left > inclusion.rectProfile.Right)
                            {
                                _distancesBetweenParticlesT = inclusions[j].rectProfile.Left - inclusion.rectProfile.Right;
                            }
                            else
                            {
                                _distancesBetweenParticlesT = inclusions[j].rectProfile.Right - inclusion.rectProfile.Right;
                            }
                        }
                        if (!(_distancesBetweenParticlesT > 0))
                        {
                            _distancesBetweenParticlesT = 0;
                        }

                    }
                    else
                    {

                        if (inclusions[j].rectProfile.Bottom < inclusion.rectProfile.Bottom)
                        {
                            if (inclusions[j].rectProfile.Bottom < inclusion.rectProfile.Top)
                            {
                                _distancesBetweenParticlesT = inclusion.rectProfile.Top - inclusions[j].rectProfile.Bottom;
                            }
                            else
                            {
                                _distancesBetweenParticlesT = inclusion.rectProfile.Top - inclusions[j].rectProfile.Top;
                            }
                        }
                        if (inclusions[j].rectProfile.Top > inclusion.rectProfile.Top)
                        {
                            if (inclusions[j].rectProfile.Top > inclusion.rectProfile.Bottom)
                            {
                                _distancesBetweenParticlesT = inclusions[j].rectProfile.Top - inclusion.rectProfile.Bottom;
                            }
                            else
                            {
                                _distancesBetweenParticlesT = inclusions[j].rectProfile.Bottom - inclusion.rectProfile.Bottom;
                            }
                        }
                        if (!(_distancesBetweenParticlesT > 0))
                        {
                            _distancesBetweenParticlesT = 0;
                        }
                        if (inclusions[j].rectProfile.Right < inclusion.rectProfile.Left)
                        {
                            _distancesBetweenParticlesE = inclusion.rectProfile.Left - inclusions[j].rectProfile.Right;
                        }
                        if (inclusions[j].rectProfile.Left > inclusion.rectProfile.Right)
                        {
                            _distancesBetweenParticlesE = inclusions[j].rectProfile.Left - inclusion.rectProfile.Right;
                        }
                    }

                    // Uses the same px-to-unit scaling and zero-gap defaults as the particle
                    // pass above.
                    if (_distancesBetweenParticlesE * globalSettings.pxPerUnit <= globalSettings.distancesBetweenParticlesE && _distancesBetweenParticlesT * globalSettings.pxPerUnit <= globalSettings.distancesBetweenParticlesT)
                    {
                        inclusion.addParticles(inclusions[j].particles);
                        inclusions.RemoveAt(j);
                    }
                }
            }
            // Small groups are collected first and split afterwards, so the list is not changed
            // while it is being enumerated.
            List<Inclusion> tobeCombined = new List<Inclusion>();

            foreach (Inclusion item in inclusions)
            {
                if (item.particles.Count < 3)
                {
                    tobeCombined.Add(item);
                }
            }
            // Each small group is replaced by one new inclusion per particle, appended at the end.
            // Example: a two-particle inclusion is removed and two single-particle inclusions are
            // added; a one-particle inclusion is swapped for a fresh one holding the same
            // particle.
            inclusionsCombinationSplit(inclusions, tobeCombined);
            return inclusions;
        }

      
        /// <summary>
        /// Merges every inclusion in tobeCombined into one new inclusion appended to allInclusions
        /// and removes the originals; allInclusions is modified in place and returned. With an
        /// empty tobeCombined, an empty inclusion is still added.
        /// </summary>
        public virtual List<Inclusion> inclusionsCombination(List<Inclusion> allInclusions, List<Inclusion> tobeCombined)
        {
            Inclusion addInc = new Inclusion(this);
            foreach (Inclusion item in tobeCombined)
            {
                addInc.addParticles(item.particles);
                allInclusions.Remove(item);
            }
            allInclusions.Add(addInc);

            return allInclusions;
        }
        /// <summary>
        /// Splits each listed inclusion into single-particle inclusions, modifying allInclusions in
        /// place and returning it. tobeCombined must be a different list from allInclusions,
        /// because it is enumerated while allInclusions changes.
        /// </summary>
        public virtual List<Inclusion> inclusionsCombinationSplit(List<Inclusion> allInclusions, List<Inclusion> tobeCombined)
        {

            foreach (Inclusion item in tobeCombined)
            {
                foreach (Particle item1 in item.particles)
                {
                    Inclusion inc = new Inclusion(this);
                    inc.addParticles(item1);
                    allInclusions.Add(inc);
                }
                allInclusions.Remove(item);
            }
            return allInclusions;
        }



      
    }
}
