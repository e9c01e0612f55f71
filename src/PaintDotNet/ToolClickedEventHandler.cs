/*
 * Handler signature for tool-clicked events carrying ToolClickedEventArgs.
 */
using PaintDotNet.Tools;

namespace PaintDotNet;

internal delegate void ToolClickedEventHandler(object sender, ToolClickedEventArgs e);
