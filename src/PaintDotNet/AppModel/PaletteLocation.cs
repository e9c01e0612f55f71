/*
 * Palette locations; numbering starts at 1, so a zero value matches no member.
 */
namespace PaintDotNet.AppModel;

internal enum PaletteLocation
{
    UserFiles = 1,
    AppFiles
}
