namespace PaintDotNet.AppModel;

/// <summary>
/// The program's visual styling: that of the area around the canvas and that of the checkerboard.
/// Implemented only by the program itself.
/// </summary>
public interface IVisualStylingService
    : ICanvasVisualStyling,
      ICheckerboardVisualStyling,
      IInternalImpl
{
    ICanvasVisualStyling Canvas { get; }

    ICheckerboardVisualStyling Checkerboard { get; }
}
