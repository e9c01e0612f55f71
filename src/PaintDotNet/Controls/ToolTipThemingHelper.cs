using PaintDotNet.Collections;
using PaintDotNet.VisualStyling;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Controls;

/// <summary>
/// Takes a <see cref="ToolTip"/> instance and enables dark theme using <see cref="UxDarkThemeHandler"/>.
/// </summary>
/// <remarks>
/// <para>
/// This class is expected to be owned by a control and be reset by it (<see cref="Reset"/>).
/// This class implements <see cref="IUxDarkThemeHandlerHost"/> so that a <see cref="UxDarkThemeHandler"/>
/// can enable theming for the <see cref="ToolTip"/>.
/// </para>
/// <para>
/// For convenience, there are also some variations of the <see cref="UpdateHandle(ToolTip)"/> methods
/// taking a <see cref="ToolStrip"/> or a <see cref="TabControl"/>.
/// </para>
/// </remarks>
internal sealed class ToolTipThemingHelper : IUxDarkThemeHandlerHost
{
    // TCM_FIRST (0x1300) + 45
    private const uint TCM_GETTOOLTIPS = 0x132D;

    /// <summary>
    /// Specifies if the host is "valid" to theme.
    /// </summary>
    private bool isHandleCreated;

    /// <summary>
    /// Used to fulfill the IUxDarkThemeHandlerHost contract
    /// </summary>
    /// <remarks>
    /// This points to an HWND but we want to leverage the C# type system.
    /// Handles are often represented as pointers in Windows Forms.
    /// </remarks>
    private nint handle = nint.Zero;

    /// <summary>
    /// Reading this accessor may create the tooltip's window if it does not exist yet.
    /// </summary>
    [UnsafeAccessor(UnsafeAccessorKind.Method, Name = "get_Handle")]
    private static extern nint GetHandle(ToolTip toolTip);

    public ToolTipThemingHelper()
    {

    }

    public void UpdateHandle(ToolTip toolTip)
    {
        nint tempHandle = GetHandle(toolTip);
        UpdateHandle(tempHandle);
        // Keeps the tooltip alive until the handle has been used, so its window cannot be
        // finalized in between.
        GC.KeepAlive(toolTip);
    }

    /// <summary>
    /// Convenience to let us just pass a <see cref="ToolStrip"/> instead of asking
    /// the caller to get the <see cref="ToolTip"/> reference.
    /// </summary>
    public void UpdateHandle(ToolStrip toolStrip)
    {
        ToolTip toolTip = ToolStripInternalHelpers.GetToolTip(toolStrip);
        UpdateHandle(toolTip);
        GC.KeepAlive(toolStrip);
    }

    /// <summary>
    /// Convenience to let us just pass a <see cref="TabControl"/> instead of asking
    /// the caller to get the <see cref="ToolTip"/> reference.
    /// </summary>
    public void UpdateHandle(TabControl tabControl)
    {
        // With tooltips off the tab control has no tooltip window to theme.
        if (!tabControl.ShowToolTips)
        {
            Reset();
        }
        else
        {
            if (tabControl.IsHandleCreated)
            {
                // The tab control owns a native tooltip whose window is fetched by message; zero
                // means it has none.
                HWND tempHandle = (HWND)(nint)TerraFX.Interop.Windows.Windows.SendMessageW((HWND)tabControl.Handle, TCM_GETTOOLTIPS, 0, 0);
                if ((nint)tempHandle == 0)
                {
                    Reset();
                }
                else
                {
                    UpdateHandle((nint)tempHandle);
                    GC.KeepAlive(tabControl);
                }
            }
        }
    }

    private void UpdateHandle(nint handle)
    {
        // A zero handle means no window, so the state drops back to unthemed.
        if (handle == 0)
        {
            Reset();
        }
        else
        {
            this.handle = handle;
            this.isHandleCreated = true;

            // Corner rounding runs on every handle update, so each new tooltip window gets it.
            VisualStylingUtil.SetWindowCornersToRoundSmall(this.handle);
        }
    }

    /// <summary>
    /// Resets this instance to a state which will cause the <see cref="UxDarkThemeHandler"/>
    /// to remove special dark theming.
    /// </summary>
    /// <remarks>
    /// This is convenient when the owning control is resetting for some reason.
    /// For example, the control's window handle was destroyed and the <see cref="ToolTip"/>
    /// is no longer valid.
    /// </remarks>
    public void Reset()
    {
        this.isHandleCreated = false;
        this.handle = nint.Zero;
    }

    bool IUxDarkThemeHandlerHost.IsHandleCreated => this.isHandleCreated;

    nint IUxDarkThemeHandlerHost.Handle => this.handle;
}
