namespace PaintDotNet.AppModel;

/// <summary>
/// What the program says about itself: its version, where it is installed and how, and the
/// options of its configuration file.
/// </summary>
public interface IAppInfoService
{
    /// <summary>
    /// The version as major.minor.patch with an optional pre-release label ("5.1.0-beta").
    /// </summary>
    string AppVersionSemantic { get; }

    string InstallDirectory { get; }

    AppInstallType InstallType { get; }

    /// <summary>
    /// Whether the configuration file asks for the adjustments made for running under Wine.
    /// </summary>
    bool IsWineModeEnabled { get; }
}
