/*
 * Converts between WPF Size, GDI+ Size and SizeF, Int32Size and Vector by copying width and
 * height, and computes a double area.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace PaintDotNet.Rendering
{
    public static class SizeExtensions
    {
        public static double Area(this Size size)
        {
            return size.Width * size.Height;
        }

        public static Size ToWpfSize(this System.Drawing.Size size)
        {
            return new Size(size.Width, size.Height);
        }

        public static System.Drawing.SizeF ToGdipSizeF(this Size size)
        {
            // Narrowing to float can lose precision for very large or finely fractional
            // dimensions.
            return new System.Drawing.SizeF((float)size.Width, (float)size.Height);
        }

        public static Rendering.Int32Size ToInt32Size(this System.Drawing.Size size)
        {
            return new Rendering.Int32Size(size.Width, size.Height);
        }

        public static Vector ToVector(this Size size)
        {
            return new Vector(size.Width, size.Height);
        }
    }
}
