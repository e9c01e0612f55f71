/*
 * Groups one or more particles into a single pore. Each add or remove recomputes the union
 * bounding box of the particles, maps it to length and width by rolling direction, and derives the
 * physical sizes, a diameter equal to the larger side and an ellipse area. It then asks the
 * standard to classify the pore. Setting color also triggers that classification, so standard must
 * be non-null before either happens.
 */
using System.Collections.Generic;
using System.Drawing;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Model
{
	public class Porositys
	{
		public enum ClassesOfPorositys
		{
			D,
			F,
			S,
			G
		}

		public enum PorosityArrangement
		{
			Scattered,
			Aligned
		}

		public List<Particle> particles;

		public PorositysStandard standard;

		public double pixelLength;

		public double pixelWidth;

		public double physicalLength;

		public double physicalWidth;

		public float MinimumCaliperDiameter;

		public Rectangle rectProfile;

		public double area;

		public double diameter;

		public string chemicalCharacteristics = "";

		public ClassesOfPorositys classes;

		public PorositysGlobalSettings.TypesOfPorositys type;

		public bool superBig = false;

		private PorositysGlobalSettings.ColorOfPorositys color_;

		/// <summary>
		/// This is evaluated on each read: an empty list gives Scattered and one particle also
		/// gives Scattered.
		/// </summary>
		public PorosityArrangement arrangement => (particles.Count > 1) ? PorosityArrangement.Aligned : PorosityArrangement.Scattered;

		public PorositysGlobalSettings.ColorOfPorositys color
		{
			get
			{
				return color_;
			}
			// The stored value is set first, so determineType sees the new color.
			set
			{
				color_ = value;
				standard.determineType(this);
			}
		}

		public Porositys(PorositysStandard standard)
		{
			particles = new List<Particle>();
			this.standard = standard;
		}

		/// <summary>
		/// Turns the floating-point outline into an OpenCV contour and wraps it as the group's only
		/// particle, which computes the group's sizes at once.
		/// </summary>
		public Porositys(PorositysStandard standard, PointF[] points)
		{
			particles = new List<Particle>();
			this.standard = standard;
			OpenCvSharp.Point[] array = new OpenCvSharp.Point[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				OpenCvSharp.Point point = new OpenCvSharp.Point(points[i].X, points[i].Y);
				array[i] = point;
			}
			Particle particle = new Particle(array, standard);
			addParticles(particle);
		}

		public void addParticles(Particle particle)
		{
			particles.Add(particle);
			parametersCalculation();
		}

		public void addParticles(List<Particle> particles)
		{
			this.particles.AddRange(particles);
			parametersCalculation();
		}

		/// <summary>
		/// Removes the first matching reference, if any, and recalculates even when nothing was
		/// removed.
		/// </summary>
		public void removeParticles(Particle particle)
		{
			particles.Remove(particle);
			parametersCalculation();
		}

		/// <summary>
		/// The size uses the box around all particles. Later particles do not change the
		/// caliper value.
		/// </summary>
		private void parametersCalculation()
		{
			// Removing the last particle returns here, so the old sizes stay and determineType is
			// not called again.
			if (particles.Count == 0)
			{
				return;
			}
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			Particle particle = particles[0];
			num = particle.rectProfile.Left;
			num3 = particle.rectProfile.Right;
			num2 = particle.rectProfile.Top;
			num4 = particle.rectProfile.Bottom;
			for (int i = 1; i < particles.Count; i++)
			{
				Particle other = particles[i];
				num = System.Math.Min(num, other.rectProfile.Left);
				num3 = System.Math.Max(num3, other.rectProfile.Right);
				num2 = System.Math.Min(num2, other.rectProfile.Top);
				num4 = System.Math.Max(num4, other.rectProfile.Bottom);
			}
			// This mapping is the same as in Particle: PORTRAIT takes the vertical span as the
			// length.
			if (standard.globalSettings.rollingDirection == PorositysGlobalSettings.RollingDirection.PORTRAIT)
			{
				pixelLength = num4 - num2;
				pixelWidth = num3 - num;
			}
			else
			{
				pixelWidth = num4 - num2;
				pixelLength = num3 - num;
			}
			physicalLength = pixelLength * standard.globalSettings.pxPerUnit;
			physicalWidth = pixelWidth * standard.globalSettings.pxPerUnit;
			// For example, a physical length of 4 and width of 2 give a diameter of 4 and an area
			// of 4×2×π/4 ≈ 6.283.
			diameter = ((physicalLength > physicalWidth) ? physicalLength : physicalWidth);
			area = physicalLength * physicalWidth * 0.7853981633974483;
			MinimumCaliperDiameter = particle.MinimumCaliperDiameter;
			rectProfile = new Rectangle(num, num2, num3 - num, num4 - num2);
			// Classification runs after every change to the particle list.
			standard.determineType(this);
		}
	}
}
