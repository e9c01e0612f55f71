using System.Threading;
using System.Windows.Forms;

namespace PaintDotNet.Clipboard;

/// <summary>
/// Where FixClipboardGetDataObjectMethodTransform points a plugin's calls of Clipboard.GetDataObject.
/// The clipboard can only be read from an STA thread, and plugins call it from the rendering
/// threads; there the call runs on an STA thread of its own and the caller waits for it.
/// </summary>
internal static class ClipboardDetours
{
    public static IDataObject? GetDataObject()
    {
        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
        {
            return System.Windows.Forms.Clipboard.GetDataObject();
        }

        IDataObject? result = null;
        Exception? error = null;
        Thread thread = new Thread(() =>
        {
            try
            {
                result = System.Windows.Forms.Clipboard.GetDataObject();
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
