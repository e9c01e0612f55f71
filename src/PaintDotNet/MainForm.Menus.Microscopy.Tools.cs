using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.View.Document;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// The add-on's tool groups, by the namespace of the tool classes.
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

                if (ns == "PaintDotNet.Annotation.Measure")
                {
                    annotationToolbars[1] = group;
                }
                else if (ns == "PaintDotNet.Annotation.Label")
                {
                    annotationToolbars[2] = group;
                }
            }
        }

        this.AppWorkspace.ActiveDocumentWorkspaceChanged += (_, _) =>
        {
            if (toolNumberCanvas is not null)
            {
                toolNumberCanvas.ToolNumberChanged -= OnAnnotationToolNumberChanged;
            }

            toolNumberCanvas = this.AppWorkspace.ActiveDocumentWorkspace?.AnnotationCanvas;

            if (toolNumberCanvas is not null)
            {
                toolNumberCanvas.ToolNumberChanged += OnAnnotationToolNumberChanged;
            }
        };
    }

    /// <summary>
    /// The tool groups that stand for the add-on's toolbars by tool number (1 measuring, 2 labels;
    /// 0 is the pointer, which has none).
    /// </summary>
    private readonly ToolStripMenuItem?[] annotationToolbars = new ToolStripMenuItem?[3];

    private AnnotationCanvas? toolNumberCanvas;

    /// <summary>
    /// A tool asks for another toolbar (the pointer, on a right click, for the kind of the objects
    /// it selected): the measuring or label tools are shown at the pointer, so the next tool can be
    /// chosen from them; with nothing selected (0) the pointer tool is the active one.
    /// </summary>
    private void OnAnnotationToolNumberChanged(object? sender, int toolNumber)
    {
        if (sender is not AnnotationCanvas canvas)
        {
            return;
        }

        if (toolNumber == 0)
        {
            if (canvas.ActiveTool != DrawToolType.Pointer)
            {
                canvas.ActiveTool = DrawToolType.Pointer;
            }
        }
        else if (toolNumber < annotationToolbars.Length && annotationToolbars[toolNumber] is ToolStripMenuItem group)
        {
            group.DropDown.Show(Cursor.Position);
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
