/*
 * Setting name constants; the install directory setting is named TARGETDIR.
 */
namespace PaintDotNet;

internal static class SettingNames
{
    public const string InstallDirectory = "TARGETDIR";
}
