using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.View.Document;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// The add-on's tool groups, by the namespace of the tool classes (part 024's folders).
    /// </summary>
    private static readonly (string Namespace, string Text)[] annotationToolGroups =
    [
        ("PaintDotNet.Annotation.Label", "&Labels"),
        ("PaintDotNet.Annotation.Measure", "&Measuring"),
        ("PaintDotNet.Annotation.FieldView", "&Field of view"),
        ("PaintDotNet.Annotation.ImageCollect", "Image &collection and stitching"),
        ("PaintDotNet.Annotation.DedicatedAnalysis", "&Inclusions"),
        ("PaintDotNet.Annotation.Other", "&Binary edits"),
        ("PaintDotNet.Annotation.PhysicalPhaseAction", "&Phase regions"),
    ];

    /// <summary>
    /// The pointer, then one submenu for each group with one item for each tool type that has a
    /// tool class; an item makes its tool the active one of the active document's canvas.
    /// </summary>
    partial void AddMicroscopyToolItems(ToolStripItemCollection items)
    {
        items.Add(AnnotationToolItem(DrawToolType.Pointer));

        foreach (var (ns, text) in annotationToolGroups)
        {
            ToolStripMenuItem group = new(text);

            foreach (DrawToolType tool in System.Enum.GetValues<DrawToolType>())
            {
                if (tool != DrawToolType.Pointer && AnnotationCanvas.GetToolClass(tool)?.Namespace == ns)
                {
                    group.DropDownItems.Add(AnnotationToolItem(tool));
                }
            }

            if (group.DropDownItems.Count > 0)
            {
                // The active document's tool is checked.
                group.DropDownOpening += (_, _) =>
                {
                    DrawToolType? active = this.AppWorkspace.ActiveDocumentWorkspace?.AnnotationCanvas.ActiveTool;

                    foreach (ToolStripMenuItem item in group.DropDownItems)
                    {
                        item.Checked = Equals(item.Tag, active);
                    }
                };
                items.Add(group);
            }
        }
    }

    private ToolStripMenuItem AnnotationToolItem(DrawToolType tool)
    {
        // MeasureThreePointAngle is shown as "Measure three point angle".
        string text = Regex.Replace(tool.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        text = text[0] + text[1..].ToLowerInvariant();
        ToolStripMenuItem item = new(text) { Tag = tool };
        item.Click += (_, _) => WithActiveDocument(dw =>
        {
            dw.AnnotationCanvas.ActiveTool = tool;
            dw.AnnotationCanvas.Focus();
        });
        return item;
    }
}
