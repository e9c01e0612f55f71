namespace PaintDotNet.Settings.App;

internal sealed partial class AppSettings
{
    private ToolSettings? toolSettings;

    /// <summary>
    /// The tool settings in use ("Tools/..."), which the tools read and the tool bar changes, kept
    /// in the same storage as the program's other settings; the saved defaults are ToolDefaults.
    /// Made on first use, as ToolDefaults is.
    /// </summary>
    public ToolsSection Tools
    {
        get
        {
            ToolSettings? settings = this.toolSettings;

            if (settings is null)
            {
                settings = new ToolSettings(this.StorageHandler);
                settings = System.Threading.Interlocked.CompareExchange(ref this.toolSettings, settings, null) ?? settings;
            }

            return settings.Tools;
        }
    }
}
