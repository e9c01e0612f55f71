namespace PaintDotNet.AppModel;

/// <summary>
/// The running program's IAppInfoService: its version and folder, the install type its start
/// found, and the configuration file beside it (AppConfiguration.FileName, read on first use; the
/// defaults where there is none).
/// </summary>
internal sealed class AppInfoService
    : IAppInfoService
{
    public static AppInfoService Instance { get; } = new();

    private readonly Lazy<AppConfiguration> configuration;

    private AppInfoService()
    {
        this.configuration = new Lazy<AppConfiguration>(LoadConfiguration);
    }

    public string AppVersionSemantic => AppConstants.SemanticVersion;

    public string InstallDirectory => PdnInfo.ApplicationDir;

    public AppInstallType InstallType { get; set; } = AppInstallType.Unknown;

    public AppConfiguration Configuration => this.configuration.Value;

    public bool IsWineModeEnabled => this.Configuration.EnableWineMode;

    private AppConfiguration LoadConfiguration()
    {
        string path = Path.Combine(this.InstallDirectory, AppConfiguration.FileName);
        return File.Exists(path) ? AppConfiguration.FromJsonFile(path) : AppConfiguration.Default;
    }
}
