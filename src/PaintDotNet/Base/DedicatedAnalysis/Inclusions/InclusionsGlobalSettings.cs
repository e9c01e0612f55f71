/*
 * Holds the settings for inclusion analysis: a binary threshold, an auto-threshold switch, the
 * rolling direction, a scale, distance and size limits, and two name-keyed dictionaries of
 * inclusion types and color bands. A color band stores a lower and upper bound for each RGB
 * channel. Built from a Color, each bound is the channel value ±10, clamped to 0–255.
 */
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

namespace PaintDotNet.Base.DedicatedAnalysis.Inclusions
{
	public class InclusionsGlobalSettings : DedicatedAnalysisGlobalSettings
	{
		public class TypesOfInclusions
		{
			public int showColor;

			public string type;

			/// <summary>
			/// Only the type name is set here; showColor keeps its default of 0.
			/// </summary>
			public TypesOfInclusions(string type)
			{
				this.type = type;
			}
		}

		public class ColorOfInclusions
		{
			public string colorName;

			public TypesOfInclusions[] ofTypes;

			public byte ru;

			public byte rd;

			public byte gu;

			public byte gd;

			public byte bu;

			public byte bd;

			public ColorOfInclusions(string colorName, TypesOfInclusions[] ofTypes, Color color)
			{
				this.colorName = colorName;
				this.ofTypes = ofTypes;
				// The arithmetic runs in int before the cast, so the clamp stops byte wraparound.
				// R=5 gives rd 0 and ru 15; R=250 gives rd 240 and ru 255.
				rd = (byte)((color.R - 10 < 0) ? 0 : (color.R - 10));
				ru = (byte)((color.R + 10 > 255) ? 255 : (color.R + 10));
				gd = (byte)((color.G - 10 < 0) ? 0 : (color.G - 10));
				gu = (byte)((color.G + 10 > 255) ? 255 : (color.G + 10));
				bd = (byte)((color.B - 10 < 0) ? 0 : (color.B - 10));
				bu = (byte)((color.B + 10 > 255) ? 255 : (color.B + 10));
			}

			/// <summary>
			/// Takes the six bounds exactly as given, with no check that each lower bound is at
			/// most its upper bound.
			/// </summary>
			public ColorOfInclusions(string colorName, TypesOfInclusions[] ofTypes, byte ru, byte rd, byte gu, byte gd, byte bu, byte bd)
			{
				this.colorName = colorName;
				this.ofTypes = ofTypes;
				this.ru = ru;
				this.rd = rd;
				this.gu = gu;
				this.gd = gd;
				this.bu = bu;
				this.bd = bd;
			}

			/// <summary>
			/// Recomputes the bands in the same way as the Color constructor, leaving colorName and
			/// ofTypes unchanged.
			/// </summary>
			public void setColor(Color color)
			{
				rd = (byte)((color.R - 10 < 0) ? 0 : (color.R - 10));
				ru = (byte)((color.R + 10 > 255) ? 255 : (color.R + 10));
				gd = (byte)((color.G - 10 < 0) ? 0 : (color.G - 10));
				gu = (byte)((color.G + 10 > 255) ? 255 : (color.G + 10));
				bd = (byte)((color.B - 10 < 0) ? 0 : (color.B - 10));
				bu = (byte)((color.B + 10 > 255) ? 255 : (color.B + 10));
			}
		}

		public enum RollingDirection
		{
			/// <summary>
			/// Each direction carries a Description attribute with its display text.
			/// </summary>
			[Description("纵向")]
			PORTRAIT,
			[Description("横向")]
			HORIZONTAL
		}

		public int binaryThreshold;

		public RollingDirection rollingDirection;

		public double pxPerUnit;

		public int distancesBetweenParticlesE;

		public int distancesBetweenParticlesT;

		public int distancesBetweenStringersE;

		public int distancesBetweenStringersT;

		public int minimumLength;

		public int minimumWidth;

		public double lwRatioLimit;

		/// <summary>
		/// Starts enabled for every new settings object.
		/// </summary>
		public bool autoThreshold = true;

		/// <summary>
		/// Both dictionaries start empty, and the key is the name the caller chooses.
		/// </summary>
		public Dictionary<string, TypesOfInclusions> typeDics = new Dictionary<string, TypesOfInclusions>();

		public Dictionary<string, ColorOfInclusions> colorOfInclusions = new Dictionary<string, ColorOfInclusions>();
	}
}
