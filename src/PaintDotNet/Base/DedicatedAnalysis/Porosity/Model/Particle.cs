/*
 * Wraps one contour and measures it in a single pass over its points, collecting the minimum and
 * maximum X and Y and copying each point into a System.Drawing array. From that box it assigns
 * length and width according to the rolling direction, then takes their ratio, the radius of the
 * smallest enclosing circle and physical sizes scaled by pxPerUnit.
 */
using System.Drawing;
using OpenCvSharp;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Model
{
	public class Particle
	{
		public OpenCvSharp.Point[] points;

		public System.Drawing.Point[] points2;

		public PorositysStandard standard;

		public double horizontalDistance;

		public double verticalDistance;

		public double pixelLength;

		public double pixelWidth;

		public double physicalLength;

		public double physicalWidth;

		public double lwRatio;

		public Rectangle rectProfile;

		public float MinimumCaliperDiameter;

		public Particle(OpenCvSharp.Point[] points, PorositysStandard standard)
		{
			this.points = points;
			points2 = new System.Drawing.Point[points.Length];
			this.standard = standard;
			// standard and points2 must be set before this call, because the calculation reads
			// standard.globalSettings and fills points2.
			parametersCalculation();
		}

		private void parametersCalculation()
		{
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			for (int i = 0; i < points.Length; i++)
			{
				points2[i] = new System.Drawing.Point(points[i].X, points[i].Y);
				// The first point seeds all four extremes; with an empty array they stay 0 and the
				// box is empty.
				if (i == 0)
				{
					num = points[i].X;
					num3 = points[i].X;
					num2 = points[i].Y;
					num4 = points[i].Y;
				}
				else
				{
					if (points[i].X < num)
					{
						num = points[i].X;
					}
					if (points[i].X > num3)
					{
						num3 = points[i].X;
					}
					if (points[i].Y < num2)
					{
						num2 = points[i].Y;
					}
					if (points[i].Y > num4)
					{
						num4 = points[i].Y;
					}
				}
			}
			horizontalDistance = num3 - num;
			verticalDistance = num4 - num2;
			// PORTRAIT makes the vertical span the length. For a box with X 10..40 and Y 5..85,
			// that gives a length of 80 and a width of 30; otherwise the two are swapped.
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
			rectProfile = new Rectangle(num, num2, num3 - num, num4 - num2);
			// This is double division, so a zero width gives Infinity, or NaN when the length is
			// also zero.
			lwRatio = pixelLength / pixelWidth;
			// The out value filled here is the enclosing circle's radius; the center is discarded.
			Cv2.MinEnclosingCircle(points, out var _, out MinimumCaliperDiameter);
			// Pixel sizes are multiplied by pxPerUnit, so that setting must be units per pixel.
			physicalLength = pixelLength * standard.globalSettings.pxPerUnit;
			physicalWidth = pixelWidth * standard.globalSettings.pxPerUnit;
		}
	}
}
