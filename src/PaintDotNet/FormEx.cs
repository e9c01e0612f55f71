/*
 * Customizes a WinForms form's frame and non-client behavior through Win32 and DWM calls on the
 * container's handle, and relays window events to subscribers. Frame extension into the client
 * area goes through DWM with bounded retries. When the top-frame flag or the container's size
 * changes, Windows is made to recalculate the non-client area by re-applying the window's own
 * rectangle with SWP_FRAMECHANGED. Size-driven requests are coalesced and posted to the
 * synchronization context captured at construction, so the instance must be created on a thread
 * that has one. WM_NCHITTEST can be routed through a message filter, and a WM_NCACTIVATE helper
 * keeps popups and the form in the same active state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PaintDotNet.Composition;
using PaintDotNet.Diagnostics;
using PaintDotNet.HighDpi;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using IFormSite = PaintDotNet.SystemLayer.IFormSite;
using IMessageFilter = System.Windows.Forms.IMessageFilter;
using RealParentWndProcDelegate = PaintDotNet.SystemLayer.RealParentWndProcDelegate;
using TitleBarInfo = PaintDotNet.SystemLayer.TitleBarInfo;
using PaintDotNet.Interop;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet;

/// <summary>
/// Provides all kinds of customization on Form rendering/behavior.
/// </summary>
internal sealed partial class FormEx
    : Component
{
    /// <summary>
    /// Validation runs in two stages, so formSite.Container is read only after formSite itself is
    /// known to be non-null. The SizeChanged subscription is what drives the queued non-client
    /// recalculation.
    /// </summary>
    public FormEx(
        IFormSite formSite,
        RealParentWndProcDelegate realParentWndProc)
    {
        Validate.Begin()
            .IsNotNull(formSite)
            .IsNotNull(realParentWndProc)
            .Check()
            .IsNotNull(formSite.Container)
            .Check();

        // Captured here and used later to post queued recalculations back to this thread, so
        // construction requires a current synchronization context.
        this.syncContext = SynchronizationContext.Current.NotNull();

        this.formSite = formSite;
        this.formSite.Container.SizeChanged += OnFormSiteContainerSizeChanged;

        this.realParentWndProc = realParentWndProc;
    }

    /// <summary>
    /// Guards the battery-saver event's handler list and its notification handle.
    /// </summary>
    private readonly System.Threading.Lock sync = new();

    private readonly SynchronizationContext syncContext;

    private readonly IFormSite formSite;

    private readonly RealParentWndProcDelegate realParentWndProc;

    private int doNotCustomProcessNCActivate;

    private bool isMouseInNcArea;

    /// <summary>
    /// Set when a recalculation request arrives while the container has no usable handle, including
    /// when a posted request finds the handle gone.
    /// </summary>
    private bool queueWmNcCalcSizeOnNextWndProc;

    #region Public API
    public bool ForceActiveTitleBar { get => this.forceActiveTitleBar; set => this.forceActiveTitleBar = value; }
    private bool forceActiveTitleBar;

    /// <summary>
    /// Returns null until the container's handle has been created, so callers must handle that
    /// case.
    /// </summary>
    public TitleBarInfo? GetTitleBarInfo()
    {
        if (!this.formSite.Container.IsHandleCreated)
        {
            return null;
        }

        HWND hwnd = (HWND)this.formSite.Container.Handle;

        return GetTitleBarInfo(hwnd);
    }

    private static unsafe TitleBarInfo GetTitleBarInfo(HWND hwnd)
    {
        // cbSize must hold the structure size before the message is sent; the system fills the
        // struct in place through the stack pointer passed as lParam.
        TITLEBARINFOEX tbi = new()
        {
            cbSize = (uint)Unsafe.SizeOf<TITLEBARINFOEX>(),
        };

        SendMessageW(hwnd, WM_GETTITLEBARINFOEX, 0, new nint(&tbi));

        return new(in tbi);
    }

    private void OnFormSiteContainerSizeChanged(object? sender, EventArgs e)
    {
        // It's too soon when the Paint.NET main window is resized during OnResize(),
        // so queue it up to be processed during the next WndProc.
        QueueForceWmNcCalcSize();
    }

    /// <summary>
    /// Measures how far the DWM extended frame bounds reach past the container's Bounds on each
    /// side. It returns zero padding when composition is off or the DWM query fails.
    /// </summary>
    public unsafe Padding GetExtendedFramePadding()
    {
        Padding result;

        if (DesktopWindowManager.IsCompositionEnabled)
        {
            // Four ints laid out as a RECT (left, top, right, bottom) receive the extended frame
            // bounds; the size passed is sizeof(RECT) to match.
            int* margins = stackalloc int[4];
            HRESULT hr = DwmGetWindowAttribute(
                (HWND)this.formSite.Container.Handle,
                (uint)DWMWINDOWATTRIBUTE.DWMWA_EXTENDED_FRAME_BOUNDS,
                margins,
                (uint)sizeof(RECT));

            if (hr.SUCCEEDED)
            {
                RectInt32 visibleFrameBoundsInDips = this.formSite.Container.Bounds;

                RectInt32 rectangle = (RectInt32)Rectangle.FromLTRB(margins[0], margins[1], margins[2], margins[3]);

                // The DWM rectangle goes through the logical-to-device-pixel conversion and is
                // rounded away from zero before it is compared with Bounds.
                RectDouble originalFrameBoundsInClientCoordinates = DpiHelpers.ConvertBetweenHwndCoordinateSpaces(this.formSite.Container.Handle, HwndCoordinateConversion.LogicalPixelsToDevicePixels, (RectDouble)rectangle);

                RectInt32 rect = RectInt32.Round(originalFrameBoundsInClientCoordinates, MidpointRounding.AwayFromZero);

                // Left and top subtract frame from Bounds, while right and bottom subtract Bounds
                // from frame, so a side is positive when the frame sticks out past Bounds. For
                // example, Bounds.Left 100 with frame left 92 gives 8, and Bounds.Right 1000 with
                // frame right 1008 gives 8.
                result = new(
                    visibleFrameBoundsInDips.Left - rect.Left,
                    visibleFrameBoundsInDips.Top - rect.Top,
                    rect.Right - visibleFrameBoundsInDips.Right,
                    rect.Bottom - visibleFrameBoundsInDips.Bottom);
            }
            else
            {
                result = new(0);
            }
        }
        else
        {
            result = new Padding(0);
        }

        // Can't be negative or things won't work right
        GC.KeepAlive(this.formSite.Container);
        return new Padding(
            Math.Max(0, result.Left),
            Math.Max(0, result.Top),
            Math.Max(0, result.Right),
            Math.Max(0, result.Bottom));
    }

    /// <summary>
    /// The setter discards the success flag, so a rejected value silently leaves the previous
    /// padding in place; TrySetFrameExtentInClientArea reports the outcome.
    /// </summary>
    public Padding FrameExtentInClientArea
    {
        get => this.frameExtentInClientArea;
        set => _ = TrySetFrameExtentInClientArea(value);
    }
    private Padding frameExtentInClientArea;

    /// <summary>
    /// Stores the padding only when DWM accepted it. Returns false when composition is off or stays
    /// disabled through every retry; any other DWM failure throws.
    /// </summary>
    public bool TrySetFrameExtentInClientArea(Padding value)
    {
        if (ExtendFrameIntoClientArea(this.formSite.Container, value.Left, value.Top, value.Right, value.Bottom))
        {
            this.frameExtentInClientArea = value;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Number of DwmExtendFrameIntoClientArea attempts made while DWM keeps reporting composition
    /// disabled, with a 1 ms sleep between attempts.
    /// </summary>
    private const int DwmExtendFrameRetryCount = 10;

    private unsafe bool ExtendFrameIntoClientArea(IWin32Window window, int left, int top, int right, int bottom)
    {
        if (!DesktopWindowManager.IsCompositionEnabled)
        {
            return false;
        }

        HRESULT hr = default;

        MARGINS margins = new()
        {
            cxLeftWidth = left,
            cyTopHeight = top,
            cxRightWidth = right,
            cyBottomHeight = bottom,
        };

        // Only DWM_E_COMPOSITIONDISABLED causes a retry, and success or any other error ends the
        // loop at once. The worst case is therefore ten calls and ten 1 ms sleeps.
        for (int i = 0; i < DwmExtendFrameRetryCount; ++i)
        {
            hr = DwmExtendFrameIntoClientArea((HWND)window.Handle, &margins);

            if (hr.SUCCEEDED || hr != DWM_E_COMPOSITIONDISABLED)
            {
                break;
            }

            System.Threading.Thread.Sleep(1);
        }

        // A composition-disabled result that survived all retries maps to false; any other failure
        // HRESULT is thrown by ThrowOnError, and success returns true.
        if (hr == DWM_E_COMPOSITIONDISABLED)
        {
            return false;
        }
        else
        {
            hr.ThrowOnError(nameof(DwmExtendFrameIntoClientArea));
            return true;
        }
    }

    public Padding CaptionDragExtentInClientArea
    {
        get => this.captionDragExtentInClientArea;
        set => this.captionDragExtentInClientArea = value;
    }
    private Padding captionDragExtentInClientArea;

    public bool IsClientExtendedIntoFrameTop
    {
        get
        {
            return this.isClientExtendedIntoFrameTop;
        }

        // Changing the flag forces an immediate, synchronous frame recalculation when a handle
        // exists; without one, only the field is updated.
        set
        {
            this.isClientExtendedIntoFrameTop = value;

            if (this.formSite.Container.IsHandleCreated)
            {
                ForceWmNcCalcSize();
            }
        }
    }

    private bool isClientExtendedIntoFrameTop;

    /// <summary>
    /// Coalesces requests: while one is posted, further calls return early, so a burst of
    /// SizeChanged events causes one forced recalculation per posted callback.
    /// </summary>
    private void QueueForceWmNcCalcSize()
    {
        if (this.isWmNcCalcSizeQueued)
        {
            return;
        }

        if (this.formSite is not null
            && this.formSite.Container is not null
            && !this.formSite.Container.IsDisposed
            && this.formSite.Container.IsHandleCreated)
        {
            this.isWmNcCalcSizeQueued = true;
            // The callback re-checks the queued flag and the container's state, because the form
            // can be disposed or lose its handle between posting and running.
            this.syncContext.Post(
                s =>
                {
                    if (this.isWmNcCalcSizeQueued)
                    {
                        this.isWmNcCalcSizeQueued = false;

                        if (this.formSite is not null
                            && this.formSite.Container is not null
                            && !this.formSite.Container.IsDisposed
                            && this.formSite.Container.IsHandleCreated)
                        {
                            ForceWmNcCalcSize();
                        }
                        else
                        {
                            this.queueWmNcCalcSizeOnNextWndProc = true;
                        }
                    }
                },
                null);
        }
        else
        {
            // With no usable container right now, the request is recorded in
            // queueWmNcCalcSizeOnNextWndProc instead of being posted.
            this.queueWmNcCalcSizeOnNextWndProc = true;
        }
    }

    private bool isWmNcCalcSizeQueued;

    // Very hacky, but it gets the job done
    private unsafe void ForceWmNcCalcSize()
    {
        // Re-applies the window's current rectangle with SWP_FRAMECHANGED, which makes Windows
        // resend WM_NCCALCSIZE without moving the window; SWP_NOSIZE makes the width and height
        // arguments ignored. Nothing happens in design mode or without a handle.
        if (this.formSite.Container.IsHandleCreated && !this.formSite.DesignMode)
        {
            RECT rect = default;

            // Either Win32 call failing throws with the last system error instead of continuing.
            if (!GetWindowRect((HWND)this.formSite.Container.Handle, &rect))
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("GetWindowRect() returned FALSE", error);
            }

            uint flags =
                SWP_FRAMECHANGED |
                SWP_NOACTIVATE |
                SWP_NOSIZE;

            if (SetWindowPos((HWND)this.formSite.Container.Handle, HWND.NULL, rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top, flags) == false)
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("SetWindowPos() returned FALSE", error);
            }
        }
    }

    /// <summary>
    /// Each call creates a new filter bound to this instance; the caller is responsible for
    /// registering it.
    /// </summary>
    public IMessageFilter CreateNonClientCaptionInsetMessageFilter()
    {
        return new NonClientCaptionInsetMessageFilter(this);
    }

    private sealed class NonClientCaptionInsetMessageFilter
        : IMessageFilter
    {
        private readonly FormEx formEx;

        /// <summary>
        /// Returning true consumes the message before dispatch, so only hit-test messages that
        /// PreProcessWindowMessage reports as handled are withheld from the window; every other
        /// message passes through.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST)
            {
                return this.formEx.PreProcessWindowMessage(ref m);
            }
            else
            {
                return false;
            }
        }

        public NonClientCaptionInsetMessageFilter(FormEx formEx)
        {
            this.formEx = formEx;
        }
    }
    #endregion

    #region Public Events
    public event EventHandler? IsCompositionEnabledChangedRelay;
    private void RelayIsCompositionEnabledChanged() => this.IsCompositionEnabledChangedRelay.Raise(this);

    public event EventHandler? NonClientActivate;
    private void RelayNonClientActivate() => this.NonClientActivate.Raise(this);

    public event EventHandler? NonClientDeactivate;
    private void RelayNonClientDeactivate() => this.NonClientDeactivate.Raise(this);

    public event ValueChangedEventHandler<bool>? IsAppActivatedChangedRelay;
    /// <summary>
    /// The old value is derived as the opposite of newValue, so handlers always see a false-to-true
    /// or true-to-false transition.
    /// </summary>
    private void RelayIsAppActivatedChanged(bool newValue) => this.IsAppActivatedChangedRelay.Raise(this, !newValue, newValue);

    // Moving
    public event MovingEventHandler? MovingRelay;
    private void RelayMoving(MovingEventArgs e) => this.MovingRelay?.Invoke(this, e);

    // Sizing
    public event SizingEventHandler? SizingRelay;
    private void RelaySizing(SizingEventArgs e) => this.SizingRelay?.Invoke(this, e);

    // Query End Session
    public event CancelEventHandler? QueryEndSessionRelay;
    private void RelayQueryEndSession(CancelEventArgs e) => this.QueryEndSessionRelay?.Invoke(this, e);

    public event EventHandler? NonClientMouseEnterRelay;
    private void RelayNonClientMouseEnter(EventArgs e) => this.NonClientMouseEnterRelay?.Invoke(this, e);

    public event EventHandler? NonClientMouseLeaveRelay;
    private void RelayNonClientMouseLeave(EventArgs e) => this.NonClientMouseLeaveRelay?.Invoke(this, e);

    public delegate void MouseHWheelDelegate(MouseButtons button, int screenX, int screenY, int delta, out bool handled);

    public event MouseHWheelDelegate? MouseHWheel;
    /// <summary>
    /// handled is false when there are no subscribers; otherwise it is whatever the invoked
    /// delegate writes, which for a multicast delegate is the last handler's value.
    /// </summary>
    private void RelayMouseHWheel(
        MouseButtons button,
        int screenX,
        int screenY,
        int delta,
        out bool handled)
    {
        if (this.MouseHWheel is not null)
        {
            this.MouseHWheel(button, screenX, screenY, delta, out handled);
        }
        else
        {
            handled = false;
        }
    }

    public event EventHandler<ProcessCmdKeyEventArgs>? ProcessCmdKeyRelay;
    /// <summary>
    /// Returns false with no subscribers. Otherwise it builds one args object that starts unhandled
    /// and returns its Handled after all handlers have run, so any handler can set it.
    /// </summary>
    public bool RelayProcessCmdKey(System.Windows.Forms.Keys keyData)
    {
        bool handled = false;

        if (this.ProcessCmdKeyRelay is not null)
        {
            ProcessCmdKeyEventArgs e = new(keyData, false);
            this.ProcessCmdKeyRelay(this, e);
            handled = e.Handled;
        }

        return handled;
    }

    // User Power Mode Changed
    private SafePowerSettingNotificationHandle? isBatterySaverEnabledHandle;

    /// <summary>
    /// Adding and removing run under sync, and removing the last handler also frees
    /// isBatterySaverEnabledHandle, so the handle does not outlive its subscribers.
    /// </summary>
    public event EventHandler? IsBatterySaverEnabledChanged
    {
        add
        {
            using ((this.sync).EnterScope())
            {
                this.isBatterySaverEnabledChanged += value;
            }
        }

        remove
        {
            using ((this.sync).EnterScope())
            {
                this.isBatterySaverEnabledChanged -= value;

                if (this.isBatterySaverEnabledChanged is null)
                {
                    DisposableUtil.Free(ref this.isBatterySaverEnabledHandle);
                }
            }
        }
    }

    private EventHandler? isBatterySaverEnabledChanged;

    private void OnIsBatterySaverEnabledChanged()
    {
        this.isBatterySaverEnabledChanged.Raise(this);
    }
    #endregion

    #region Internal
    /// <summary>
    /// Scans the form's components for an IFormSite whose Component is a FormEx and returns the
    /// first match. Returns null when the form is not an IContainer, has no component collection,
    /// or holds no such site.
    /// </summary>
    internal static FormEx? FindFormEx(System.Windows.Forms.Form host)
    {
        Validate.IsNotNull(host);

        if (host is IContainer container)
        {
            if (container.Components is ComponentCollection comps)
            {
                int count = comps.Count;

                for (int i = 0; i < count; ++i)
                {
                    if (comps[i] is IFormSite fixesSite && fixesSite.Component is FormEx fex)
                    {
                        return fex;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Clears the removeStyle bits, then sets the addStyle bits, and writes GWL_STYLE only if that
    /// changes it. For example, 0b1010 with remove 0b0010 and add 0b0100 becomes 0b1100 and returns
    /// true; an unchanged style returns false.
    /// </summary>
    private static bool ModifyStyle(HWND hwnd, nint removeStyle, nint addStyle)
    {
        nint orgStyle = GetWindowLongPtrW(hwnd, GWL_STYLE);

        nint desiredStyle = orgStyle & ~removeStyle;
        desiredStyle |= addStyle;

        if (orgStyle != desiredStyle)
        {
            SetWindowLongPtrW(hwnd, GWL_STYLE, desiredStyle);
            return true;
        }

        return false;
    }

    private void ShowSystemMenuAt(int x, int y)
    {
        unsafe
        {
            HWND hwnd = (HWND)this.formSite.Container.Handle;
            // FALSE fetches the window's current system menu rather than resetting it to the
            // default.
            HMENU sysMenu = GetSystemMenu(hwnd, FALSE);

            // TPM_RETURNCMD makes TrackPopupMenuEx return the chosen command ID instead of sending
            // it, and zero when the menu is dismissed. A nonzero choice is then posted as
            // WM_SYSCOMMAND so the window carries it out.
            uint trackFlags =
                   TPM_RIGHTBUTTON |
                   TPM_RETURNCMD
               ;

            int selectedItem = (int)TrackPopupMenuEx(
                sysMenu,
                trackFlags,
                x,
                y,
                hwnd,
                null);

            // Is the user still around?
            if (selectedItem != 0)
            {
                // Post the user's selection
                _ = PostMessageW(
                    hwnd,
                    WM_SYSCOMMAND,
                    (WPARAM)(nuint)selectedItem,
                    0);
            }
        }
    }

    /// <summary>
    /// Reflection lookup of a Form field by name; when Form has no such field this is null and the
    /// WM_WINDOWPOSCHANGED handling does nothing.
    /// </summary>
    private static readonly FieldInfo? restoredWindowBoundsSpecifiedField = typeof(Form).GetField(
        "_restoredWindowBoundsSpecified",
        BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

    /// <summary>
    /// Computes the active state to report for WM_NCACTIVATE, passes it to the real parent window
    /// procedure and returns that result in lResult; every path returns true.
    /// </summary>
    private bool HandleNCACTIVATE(
        Form mainForm,
        Form form,
        Form[] popupList,
        nint wParam,
        nint lParam,
        out bool formNcActiveState,
        out nint lResult)
    {
        nint lparamhwnd = lParam;
        _ = Control.FromHandle(lparamhwnd);

        // A deactivation is turned into activation while the application is still active natively,
        // so the frame stays drawn as active in that case.
        bool activate = wParam != nint.Zero;

        if (!activate && ApplicationUtil.IsOurAppActiveNative)
        {
            activate = true;
        }

        bool mainIsTarget = true;

        // When lParam names one of the popups, the frame is kept active and mainIsTarget is
        // cleared, which skips the popup broadcast below.
        foreach (Form popup in popupList)
        {
            if (lparamhwnd == popup.Handle)
            {
                activate = true;
                mainIsTarget = false;
            }
        }

        // if it is not an activate/deactivate message for an arbitrary window then repaint
        if (lparamhwnd == -1)
        {
            // Just forced repaint
            Message ncPaint = Message.Create(form.Handle, WM_NCACTIVATE, activate ? 1 : nint.Zero, 0);
            // An lParam of -1 is the value this method itself sends to popups below. Such a
            // message is only repainted and returns before the broadcast, so notifications are not
            // relayed again.
            realParentWndProc(ref ncPaint);
            lResult = ncPaint.Result;
            formNcActiveState = activate;

            return true;
        }

        // send to all popups and parent
        // notice that the popups need to know about main's state, too
        if (mainIsTarget)
        {
            // Each popup other than this form and the window named by lParam gets WM_NCACTIVATE
            // with the same activate state and lParam -1.
            foreach (Form popup in popupList)
            {
                if (popup.Handle != form.Handle && popup.Handle != lparamhwnd)
                {
                    _ = SendMessageW(
                        (HWND)popup.Handle,
                        WM_NCACTIVATE,
                        activate ? (nuint)1 : 0,
                        -1);
                }
            }
        }

        {
            // The state of this window gets reported to the system as the return value
            // of DefWindowProc, and the main window thinks that the state gets reported
            // via NCACTIVATE messages, etc.  So, it is important that the system gets
            // the activation message, especially when the DefWindowProc state is not the
            // same as the NCACTIVATE message state (i.e. when the destination is not the main window)
            Message ncPaint = Message.Create(form.Handle, WM_NCACTIVATE, activate ? 1 : nint.Zero, lParam);
            // Only wParam is replaced by the computed state; the original lParam is forwarded
            // unchanged, unlike the repaint path above.
            realParentWndProc(ref ncPaint);
            lResult = ncPaint.Result;

            formNcActiveState = activate;

            return true;
        }
    }

    /// <summary>
    /// Acts only on WM_WINDOWPOSCHANGED; every other message leaves the form untouched.
    /// </summary>
    public void PostProcessWindowMessage(ref Message m)
    {
        Form? mainForm = this.formSite.Container;

        switch ((uint)m.Msg)
        {
            case WM_WINDOWPOSCHANGED:
                {
                    // Fix for problem with WM_SHOWWINDOW being sent during minimize
                    // This erroneously causes WM_WINDOWPOSCHANGED during minimize, etc.
                    // Regardless, we are only fixing some weird state variables in the
                    // Form object, so we don't need to process the WM_WINDOWPOSCHANGED itself.
                    if (restoredWindowBoundsSpecifiedField is not null)
                    {
                        // Clearing BoundsSpecified.All removes the X, Y, Width and Height bits, so
                        // the stored value becomes BoundsSpecified.None.
                        BoundsSpecified interestingBounds = (BoundsSpecified)restoredWindowBoundsSpecifiedField.GetValue(mainForm)!;
                        interestingBounds &= ~BoundsSpecified.All;
                        restoredWindowBoundsSpecifiedField.SetValue(
                            mainForm,
                            interestingBounds);
                    }

                    break;
                }

            default:
                break;
        }

        // Keeps the form reachable until the reflection calls on it have finished.
        GC.KeepAlive(mainForm);
    }
    #endregion
}
