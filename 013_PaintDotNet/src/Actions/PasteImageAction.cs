using System;
using PaintDotNet.Clipboard;
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dialogs;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Windows.Forms;

namespace PaintDotNet.Actions;

/// <summary>
/// Pastes an image into the active layer: the given masked bitmap, or else the image the
/// clipboard holds (read through the clipboard's image readers, the program's own masked bitmap
/// first). The pasted pixels cover the mask's integer bounds, the mask becomes the selection, and
/// one history step undoes both. This is a synchronous action.
/// </summary>
/// <remarks>
/// The move tool's paste (MoveTool.BeginPaste, which leaves the pixels floating so they can be
/// moved before they are committed) is not in the build yet; until it is, the pixels are put into
/// the layer at once, where the move tool would put them when its paste is committed unmoved.
/// </remarks>
internal sealed class PasteImageAction
{
    private readonly DocumentWorkspace docWorkspace;
    private readonly IMaskedBitmap? maskedBitmap;

    /// <summary>
    /// With a null <paramref name="maskedBitmap"/> the image is read from the clipboard. A given
    /// bitmap stays the caller's to dispose.
    /// </summary>
    public PasteImageAction(DocumentWorkspace docWorkspace, IMaskedBitmap? maskedBitmap)
    {
        this.docWorkspace = Validate.IsNotNull(docWorkspace);
        this.maskedBitmap = maskedBitmap;
    }

    public static string StaticName => PdnResources.GetString("PasteAction.Name") ?? "Paste";
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuEditPasteIcon").ImageResource;

    /// <summary>
    /// Returns true when the image was pasted and its history step pushed; false when there was
    /// nothing to paste (the user is told so) or the paste failed (the error is shown).
    /// </summary>
    public bool PerformAction()
    {
        IMaskedBitmap? fromClipboard = null;

        try
        {
            using var wc = new WaitCursorChanger(this.docWorkspace);

            IMaskedBitmap? pasted = this.maskedBitmap;

            if (pasted is null)
            {
                PdnClipboard.Instance.OpenAndUseWithRetry(
                    this.docWorkspace,
                    clipTx =>
                    {
                        // A retry reads again, so what an earlier round read is dropped first.
                        DisposableUtil.Free(ref fromClipboard);
                        fromClipboard = clipTx.CreateMaskedBitmapClipboardReader().MaybeGetData();
                    });

                pasted = fromClipboard;
            }

            if (pasted is null)
            {
                MessageBox.Show(
                    this.docWorkspace,
                    PdnResources.GetString("PasteAction.Error.NoImage") ?? "The clipboard does not contain an image.",
                    PdnInfo.BareProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return false;
            }

            return this.docWorkspace.ApplyFunction(new PasteFunction(pasted)) == HistoryFunctionResult.Success;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalNonOomException(ex))
        {
            ExceptionDialog.ShowErrorDialog(this.docWorkspace, ex);
            return false;
        }
        finally
        {
            DisposableUtil.Free(ref fromClipboard);
        }
    }

    /// <summary>
    /// Puts a masked bitmap into the active bitmap layer: the bitmap's top-left pixel goes to the
    /// top-left corner of the mask's integer bounds, only the pixels whose centres lie inside the
    /// mask (and inside the layer) are replaced, and the mask becomes the selection. Returns the
    /// step that undoes the pixels and the selection together; null when the active layer holds
    /// no pixels.
    /// </summary>
    internal sealed class PasteFunction
        : HistoryFunction
    {
        private readonly IMaskedBitmap maskedBitmap;

        public PasteFunction(IMaskedBitmap maskedBitmap)
            : base(ActionFlags.None)
        {
            this.maskedBitmap = Validate.IsNotNull(maskedBitmap);
        }

        protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
        {
            if (historyWorkspace.ActiveLayer is not BitmapLayer layer)
            {
                return null;
            }

            using IBitmap<ColorBgra32> bitmap = this.maskedBitmap.GetBitmap();
            RectInt32 bitmapBounds = new RectInt32(Point2Int32.Zero, bitmap.Size);
            GeometryList mask = this.maskedBitmap.MaskGeometry ?? new GeometryList(bitmapBounds);
            Point2Int32 origin = mask.Bounds.Int32Bound.Location;

            int layerIndex = historyWorkspace.ActiveLayerIndex;
            CompoundHistoryMemento result = new(StaticName, StaticImage);
            result.AddMemento(new BitmapHistoryMemento(StaticName, StaticImage, historyWorkspace, layerIndex));
            result.AddMemento(new SelectionHistoryMemento(StaticName, StaticImage, historyWorkspace));

            EnterCriticalRegion();

            using (historyWorkspace.Selection.UseChangeScope())
            {
                historyWorkspace.Selection.Reset();
                historyWorkspace.Selection.SetContinuation(mask, SelectionCombineMode.Replace);
                historyWorkspace.Selection.CommitContinuation();
            }

            using (IBitmapLock<ColorBgra32> bitmapLock = bitmap.Lock(bitmapBounds, BitmapLockOptions.Read))
            {
                RegionPtr<ColorBgra32> src = bitmapLock.AsRegionPtr();
                RegionPtr<ColorBgra32> dst = layer.Surface.AsRegionPtr().Cast<ColorBgra32>();

                foreach (RectInt32 scan in historyWorkspace.Selection.GetPixelScans(layer.Bounds))
                {
                    // The scan in the bitmap's own coordinates; pixels the bitmap does not cover
                    // stay as they are.
                    RectInt32 srcRect = RectInt32.Intersect(
                        new RectInt32(scan.X - origin.X, scan.Y - origin.Y, scan.Width, scan.Height),
                        bitmapBounds);

                    if (srcRect.IsEmpty)
                    {
                        continue;
                    }

                    RectInt32 dstRect = new RectInt32(srcRect.X + origin.X, srcRect.Y + origin.Y, srcRect.Width, srcRect.Height);
                    src.Slice(srcRect).CopyTo(dst.Slice(dstRect));
                }
            }

            layer.Invalidate();
            return result;
        }
    }
}
