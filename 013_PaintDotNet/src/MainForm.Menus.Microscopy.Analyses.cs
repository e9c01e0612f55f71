using PaintDotNet.Base.DedicatedAnalysis;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using PaintDotNet.Controls;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// The inclusion ratings and porosity analyses, one item a method, run on the active
    /// document's image at its calibration; the result table is shown in a message box.
    /// </summary>
    partial void AddMicroscopyAnalysisItems(ToolStripItemCollection items)
    {
        ToolStripMenuItem inclusions = new("&Inclusion rating");

        foreach (var (text, create) in DedicatedAnalysisRunner.InclusionMethods)
        {
            inclusions.DropDownItems.Add(new ToolStripMenuItem(text, null, (_, _) => WithActiveDocument(dw =>
                ShowAnalysisResult(text, DedicatedAnalysisRunner.RunInclusions(dw.Document!, GetAnalysisImageName(dw), create(GetMicronsPerPixel(dw)))))));
        }

        ToolStripMenuItem porosity = new("&Porosity");

        foreach (var (text, create) in DedicatedAnalysisRunner.PorosityMethods)
        {
            porosity.DropDownItems.Add(new ToolStripMenuItem(text, null, (_, _) => WithActiveDocument(dw =>
                ShowAnalysisResult(text, DedicatedAnalysisRunner.RunPorosity(dw.Document!, GetAnalysisImageName(dw), create(GetMicronsPerPixel(dw)), new PorosityConfig())))));
        }

        items.Add(inclusions);
        items.Add(porosity);
    }

    private static double GetMicronsPerPixel(DocumentWorkspace dw)
    {
        return AnnotationCanvasInputs.GetMeasureInfo(dw.Document!)[MeasurementUnit.Micron];
    }

    private static string GetAnalysisImageName(DocumentWorkspace dw)
    {
        return dw.FilePath is null ? string.Empty : Path.GetFileName(dw.FilePath);
    }

    private void ShowAnalysisResult(string title, DedicatedAnalysisResultSet resultSet)
    {
        StringBuilder text = new();
        List<string> head = resultSet.getResultSetHead();
        text.AppendLine(string.Join("\t", head));

        foreach (Dictionary<string, object> row in resultSet.getResultSet())
        {
            text.AppendLine(string.Join("\t", head.Select(h => row.TryGetValue(h, out object? value) ? value : string.Empty)));
        }

        MessageBox.Show(this, text.ToString(), title);
    }
}
