using PaintDotNet.Rendering;
using System.Windows.Forms;

namespace PaintDotNet.Gdi;

/// <summary>
/// A control that paints with GDI: each paint hands OnGdiPaint the device context and the update
/// rectangle (after OnBeforeGdiPaint, which may cancel it), and printing (WM_PRINTCLIENT) hands
/// them to OnGdiPrint. The control paints all of the update rectangle, so no background is erased
/// first; with DoubleBufferedGdiPaint it paints into an off-screen buffer that is then copied to
/// the screen in one piece. Subclasses release their resources in OnDispose.
/// </summary>
public abstract class GdiControl
    : Control
{
    private readonly int ownerThreadId = Environment.CurrentManagedThreadId;

    protected GdiControl()
    {
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
    }

    /// <summary>
    /// Whether the calling thread is the one that made the control (the only one that may use it).
    /// </summary>
    public bool CheckAccess() => Environment.CurrentManagedThreadId == this.ownerThreadId;

    /// <summary>
    /// Appends the control's type name to the message of an exception that escapes one of its
    /// handlers, so that the report shows which control raised it; the exception is then rethrown
    /// by the caller.
    /// </summary>
    internal void AmendExceptionMessage(Exception? ex)
    {
        if (ex is null)
        {
            return;
        }

        ExceptionUtil.SetMessage(ex, ex.Message + " (" + GetType().FullName + ")");
    }

    public void VerifyAccess()
    {
        if (!CheckAccess())
        {
            throw new InvalidOperationException($"{GetType().Name} is used from a thread other than the one that made it");
        }
    }

    /// <summary>
    /// Paints through an off-screen buffer, so that the screen never shows a half-painted frame.
    /// </summary>
    protected bool DoubleBufferedGdiPaint
    {
        get => GetStyle(ControlStyles.OptimizedDoubleBuffer);
        set => SetStyle(ControlStyles.OptimizedDoubleBuffer, value);
    }

    protected sealed override void OnPaintBackground(PaintEventArgs e)
    {
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        RectInt32 updateRect = e.ClipRectangle;
        bool cancel = false;
        OnBeforeGdiPaint(updateRect, ref cancel);

        if (!cancel && updateRect.Width > 0 && updateRect.Height > 0)
        {
            nint hdc = e.Graphics.GetHdc();

            try
            {
                using GdiPaintContext ctx = new(hdc, updateRect);
                OnGdiPaint(ctx);
            }
            finally
            {
                e.Graphics.ReleaseHdc(hdc);
            }
        }

        base.OnPaint(e);
    }

    protected override void OnPrint(PaintEventArgs e)
    {
        nint hdc = e.Graphics.GetHdc();

        try
        {
            using GdiPaintContext ctx = new(hdc, e.ClipRectangle);
            OnGdiPrint(ctx);
        }
        finally
        {
            e.Graphics.ReleaseHdc(hdc);
        }
    }

    /// <summary>
    /// Called before each paint; setting cancel skips it.
    /// </summary>
    protected virtual void OnBeforeGdiPaint(RectInt32 updateRect, ref bool cancel)
    {
    }

    protected virtual void OnGdiPaint(IGdiPaintContext ctx)
    {
    }

    /// <summary>
    /// Printing draws what painting draws, unless a subclass draws it otherwise.
    /// </summary>
    private protected virtual void OnGdiPrint(IGdiPaintContext ctx)
    {
        OnGdiPaint(ctx);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        OnHandleCreatedInternal();
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
        OnHandleDestroyedInternal();
        base.OnHandleDestroyed(e);
    }

    /// <summary>
    /// The library's own handle work runs first; a subclass reacts in OnHandleCreated().
    /// </summary>
    private protected virtual void OnHandleCreatedInternal()
    {
        OnHandleCreated();
    }

    /// <summary>
    /// A subclass lets go of what it tied to the handle in OnHandleDestroyed(), before the
    /// library's own handle work.
    /// </summary>
    private protected virtual void OnHandleDestroyedInternal()
    {
        OnHandleDestroyed();
    }

    /// <summary>
    /// Runs once the window handle exists.
    /// </summary>
    protected virtual void OnHandleCreated()
    {
    }

    /// <summary>
    /// Runs while the window handle still exists, just before it is destroyed.
    /// </summary>
    protected virtual void OnHandleDestroyed()
    {
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            DisposeInternal(disposing);
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    private protected virtual void DisposeInternal(bool disposing)
    {
        OnDispose(disposing);
    }

    /// <summary>
    /// Releases the subclass's resources; disposing is false on the finalizer's path.
    /// </summary>
    protected virtual void OnDispose(bool disposing)
    {
    }
}
