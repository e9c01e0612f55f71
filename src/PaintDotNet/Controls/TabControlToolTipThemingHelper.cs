namespace PaintDotNet.Controls;

using PaintDotNet.AppModel;
using PaintDotNet.VisualStyling;
using System;
using System.Windows.Forms;

/// <summary>
/// Helper class to handle setting up dark mode tooltip windows on <see cref="TabControl"/>s.
/// </summary>
internal sealed class TabControlToolTipThemingHelper
    : IOnThemeConfigChanged
{
    private readonly TabControl tabControl;
    private readonly UxDarkThemeHandler darkThemeHandler;
    private readonly ToolTipThemingHelper toolTipHelper;

    /// <summary>
    /// Initializes a <see cref="TabControlToolTipThemingHelper"/> instance
    /// and assigns it as a AppModelTree shadow child of the input <see cref="TabControl"/>.
    /// </summary>
    /// <param name="tabControl">The tab control to help assign the theme to.</param>
    public static void Initialize(TabControl tabControl)
    {
        TabControlToolTipThemingHelper helper = new(tabControl);
        AppModelTree.AddShadowChild(tabControl, helper);
    }

    private TabControlToolTipThemingHelper(TabControl tabControl)
    {
        this.tabControl = tabControl;
        this.toolTipHelper = new();
        this.darkThemeHandler = new(this.toolTipHelper);

        // Initial handle creation.
        if (tabControl.IsHandleCreated)
        {
            // If the handle already exists, HandleCreated will not fire again, so the tooltip is
            // wired up now rather than waiting.
            OnHandleCreated(tabControl, EventArgs.Empty);
        }

        // Handles can be destroyed and recreated, so each new handle has to be reattached to the
        // tooltip helper.
        this.tabControl.HandleCreated += this.OnHandleCreated;
        this.tabControl.HandleDestroyed += this.OnHandleDestroyed;
    }

    private void OnHandleCreated(object? sender, EventArgs e)
    {
        this.toolTipHelper.UpdateHandle(this.tabControl);
        // The handle is passed in first so that the theme relay has a tooltip window to apply to.
        this.darkThemeHandler.RelayAfterHandleCreated();
    }

    private void OnHandleDestroyed(object? sender, EventArgs e)
    {
        // The helper is reset when the handle goes away so it no longer holds a handle for a
        // window that is gone.
        this.toolTipHelper.Reset();
    }

    void IOnThemeConfigChanged.OnThemeConfigChanged()
    {
        // Theme changes are forwarded so tab tooltips follow the current light or dark setting.
        this.darkThemeHandler.RelayThemeConfigChanged();
    }
}
