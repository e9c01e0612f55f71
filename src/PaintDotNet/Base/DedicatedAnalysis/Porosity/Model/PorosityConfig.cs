/*
 * Maps an XML document with root ROOT, one element per field, to the options read by
 * MethodOfVM50093. There, the diameter bounds filter pores, distanceFactor scales the smallest
 * diameter, maxPorosityPercent caps the overall percentage and the four flags choose the suffixes
 * of the grade string.
 */
using System.Xml.Serialization;

namespace PaintDotNet.Base.DedicatedAnalysis.Porosity.Model
{
	[XmlRoot("ROOT")]
	public class PorosityConfig
	{
		[XmlElement("stressType")]
		public string stressType;

		[XmlElement("roughSurface")]
		public double roughSurface;

		[XmlElement("maxPorosityPercent")]
		public double maxPorosityPercent;

		[XmlElement("distanceFactor")]
		public double distanceFactor;

		[XmlElement("maxDiameter")]
		public double maxDiameter;

		[XmlElement("minDiameter")]
		public double minDiameter;

		[XmlElement("maxPorosityNum")]
		public double maxPorosityNum;

		/// <summary>
		/// In MethodOfVM50093, the value 1 keeps caliper-based diameters, and any other value
		/// switches to equivalent-circle diameters derived from area.
		/// </summary>
		[XmlElement("diameterType")]
		public int diameterType;

		[XmlElement("diameter")]
		public bool diameter;

		[XmlElement("minDistanceA")]
		public bool minDistanceA;

		[XmlElement("minDiameterU")]
		public bool minDiameterU;

		[XmlElement("surfaceRz")]
		public bool surfaceRz;
	}
}
