/*
 * Builds the image a print job renders and cleans up after the job. CreatePrintImage chains
 * Direct2D effects: the document bitmap is tagged with the document's color profile, converted to
 * linear scRGB, premultiplied, composited over white, and converted to sRGB. PrintJobState holds
 * the workspace, source bitmap, temp file path and process for one job.
 * WaitForPrintAndDeleteTempFile blocks until that process exits and then deletes the temp file.
 */
using PaintDotNet.Controls;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IO;
using PaintDotNet.Rendering;
using System.Diagnostics;

namespace PaintDotNet.Actions
{
    internal sealed partial class PrintAction
        : DocumentWorkspaceAction
    {
        public PrintAction()
            : base(ActionFlags.KeepToolActive)
        {
        }

        /// <summary>
        /// Its fields are assigned outside this class. Set process and tempPath before calling
        /// WaitForPrintAndDeleteTempFile, and docWorkspace and docSourceBgra32 before calling
        /// CreatePrintImage.
        /// </summary>
        private sealed class PrintJobState
        {
            public DocumentWorkspace docWorkspace;
            public string tempPath;
            public IBitmapSource<ColorBgra32> docSourceBgra32;
            public Process process;
            internal IDeviceImage CreatePrintImage(IDeviceContext deviceContext)
            {
                // Float32 buffers stop scRGB intermediates, which can fall outside 0 to 1, from
                // being clamped or rounded between effects.
                deviceContext.EffectBufferPrecision = BufferPrecision.Float32;
                using (IColorProfile ccDoc = docWorkspace.Document.GetColorProfile())
                {
                    using (var dccDoc = deviceContext.CreateColorContext(ccDoc))
                    {
                        using (var docImage = deviceContext.CreateImageFromBitmap(docSourceBgra32, dccDoc, BitmapImageOptions.Premultiplied | BitmapImageOptions.Prepared))
                        {
                            using (var dccScRGB = deviceContext.CreateColorContext(DeviceColorSpace.ScRgb))
                            {
                                // ColorManagement: docImage -> scRGB
                                using (var managedImage1 = new ColorManagementEffect(
                                    deviceContext,
                                    docImage,
                                    docImage.ColorContext,
                                    dccScRGB,
                                    ColorManagementAlphaMode.Straight,
                                    ColorManagementQuality.Best))
                                {
                                    // Premultiply because the Composite effect doesn't support straight alpha
                                    using (var premulImage1 = new PremultiplyEffect(deviceContext, managedImage1))
                                    {
                                        // Render on top of a white background to match what the printer will do
                                        using (var whiteBackground = new FloodEffect2(deviceContext, LinearColors.White, FloodAlphaMode2.Premultiplied))
                                        {
                                            // White is the destination and the document is the
                                            // source, so transparent pixels print white and
                                            // partial alpha blends toward white.
                                            using (var compositeImage = new CompositeEffect(deviceContext, whiteBackground, premulImage1, CompositeMode.SourceOver))
                                            {
                                                using (var dccSRGB = deviceContext.CreateColorContext(DeviceColorSpace.SRgb))
                                                {
                                                    // ColorManagement: scRGB -> sRGB
                                                    return new ColorManagementEffect(
                                                        deviceContext,
                                                        compositeImage,
                                                        dccScRGB,
                                                        dccSRGB,
                                                        ColorManagementAlphaMode.Straight,
                                                        ColorManagementQuality.Best);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            internal void WaitForPrintAndDeleteTempFile()
            {
                // Blocks the calling thread with no timeout, so the temp file stays in place for
                // the whole life of the process.
                process.WaitForExit();
                // The delete result is discarded, so a file that cannot be deleted is left behind
                // without error.
                _ = FileSystem.TryDeleteFile(tempPath);
            }
        }
    }
}
