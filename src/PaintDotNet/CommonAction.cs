/*
 * Names for common commands, from file operations through to toggling rulers and grid.
 */
namespace PaintDotNet;

internal enum CommonAction
{
    New,
    Open,
    Save,
    SaveAll,
    Print,
    Cut,
    Copy,
    Paste,
    CropToSelection,
    Deselect,
    Undo,
    Redo,
    ToggleRulers,
    ToggleGrid
}
