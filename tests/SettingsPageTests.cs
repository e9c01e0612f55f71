/*
 * Checks that a language set through a setting found by its path is written to files by
 * FileStorageHandler and read back by a fresh AppSettings over the same directories.
 */
using System.Globalization;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using Xunit;

namespace Editor.Tests;

public class SettingsPageTests
{
    [Fact]
    public void LanguageChosenOnTheUIPageIsStoredAndReadBack()
    {
        // A unique temporary directory keeps runs apart, and the finally block removes it whatever
        // the outcome.
        string dir = Path.Combine(Path.GetTempPath(), "SettingsPageTests-" + Guid.NewGuid().ToString("N"));

        try
        {
            AppSettings settings = new(new FileStorageHandler(Path.Combine(dir, "user"), Path.Combine(dir, "system")));
            CultureInfo french = CultureInfo.GetCultureInfo("fr-FR");

            // as a settings page writes a changed property back: the setting named by its path
            Assert.True(settings.TryFindSetting(settings.UI.Language.Path, out Setting? setting));
            Assert.Same(settings.UI.Language, setting);
            setting.Value = french;
            Assert.Equal("fr-FR", settings.UI.Language.Value.Name);

            // This second handler has no state of its own, so the value can only come from the
            // files the first one wrote.
            AppSettings reloaded = new(new FileStorageHandler(Path.Combine(dir, "user"), Path.Combine(dir, "system")));
            Assert.Equal("UI/Language", reloaded.UI.Language.Path);
            Assert.Equal(french, reloaded.UI.Language.Value);
        }
        finally
        {
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, recursive: true);
            }
        }
    }
}
