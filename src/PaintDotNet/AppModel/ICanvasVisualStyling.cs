using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.AppModel;

/// <summary>
/// How the area around the canvas looks; <see cref="Changed"/> is raised when the settings or
/// theme that decide it change.
/// </summary>
public interface ICanvasVisualStyling
{
    /// <summary>
    /// The colour of the workspace around the canvas.
    /// </summary>
    SrgbColor BackgroundColor { get; }

    event EventHandler Changed;
}
