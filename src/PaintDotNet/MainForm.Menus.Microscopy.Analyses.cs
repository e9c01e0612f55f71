using PaintDotNet.Annotation;
using PaintDotNet.Annotation.DedicatedAnalysis;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.DedicatedAnalysis;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using PaintDotNet.Base.Functionodel;
using PaintDotNet.Controls;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// The inclusion ratings and porosity analyses, one item a method, run on the active
    /// document's image (in the recognition areas drawn over it, or the whole image) at its
    /// calibration; the inclusions or pores found are drawn over the document (where the
    /// inclusion tools take them up) and the result table is shown in a message box, which offers
    /// to save it as an Excel workbook (OfficeFileHandleHelper, through Office); the last
    /// analysis's Word report is written from its own item.
    /// </summary>
    partial void AddMicroscopyAnalysisItems(ToolStripItemCollection items)
    {
        ToolStripMenuItem inclusions = new("&Inclusion rating");

        foreach (var (text, create) in DedicatedAnalysisRunner.InclusionMethods)
        {
            inclusions.DropDownItems.Add(new ToolStripMenuItem(text, null, (_, _) => WithActiveDocument(dw =>
            {
                var method = create(GetMicronsPerPixel(dw));
                DedicatedAnalysisResultSet resultSet = DedicatedAnalysisRunner.RunInclusions(dw.Document!, dw.AnnotationCanvas.GraphicsList, GetAnalysisImageName(dw), method, out var found);
                ToolInclusionSelect.CleanAndDrawInclusionAll(dw.AnnotationCanvas, found, false, false, method.is_full);
                lastAnalysis = ("Inclusions", text, dw, resultSet);
                ShowAnalysisResult(text, GetAnalysisImageName(dw), resultSet);
            })));
        }

        ToolStripMenuItem porosity = new("&Porosity");

        foreach (var (text, create) in DedicatedAnalysisRunner.PorosityMethods)
        {
            porosity.DropDownItems.Add(new ToolStripMenuItem(text, null, (_, _) => WithActiveDocument(dw =>
            {
                DedicatedAnalysisResultSet resultSet = DedicatedAnalysisRunner.RunPorosity(dw.Document!, dw.AnnotationCanvas.GraphicsList, GetAnalysisImageName(dw), create(GetMicronsPerPixel(dw)), new PorosityConfig(), out var pores);
                ShowPores(dw, pores);
                lastAnalysis = ("Porosity", text, dw, resultSet);
                ShowAnalysisResult(text, GetAnalysisImageName(dw), resultSet);
            })));
        }

        items.Add(inclusions);
        items.Add(porosity);
        items.Add(new ToolStripMenuItem("Analysis &report (Word)...", null, (_, _) => CreateAnalysisReport()));
        items.Add(new ToolStripSeparator());
        items.Add(new ToolStripMenuItem("Pack acquired &images...", null, (_, _) => PackAcquisitionImages()));
    }

    /// <summary>
    /// The last analysis run from the menu: its settings' kind, its title, its document and its result.
    /// </summary>
    private (string Kind, string Title, DocumentWorkspace Workspace, DedicatedAnalysisResultSet ResultSet)? lastAnalysis;

    /// <summary>
    /// The Word report of the last analysis, with the document's image, by the report's settings
    /// of its kind (AnalyzeSettingModel: the Word template, beside it the formula workbook, the
    /// save folder and the inspection's details); the settings' file is named where they are unset.
    /// </summary>
    private void CreateAnalysisReport()
    {
        if (lastAnalysis is not (var kind, var title, var dw, var resultSet) || dw.IsDisposed || dw.Document is null)
        {
            MessageBox.Show(this, "Run an inclusion rating or a porosity analysis first.", "Analysis report");
            return;
        }

        AnalyzeSettingModel settings = AnnotationCanvasInputs.LoadOrCreate<AnalyzeSettingModel>("AnalyzeSetting", kind);

        if (!File.Exists(settings.modulePath) || !Directory.Exists(settings.savePath))
        {
            MessageBox.Show(this, "Set the report's Word template (modulePath) and save folder (savePath) in " + AnnotationCanvasInputs.GetSettingsPath("AnalyzeSetting", kind), title);
            return;
        }

        try
        {
            using Surface composite = dw.Document.CreateCompositeSurface();
            using Bitmap image = composite.CreateAliasedBitmap();
            DedicatedAnalysisRunner.CreateReport(settings, title, GetAnalysisImageName(dw), resultSet, [image], GetMicronsPerPixel(dw), dw.AnnotationCanvas.GainMultiple);
            MessageBox.Show(this, "The report was written to " + settings.savePath, title);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, "The report could not be written (Word and Excel are needed): " + ex.Message, title);
        }
    }

    /// <summary>
    /// Packs the images of a folder (an acquisition, such as a Z scan) into one package
    /// (ZipHandleHelper.CompressedZipPackage, which reports its own failures).
    /// </summary>
    private void PackAcquisitionImages()
    {
        using FolderBrowserDialog dialog = new();

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            string? package = ZipHandleHelper.CompressedZipPackage(dialog.SelectedPath);

            if (!string.IsNullOrEmpty(package))
            {
                MessageBox.Show(this, package, "Pack acquired images");
            }
        }
    }

    /// <summary>
    /// The pores found, drawn over the document in place of those of an earlier analysis.
    /// </summary>
    private static void ShowPores(DocumentWorkspace dw, List<Porositys> pores)
    {
        GraphicsList list = dw.AnnotationCanvas.GraphicsList;

        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i] is PorosityDrawObject)
            {
                list.RemoveAt(i);
            }
        }

        foreach (Porositys pore in pores)
        {
            list.Add(new PorosityDrawObject(dw.AnnotationCanvas, pore));
        }

        dw.AnnotationCanvas.Refresh();
    }

    private static double GetMicronsPerPixel(DocumentWorkspace dw)
    {
        return AnnotationCanvasInputs.GetMeasureInfo(dw.Document!)[MeasurementUnit.Micron];
    }

    private static string GetAnalysisImageName(DocumentWorkspace dw)
    {
        return dw.FilePath is null ? string.Empty : Path.GetFileName(dw.FilePath);
    }

    private void ShowAnalysisResult(string title, string imageName, DedicatedAnalysisResultSet resultSet)
    {
        StringBuilder text = new();
        List<string> head = resultSet.getResultSetHead();
        text.AppendLine(string.Join("\t", head));

        foreach (Dictionary<string, object> row in resultSet.getResultSet())
        {
            text.AppendLine(string.Join("\t", head.Select(h => row.TryGetValue(h, out object? value) ? value : string.Empty)));
        }

        text.AppendLine();
        text.Append("Save the result as an Excel workbook?");

        if (MessageBox.Show(this, text.ToString(), title, MessageBoxButtons.YesNo) != DialogResult.Yes)
        {
            return;
        }

        using SaveFileDialog dialog = new() { Filter = "Excel workbook (*.xlsx)|*.xlsx", FileName = title.Replace('/', ' ').Replace(':', ' ') + ".xlsx" };

        if (dialog.ShowDialog(this) == DialogResult.OK
            && !OfficeFileHandleHelper.SaveTempDataToExcel(dialog.FileName, [DedicatedAnalysisRunner.ToExportModel(title, imageName, resultSet)]))
        {
            MessageBox.Show(this, "The workbook could not be written (Excel is needed).", title);
        }
    }
}
