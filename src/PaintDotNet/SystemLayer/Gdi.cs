/*
 * Provides GDI-level helpers for controls that paint with raw device contexts: an immutable font
 * description, solid-color rectangle fills, a paint context passed to painting code, and a control
 * base class. GdiPaintControl creates a GdiPaintHandler in its constructor, lets it see every
 * window message first, and lets it call back through IGdiPaintHost. Subclasses reach painting
 * through OnBeforeGdiPaint and OnGdiPaint, receiving a GdiPaintContext that wraps the HDC and the
 * update rectangle. The control records the thread that created it, so CheckAccess and
 * VerifyAccess can reject other threads.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Drawing;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    using Windows = TerraFX.Interop.Windows.Windows;
    /// <summary>
    /// Immutable after construction: only the constructor assigns the private setters. faceName
    /// must not be null, and Size is stored without any range check.
    /// </summary>
    internal sealed class GdiFontParameters
    {
        public string FaceName { get; private set; }

        public float Size { get; private set; }

        public bool IsBold { get; private set; }

        public bool IsItalic { get; private set; }

        public bool IsUnderline { get; private set; }

        public bool IsStrikethrough { get; private set; }

        internal GdiFontParameters(
            string faceName,
            float size,
            bool isBold,
            bool isItalic,
            bool isUnderline,
            bool isStrikethrough)
        {
            Validate.IsNotNull(faceName, nameof(faceName));

            this.FaceName = faceName;
            this.Size = size;
            this.IsBold = isBold;
            this.IsItalic = isItalic;
            this.IsUnderline = isUnderline;
            this.IsStrikethrough = isStrikethrough;
        }
    }

    internal static class GdiPaint
    {
        public static void ClearRect(IntPtr hdc, RectInt32 rect)
        {
            ClearRect((HDC)hdc, WindowsUtil.ConvertToRECT(rect));
        }

        /// <summary>
        /// The brush is selected out again before DeleteObject, because a GDI object should not be
        /// deleted while it is selected into a device context. COLORREF 0 fills the rectangle with
        /// black.
        /// </summary>
        private static unsafe void ClearRect(HDC hdc, RECT rc)
        {
            HBRUSH hBrush = Windows.CreateSolidBrush((COLORREF)0u);
            HGDIOBJ hOldObject = Windows.SelectObject(hdc, (HGDIOBJ)hBrush);
            Windows.FillRect(hdc, &rc, hBrush);
            Windows.SelectObject(hdc, hOldObject);
            Windows.DeleteObject((HGDIOBJ)hBrush);
        }

        public static void ClearRect(IntPtr hdc, RectInt32 rect, ColorBgr24 color)
        {
            ClearRect((HDC)hdc, WindowsUtil.ConvertToRECT(rect), color.Bgr);
        }

        private static unsafe void ClearRect(HDC hdc, RECT rc, uint color)
        {
            HBRUSH hBrush = Windows.CreateSolidBrush((COLORREF)color);
            HGDIOBJ hOldObject = Windows.SelectObject(hdc, (HGDIOBJ)hBrush);
            Windows.FillRect(hdc, &rc, hBrush);
            Windows.SelectObject(hdc, hOldObject);
            Windows.DeleteObject((HGDIOBJ)hBrush);
        }
    }

    internal sealed class GdiPaintContext
        : Disposable,
        IDeviceContext
    {
        /// <summary>
        /// Counts GetHdc calls that have not yet been matched by ReleaseHdc. This class never
        /// creates or releases the HDC itself.
        /// </summary>
        private int getHdcCount;

        public GdiPaintContext(
            HDC hdc,
            RectInt32 updateRect)
        {
            // A zero HDC is rejected here, so Hdc is always a non-zero handle.
            Validate.IsNotZero((nint)hdc, nameof(hdc));
            this.Hdc = hdc;
            this.UpdateRect = updateRect;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public HDC Hdc { get; private set; }

        public RectInt32 UpdateRect { get; private set; }

        IntPtr IDeviceContext.GetHdc()
        {
            ++getHdcCount;
            return (nint)this.Hdc;
        }

        /// <summary>
        /// Calls must pair with GetHdc. For example, after two GetHdc calls, two ReleaseHdc calls
        /// bring the count back to 0, and a third throws InvalidOperationException.
        /// </summary>
        void IDeviceContext.ReleaseHdc()
        {
            if (getHdcCount == 0)
            {
                throw new InvalidOperationException();
            }

            --getHdcCount;
        }
    }

    internal abstract class GdiPaintControl
        : System.Windows.Forms.Control,
        PaintDotNet.Threading.IThreadAffinitizedObject,
        IGdiPaintHost,
        IIsDisposed
    {
        private int mtid;
        private GdiPaintHandler? gdiPaintHandler;

        bool IIsDisposed.IsDisposed => base.IsDisposed;

        internal void AmendExceptionMessage(Exception? ex)
        {
            if (ex is null)
            {
                return;
            }

            // For example, the message "Bad state" from a control of runtime type PaintDotNet.Foo
            // becomes "Bad state (PaintDotNet.Foo)". base.GetType() still returns the derived
            // runtime type.
            string amendedMessage = ex.Message + " (" + base.GetType().FullName + ")";
            ExceptionUtil.SetMessage(ex, amendedMessage);
        }

        public bool CheckAccess()
        {
            return System.Threading.Thread.CurrentThread.ManagedThreadId == this.mtid;
        }

        public void VerifyAccess()
        {
            if (!this.CheckAccess())
            {
                ExceptionUtil.ThrowInvalidOperationException("The object may not be accessed from this thread");
            }
        }

        public bool IsBuffered
        {
            get => this.gdiPaintHandler.IsBuffered;

            set => this.gdiPaintHandler.IsBuffered = value;
        }

        protected bool ShowRepaints
        {
            get => this.gdiPaintHandler.ShowRepaints;

            set => this.gdiPaintHandler.ShowRepaints = value;
        }

        protected GdiPaintControl()
        {
            // A derived type whose namespace does not start with "PaintDotNet" (ordinal,
            // case-sensitive) cannot be constructed. The check runs before the thread id and the
            // handler are set up.
            if (!base.GetType().Namespace.StartsWith("PaintDotNet", StringComparison.Ordinal))
            {
                throw new UnauthorizedAccessException();
            }

            this.mtid = System.Threading.Thread.CurrentThread.ManagedThreadId;
            this.gdiPaintHandler = new GdiPaintHandler(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.gdiPaintHandler, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// The handler learns about the new handle before base.OnHandleCreated raises HandleCreated
        /// for other listeners.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            this.gdiPaintHandler.RelayHandleCreated(e);

            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Sealed so subclasses cannot override it; the hooks left for them are OnBeforeGdiPaint
        /// and OnGdiPaint.
        /// </summary>
        protected sealed override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected sealed override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
        }

        protected virtual void OnBeforeGdiPaint(RectInt32 updateRect, ref bool cancel)
        {
        }

        protected virtual void OnGdiPaint(GdiPaintContext ctx)
        {
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The handler sees every message first. If it reports the message as handled,
            // base.WndProc is skipped. If the handler is null, every message goes to base.
            if (!(this.gdiPaintHandler is null) && this.gdiPaintHandler.RelayWndProc(ref m))
            {
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// These explicit IGdiPaintHost members let the handler reach protected or base Control
        /// members without making them public on the control.
        /// </summary>
        void IGdiPaintHost.SetStyle(System.Windows.Forms.ControlStyles style, bool value)
        {
            base.SetStyle(style, value);
        }

        void IGdiPaintHost.OnBeforeGdiPaint(RectInt32 updateRect, ref bool cancel)
        {
            OnBeforeGdiPaint(updateRect, ref cancel);
        }

        void IGdiPaintHost.OnGdiPaint(GdiPaintContext ctx)
        {
            OnGdiPaint(ctx);
        }

        void IGdiPaintHost.Invalidate(bool includeChildren)
        {
            base.Invalidate(includeChildren);
        }

        bool IGdiPaintHost.IsHandleCreated => base.IsHandleCreated;

        nint IGdiPaintHost.Handle => base.Handle;

        Size IGdiPaintHost.ClientSize => base.ClientSize;
    }
}
