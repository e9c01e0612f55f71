using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PaintDotNet.Clipboard;

/// <summary>
/// Where the plugins' clipboard reads are pointed (FixClipboardGetDataObjectMethodTransform, and
/// TRsPasteFrameShim's rewritten GetImageFromClipboard). The clipboard can only be read from an STA
/// thread, and plugins read it from the rendering threads; there the read runs on an STA thread
/// of its own and the caller waits for it.
/// </summary>
internal static class ClipboardDetours
{
    public static IDataObject? GetDataObject()
    {
        return RunOnStaThread(System.Windows.Forms.Clipboard.GetDataObject);
    }

    /// <summary>
    /// The clipboard's image as a bitmap, or null when it holds none. The plugin passes itself
    /// (plugin), which the read does not need.
    /// </summary>
    public static Bitmap? TryGetClipboardBitmap(object plugin)
    {
        return RunOnStaThread(() =>
            System.Windows.Forms.Clipboard.ContainsImage()
                ? System.Windows.Forms.Clipboard.GetImage() as Bitmap
                : null);
    }

    private static T? RunOnStaThread<T>(Func<T?> func)
        where T : class
    {
        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
        {
            return func();
        }

        T? result = null;
        Exception? error = null;
        Thread thread = new Thread(() =>
        {
            try
            {
                result = func();
            }
            catch (Exception ex)
            {
                error = ex;
            }
        });
        thread.Name = nameof(ClipboardDetours);
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        thread.Join();

        if (error is not null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(error);
        }

        return result;
    }
}
