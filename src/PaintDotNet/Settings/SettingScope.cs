/*
 * Setting scopes: current user, system-wide, or either one with an override from the other.
 */
namespace PaintDotNet.Settings;

internal enum SettingScope
{
    CurrentUser,

    CurrentUserWithSystemWideOverride,

    SystemWide,

    SystemWideWithCurrentUserOverride
}
