/*
 * The two settings hives: current user and system-wide.
 */
namespace PaintDotNet.Settings;

internal enum SettingsHive
{
    CurrentUser,

    SystemWide,
}
