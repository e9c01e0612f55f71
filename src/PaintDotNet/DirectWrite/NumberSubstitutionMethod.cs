/*
 * Names five number substitution modes with fixed integer values 0 through 4.
 */
using System.Windows.Media;
namespace PaintDotNet.DirectWrite
{
    public enum NumberSubstitutionMethod
    {
        FromCulture = 0,
        Contextual = 1,
        None = 2,
        National = 3,
        Traditional = 4,
    }
}
