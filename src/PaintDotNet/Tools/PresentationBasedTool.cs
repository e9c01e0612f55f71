using PaintDotNet.Controls;
using PaintDotNet.Tools.Controls;

namespace PaintDotNet.Tools;

/// <summary>
/// A transacted tool whose pointer input and on-canvas handles live in a UI element of its own (a
/// ToolUICanvas) in the canvas's presentation source. The tool makes its UI in
/// OnPresentationSourceInitialized, which runs once the tool is activated, and drops it when it is
/// deactivated.
/// </summary>
internal abstract class PresentationBasedTool<TTool, TChanges>
    : TransactedTool<TTool, TChanges>
    where TTool : PresentationBasedTool<TTool, TChanges>
    where TChanges : TransactedToolChanges<TChanges, TTool>
{
    private ToolUICanvas? ui;

    protected PresentationBasedTool(
        DocumentWorkspace docWorkspace,
        string toolBarImageResName,
        string name,
        string helpText,
        char hotKey,
        bool skipIfActiveOnHotKey,
        ToolBarConfigItems toolBarConfigItems,
        bool hasUI)
        : base(docWorkspace, toolBarImageResName, name, helpText, hotKey, skipIfActiveOnHotKey, toolBarConfigItems, hasUI)
    {
    }

    /// <summary>
    /// The tool's UI element; setting it makes this tool the element's tool (and the old element's
    /// tool null) and puts it in the canvas's visual tree in place of the old one.
    /// </summary>
    protected ToolUICanvas? UI
    {
        get => this.ui;

        set
        {
            ToolUICanvas? oldUI = this.ui;

            if (ReferenceEquals(oldUI, value))
            {
                return;
            }

            if (oldUI is not null)
            {
                if (ReferenceEquals(oldUI.Tool, this))
                {
                    oldUI.Tool = null;
                }

                this.DocumentWorkspace.RemoveToolUI(oldUI);
            }

            this.ui = value;

            if (value is not null)
            {
                value.Tool = this;
                this.DocumentWorkspace.AddToolUI(value);
            }
        }
    }

    /// <summary>
    /// The tool's presentation source is ready: the tool makes its UI here.
    /// </summary>
    protected virtual void OnPresentationSourceInitialized()
    {
    }

    protected override void OnActivated()
    {
        base.OnActivated();
        OnPresentationSourceInitialized();
    }

    /// <summary>
    /// The tool's UI is about to be dropped (the tool is being deactivated).
    /// </summary>
    protected virtual void OnUnloadingUI()
    {
    }

    protected override void OnDeactivated()
    {
        OnUnloadingUI();
        this.UI = null;
        base.OnDeactivated();
    }
}
