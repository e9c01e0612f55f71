/*
 * How unit names are shown: singular, plural, or as a ratio.
 */
namespace PaintDotNet.Controls;

internal enum UnitsDisplayType
{
    Singular = 0,
    Plural = 1,
    Ratio = 2,
}
