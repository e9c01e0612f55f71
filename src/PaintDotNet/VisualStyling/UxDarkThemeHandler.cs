using PaintDotNet.Settings.App;

namespace PaintDotNet.VisualStyling;

/// <summary>
/// Gives the host's window the dark look of the system's controls (scroll bars, edit boxes,
/// lists, tooltips) while the program is in its dark colour scheme, and the normal look
/// otherwise. The host relays when its handle is made and when the theme changes.
/// </summary>
internal sealed class UxDarkThemeHandler
{
    private readonly IUxDarkThemeHandlerHost host;
    private bool? isDarkApplied;

    public UxDarkThemeHandler(IUxDarkThemeHandlerHost host)
    {
        ArgumentNullException.ThrowIfNull(host);
        this.host = host;
    }

    /// <summary>
    /// Dark where the controls are drawn with visual styles in the dark Aero colour scheme.
    /// </summary>
    private static bool IsDarkThemeEnabled =>
        ThemeConfig.EffectiveTheme == PdnTheme.Aero
        && AppSettings.IsInitialized
        && AppSettings.Instance.UI.AeroColorScheme.Value == AeroColorScheme.Dark;

    /// <summary>
    /// A new handle has the system's look, so the dark one is applied again where it is on.
    /// </summary>
    public void RelayAfterHandleCreated()
    {
        this.isDarkApplied = false;
        Update();
    }

    public void RelayThemeConfigChanged()
    {
        Update();
    }

    private void Update()
    {
        if (!this.host.IsHandleCreated)
        {
            return;
        }

        bool isDark = IsDarkThemeEnabled;

        if (this.isDarkApplied != isDark)
        {
            VisualStylingUtil.EnableUxThemeDarkMode(this.host.Handle, isDark);
            this.isDarkApplied = isDark;
        }
    }
}
