using System.Drawing;

namespace ImageZoom
{
	/// <summary>
	/// One page of the viewer: its bitmap (a placeholder until the page is rasterised), its size
	/// and position in the page layout, its rotation (the current angle eases towards the target
	/// one), the rotated copy drawn while the angle is not a multiple of 360, and its load state.
	/// </summary>
	internal sealed class pagePic
	{
		/// <summary>The page bitmap.</summary>
		public Image img;

		/// <summary>True once the page has been rasterised into img.</summary>
		public bool loaded;

		/// <summary>True while a rasterisation of the page runs.</summary>
		public bool loading;

		/// <summary>Set by the painter when the page is visible and must be rasterised.</summary>
		public bool mustLoad;

		/// <summary>Layout size of the page, in pixels.</summary>
		public int targetImgWidth;
		public int targetImgHeight;

		/// <summary>Centre of the page in the layout.</summary>
		public int X;
		public int Y;

		/// <summary>Rotation in degrees: drawn, and aimed at.</summary>
		public float rotationAngle;
		public float targetRotationAngle;

		/// <summary>The rotated copy of img and its size.</summary>
		public Bitmap rotatedImg;
		public int rotatedImgWidth;
		public int rotatedImgHeight;

		/// <summary>Where the page was last drawn on the control.</summary>
		public Rectangle destRect;

		/// <summary>Frames since the page first showed (the page grows in over the first 10).</summary>
		public int lifeTime;
	}
}
