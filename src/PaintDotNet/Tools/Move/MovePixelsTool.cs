/*
 * Defines the pixel-moving form of the move tool and picks the undo-history name for a change
 * between two tool states. Changes to rendering quality, interpolation or gamma take precedence.
 * Otherwise the name follows the transform's editing mode.
 */
using System.Collections.Generic;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Text;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.Tools.Controls;

namespace PaintDotNet.Tools.Move;

/// <summary>
/// Passes the icon, the localized name and help text, the 'm' shortcut and the gamma and resampling
/// toolbar items to MoveTool, along with the two boolean arguments as given.
/// </summary>
internal sealed class MovePixelsTool(DocumentWorkspace docWorkspace) : MoveTool(
    docWorkspace,
    "Icons.MoveToolIcon",
    PdnResources.GetString("MoveTool.Name"),
    PdnResources.GetString("MoveTool.HelpText"),
    'm',
    false,
    ToolBarConfigItems.GammaMode | ToolBarConfigItems.Resampling,
    true)
{
    /// <summary>
    /// Adds no settings of its own, so the drawing settings are exactly those of the base tool.
    /// </summary>
    protected override IEnumerable<Setting> OnGetDrawingSettings()
    {
        return base.OnGetDrawingSettings();
    }

    /// <summary>
    /// Setting changes are only compared when both states exist, and a name built from them
    /// overrides the editing-mode name below.
    /// </summary>
    protected override string? OnGetHistoryMementoNameForChanges(MoveToolChanges? oldChanges, MoveToolChanges? newChanges)
    {
        string toolName = Name;

        string? result = null;

        // Each differing setting is passed to FoldHistoryMementoName together with the result so
        // far, so several changed settings all take part in one name.
        if (oldChanges is not null && newChanges is not null)
        {
            if (oldChanges.SelectionRenderingQuality != newChanges.SelectionRenderingQuality)
            {
                result = FoldHistoryMementoName(result, toolName, PdnResources.GetString("TransactedTool.Changed.SelectionRenderingQuality.HistoryMementoName"));
            }

            if (oldChanges.InterpolationMode != newChanges.InterpolationMode)
            {
                result = FoldHistoryMementoName(result, toolName, PdnResources.GetString("TransactedTool.Changed.MoveToolInterpolationMode.HistoryMementoName"));
            }

            if (oldChanges.GammaMode != newChanges.GammaMode)
            {
                result = FoldHistoryMementoName(result, toolName, PdnResources.GetString("TransactedTool.Changed.GammaMode.HistoryMementoName"));
            }
        }

        if (result is null)
        {
            // With no setting change, the newer state's editing mode decides the name, using
            // oldChanges only when newChanges is null; None and Custom both give the plain tool
            // name.
            switch ((newChanges ?? oldChanges.NotNull("oldChanges")).EditingMode)
            {
                case TransformEditingMode.None:
                case TransformEditingMode.Custom:
                    result = Name;
                    break;

                case TransformEditingMode.MoveRotationAnchor:
                    result = PdnResources.GetString("MoveSelectionTool.HistoryMemento.MoveRotationAnchor");
                    break;

                case TransformEditingMode.Rotate:
                    result = PdnResources.GetString("MoveTool.HistoryMemento.Rotate");
                    break;

                case TransformEditingMode.Scale:
                    result = PdnResources.GetString("MoveTool.HistoryMemento.Scale");
                    break;

                case TransformEditingMode.Translate:
                    result = PdnResources.GetString("MoveTool.HistoryMemento.Translate");
                    break;

                // Any other enum value is reported as an internal error rather than given a
                // default name.
                default:
                    throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(newChanges.NotNull("newChanges").EditingMode, "newChanges.EditingMode"));
            }
        }

        // Falls back to the tool name if no branch produced one.
        return result ?? toolName;
    }
}
