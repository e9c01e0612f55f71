/*
 * Extension that returns the largest of a Padding's four edge values.
 */
using System.Windows.Forms;

namespace PaintDotNet
{
    internal static class PaddingExtensions
    {
        public static int Max(this Padding padding)
        {
            return Int32Util.Max(padding.Left, padding.Top, padding.Right, padding.Bottom);
        }
    }
}
