/*
 * Couples a control's native handle lifetime to dark-theme styling of a ToolTip. The static
 * Initialize builds a helper and attaches it to the control with AddShadowChild. Whenever the
 * control's handle is created, the helper points a ToolTipThemingHelper at the tooltip and has the
 * UxDarkThemeHandler relay that event. It clears the tooltip helper when the handle is destroyed
 * and relays theme configuration changes through the same handler.
 */
using System;
using System.Windows.Forms;
using PaintDotNet.AppModel;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// This is used to hook a <see cref="Control"/> and a <see cref="ToolTip"/> for dark
    /// theming. This helper wires up the proper event handling and tool tip theming calls.
    /// </summary>
    internal sealed class ControlToolTipThemingHelper : IOnThemeConfigChanged
    {
        public static void Initialize(Control control, ToolTip toolTip)
        {
            var helper = new ControlToolTipThemingHelper(control, toolTip);
            control.AddShadowChild(helper);
        }

        private readonly Control control;
        private readonly ToolTip toolTip;
        private readonly UxDarkThemeHandler darkThemeHandler;
        private readonly ToolTipThemingHelper toolTipHelper;

        private ControlToolTipThemingHelper(Control control, ToolTip toolTip)
        {
            this.control = control;
            this.toolTip = toolTip;

            this.toolTipHelper = new ToolTipThemingHelper();
            this.darkThemeHandler = new UxDarkThemeHandler(this.toolTipHelper);

            // A handle that already exists raises no further HandleCreated, so its setup runs here
            // once before subscribing; handles recreated later come through the event.
            if (this.control.IsHandleCreated)
            {
                OnHandleCreated(this.control, EventArgs.Empty);
            }

            this.control.HandleCreated += OnHandleCreated;
            this.control.HandleDestroyed += OnHandleDestroyed;
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged() => this.darkThemeHandler.RelayThemeConfigChanged();

        private void OnHandleCreated(object? sender, EventArgs e)
        {
            this.toolTipHelper.UpdateHandle(this.toolTip);
            this.darkThemeHandler.RelayAfterHandleCreated();
        }

        private void OnHandleDestroyed(object? sender, EventArgs e)
        {
            this.toolTipHelper.Reset();
        }
    }
}
