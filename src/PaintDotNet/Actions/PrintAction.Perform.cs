using PaintDotNet.Controls;
using DebugLevel = PaintDotNet.Direct2D.DebugLevel;
using PaintDotNet.Direct2D1;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics;

namespace PaintDotNet.Actions;

internal sealed partial class PrintAction
{
    /// <summary>
    /// Renders the flattened document for the printer (colour-managed onto white, by
    /// CreatePrintImage) into a temporary PNG file and hands that file to the system's print verb.
    /// The file is deleted in the background once the print process has exited. Printing changes
    /// nothing in the document, so there is no memento.
    /// </summary>
    protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
    {
        Document document = docWorkspace.Document.NotNull("docWorkspace.Document");

        // The composite is converted to BGRA32 in the document's own colour profile, the context
        // CreatePrintImage tags the image with.
        using ICompositeBitmapSource<ColorRgba128Float> composite = document.CreateCompositeSource();
        PrintJobState state = new()
        {
            docWorkspace = docWorkspace,
            tempPath = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), ".png")),
            docSourceBgra32 = composite.CreateColorTransformer<ColorBgra32>(composite.ColorProfile)
        };

        try
        {
            using (IBitmap bitmap = WIC.ImagingFactory.CreateBitmap(document.Width, document.Height, PixelFormats.Pbgra32))
            {
                using (IDirect2DFactory d2dFactory = D2D1.CreateFactory7(FactoryType.SingleThreaded, new FactoryOptions(DebugLevel.None)))
                using (IDeviceContext deviceContext = d2dFactory.CreateBitmapDeviceContext(bitmap))
                {
                    deviceContext.BeginDraw();

                    using (IDeviceImage printImage = state.CreatePrintImage(deviceContext))
                    {
                        deviceContext.DrawImage(printImage);
                    }

                    deviceContext.EndDraw();
                }

                using FileStream stream = new(state.tempPath, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
                using IBitmapEncoder encoder = WIC.ImagingFactory.CreateEncoder(stream, ContainerFormats.Png, null);
                using IBitmapFrameEncode frame = encoder.CreateNewFrame();
                frame.SetSize(new SizeInt32(document.Width, document.Height));
                frame.WriteSource(bitmap);
                frame.Commit();
                encoder.Commit();
            }
        }
        finally
        {
            state.docSourceBgra32.Dispose();
        }

        Process? process = Process.Start(new ProcessStartInfo(state.tempPath)
        {
            UseShellExecute = true,
            Verb = "print"
        });

        // Without a process to wait for (the print handler ran in one already open), the file is
        // left to the temporary folder.
        if (process is not null)
        {
            state.process = process;
            _ = Task.Run(state.WaitForPrintAndDeleteTempFile);
        }

        return null;
    }
}
