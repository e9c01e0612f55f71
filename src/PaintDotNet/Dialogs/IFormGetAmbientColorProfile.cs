/*
 * Supplies an ambient color profile for a form, or null when there is none.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Dialogs;

internal interface IFormGetAmbientColorProfile
{
    IColorProfile? GetAmbientColorProfile();
}
