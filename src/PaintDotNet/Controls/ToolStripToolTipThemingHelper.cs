using PaintDotNet.AppModel;
using PaintDotNet.VisualStyling;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// Set's one <see cref="ToolStrip"/> (and its associated <see cref="ToolTip"/>) up for custom theming.
/// </summary>
internal sealed class ToolStripToolTipThemingHelper : IOnThemeConfigChanged
{
    private readonly ToolStrip toolStrip;
    private readonly UxDarkThemeHandler darkThemeHandler;

    /// <summary>
    /// The contract between <see cref="ToolTipThemingHelper"/> and <see cref="UxDarkThemeHandler"/>
    /// </summary>
    private readonly ToolTipThemingHelper toolTipHelper;

    /// <summary>
    /// Sets up the given <see cref="ToolStrip"/> for custom theming.
    /// </summary>
    public static void Initialize(ToolStrip toolStrip)
    {
        ToolStripToolTipThemingHelper helper = new(toolStrip);
        // The helper has no other owner; attaching it as a shadow child ties its lifetime to the
        // tool strip and lets it receive theme changes.
        AppModelTree.AddShadowChild(toolStrip, helper);
    }

    private ToolStripToolTipThemingHelper(ToolStrip toolStrip)
    {
        this.toolStrip = toolStrip;

        // The tooltip helper must exist before the dark theme handler, which takes it as its host.
        this.toolTipHelper = new();
        this.darkThemeHandler = new(toolTipHelper);

        // If the handle already exists, HandleCreated will not fire for it, so the setup runs once
        // here by hand.
        if (toolStrip.IsHandleCreated)
        {
            OnHandleCreated(toolStrip, EventArgs.Empty);
        }

        this.toolStrip.HandleCreated += OnHandleCreated;
        this.toolStrip.HandleDestroyed += OnHandleDestroyed;
    }

    private void OnHandleCreated(object? sender, EventArgs e)
    {
        toolTipHelper.UpdateHandle(toolStrip);
        darkThemeHandler.RelayAfterHandleCreated();
    }

    private void OnHandleDestroyed(object? sender, EventArgs e)
    {
        // Clearing the stored handle stops the dark theme handler from using a tooltip window that
        // no longer exists.
        toolTipHelper.Reset();
    }

    void IOnThemeConfigChanged.OnThemeConfigChanged()
    {
        // Just let the UxDarkThemeHandler do it's thing
        darkThemeHandler.RelayThemeConfigChanged();
    }
}
