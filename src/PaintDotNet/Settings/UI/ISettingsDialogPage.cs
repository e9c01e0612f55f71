/*
 * Settings dialog page that reports the section it belongs to.
 */
namespace PaintDotNet.Settings.UI;

internal interface ISettingsDialogPage
{
    SettingsDialogSection Section { get; }
}
