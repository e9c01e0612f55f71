using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;

namespace Pdf2Image
{
	/// <summary>
	/// Rasterises the pages of a PDF file for the viewer. The rendering is handed to PDFium
	/// (through Docnet.Core); the page images are written with System.Drawing.
	/// </summary>
	public class Pdf2ImageConverter
	{
		private const double PointsPerInch = 72.0;

		private readonly string path;

		public Pdf2ImageConverter(string path)
		{
			if (path == null)
				throw new ArgumentNullException(nameof(path));
			if (!File.Exists(path))
				throw new FileNotFoundException("PDF file not found", path);
			this.path = path;
		}

		/// <summary>Number of pages in the file.</summary>
		public int GetPageCount()
		{
			using (var reader = DocLib.Instance.GetDocReader(this.path, new PageDimensions(1.0)))
			{
				return reader.GetPageCount();
			}
		}

		/// <summary>Size of page <paramref name="page"/> (from 1) in points (1/72 inch); 0 x 0 for a page that is not there.</summary>
		public void GetPageSize(int page, out int width, out int height)
		{
			width = 0;
			height = 0;
			using (var reader = DocLib.Instance.GetDocReader(this.path, new PageDimensions(1.0)))
			{
				if (page < 1 || page > reader.GetPageCount())
					return;
				using (var pageReader = reader.GetPageReader(page - 1))
				{
					width = pageReader.GetPageWidth();
					height = pageReader.GetPageHeight();
				}
			}
		}

		/// <summary>
		/// Renders pages <paramref name="pageStart"/> to <paramref name="pageEnd"/> (from 1) at
		/// <paramref name="resolution"/> dpi on a white background and writes them in
		/// <paramref name="format"/>: the first to <paramref name="outputPath"/>, each further one
		/// beside it with its page number before the extension.
		/// </summary>
		public void GetImage(string outputPath, int pageStart, int pageEnd, int resolution, Pdf2ImageFormat format)
		{
			if (resolution <= 0)
				throw new ArgumentOutOfRangeException(nameof(resolution));
			using (var reader = DocLib.Instance.GetDocReader(this.path, new PageDimensions(resolution / PointsPerInch)))
			{
				int count = reader.GetPageCount();
				if (pageStart < 1 || pageEnd < pageStart || pageEnd > count)
					throw new ArgumentOutOfRangeException(nameof(pageStart));
				for (int page = pageStart; page <= pageEnd; page++)
				{
					string target = page == pageStart
						? outputPath
						: Path.Combine(Path.GetDirectoryName(outputPath) ?? "", Path.GetFileNameWithoutExtension(outputPath) + page + Path.GetExtension(outputPath));
					using (var pageReader = reader.GetPageReader(page - 1))
					using (Bitmap bitmap = ToBitmap(pageReader))
					{
						Save(bitmap, target, format);
					}
				}
			}
		}

		/// <summary>The page as a 32 bpp bitmap, transparent areas made white.</summary>
		private static Bitmap ToBitmap(Docnet.Core.Readers.IPageReader pageReader)
		{
			int width = pageReader.GetPageWidth();
			int height = pageReader.GetPageHeight();
			byte[] bgra = pageReader.GetImage();
			for (int i = 0; i < bgra.Length; i += 4)
			{
				int a = bgra[i + 3];
				bgra[i] = (byte)((bgra[i] * a + 255 * (255 - a) + 127) / 255);
				bgra[i + 1] = (byte)((bgra[i + 1] * a + 255 * (255 - a) + 127) / 255);
				bgra[i + 2] = (byte)((bgra[i + 2] * a + 255 * (255 - a) + 127) / 255);
				bgra[i + 3] = 255;
			}
			var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			try
			{
				for (int y = 0; y < height; y++)
					Marshal.Copy(bgra, y * width * 4, data.Scan0 + y * data.Stride, width * 4);
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
			return bitmap;
		}

		private static void Save(Bitmap bitmap, string target, Pdf2ImageFormat format)
		{
			switch (format)
			{
				case Pdf2ImageFormat.JPG:
					bitmap.Save(target, ImageFormat.Jpeg);
					break;
				case Pdf2ImageFormat.PNG:
				case Pdf2ImageFormat.PNG_GRAYSCALE:
					bitmap.Save(target, ImageFormat.Png);
					break;
				case Pdf2ImageFormat.BMP_8BIT_COLOR:
				case Pdf2ImageFormat.BMP_24BITCOLOR:
					using (Bitmap rgb = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format24bppRgb))
						rgb.Save(target, ImageFormat.Bmp);
					break;
				default:
					bitmap.Save(target, ImageFormat.Tiff);
					break;
			}
		}
	}
}
