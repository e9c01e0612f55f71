using System.Windows.Forms;

namespace PaintDotNet.Tools;

internal abstract partial class Tool
{
    /// <summary>
    /// Whether the selection's interior is tinted while this tool is active (read as the tool is
    /// activated). Only tools that edit the selection itself tint it.
    /// </summary>
    public virtual bool EnableSelectionTintingValueAtActivate => false;

    /// <summary>
    /// A key went down while the tool is active (the workspace passes it on).
    /// </summary>
    public void PerformKeyDown(KeyEventArgs e)
    {
        if (this.isActive)
        {
            OnKeyDown(e);
        }
    }

    public void PerformKeyUp(KeyEventArgs e)
    {
        if (this.isActive)
        {
            OnKeyUp(e);
        }
    }

    protected virtual void OnKeyDown(KeyEventArgs e)
    {
    }

    protected virtual void OnKeyUp(KeyEventArgs e)
    {
    }

    /// <summary>
    /// One of the tool configuration strip's hot keys was pressed while the tool is active. Returns
    /// true if the tool took it (then the strip does not act on it).
    /// </summary>
    public bool PerformToolConfigStripHotKey(ToolConfigStripHotKey key)
    {
        return this.isActive && OnToolConfigStripHotKey(key);
    }

    protected virtual bool OnToolConfigStripHotKey(ToolConfigStripHotKey key)
    {
        return false;
    }
}
