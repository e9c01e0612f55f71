using PaintDotNet.Tools;
using System;

namespace PaintDotNet;

/// <summary>
/// The arguments of ToolClickedEventHandler: the tool whose button was clicked.
/// </summary>
internal sealed class ToolClickedEventArgs
    : EventArgs
{
    public ToolClickedEventArgs(ToolInfo toolInfo)
    {
        this.ToolInfo = toolInfo;
    }

    public ToolInfo ToolInfo { get; }
}
