/*
 * Win32 helpers for WinForms controls. A lock-guarded per-control counter nests WM_SETREDRAW
 * suspension: only the first SuspendControlPainting turns redraw off, and only the matching last
 * ResumeControlPainting turns it back on and removes the entry. Other helpers set layered-window
 * opacity, hide a horizontal scroll bar, add or detect WS_EX_COMPOSITED (checking up the parent
 * chain), enable or gray the system-menu Close item, and attach a NativeWindow subclass that takes
 * over WM_PAINT. That subclass is attached and detached as the control's handle is created or
 * destroyed, or when the control is disposed.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TerraFX.Interop.Windows;

namespace PaintDotNet
{
    internal static partial class ControlUtil
    {
        /// <summary>
        /// Maps each control with painting suspended to its nesting depth; a missing key means
        /// painting is enabled. Controls stay referenced here until fully resumed.
        /// </summary>
        private static readonly Dictionary<Control, int> controlRedrawStack = new Dictionary<Control, int>();

        public static void SuspendControlPainting(Control control)
        {
            lock (controlRedrawStack)
            {
                int stack;

                if (controlRedrawStack.TryGetValue(control, out stack))
                {
                    ++stack;
                }
                else
                {
                    stack = 1;
                }

                // Example: two nested suspends record depth 1, then 2, and WM_SETREDRAW(false) is
                // sent only at depth 1.
                if (stack == 1)
                {
                    SetControlRedrawImpl(control, false);
                }

                controlRedrawStack[control] = stack;
            }
        }

        /// <summary>
        /// Without a handle nothing is sent, so suspending or resuming before handle creation
        /// changes only the counter.
        /// </summary>
        private static void SetControlRedrawImpl(Control control, bool enabled)
        {
            if (control.IsHandleCreated)
            {
                TerraFX.Interop.Windows.Windows.SendMessageW(
                    (HWND)control.Handle,
                    WM.WM_SETREDRAW,
                    (WPARAM)(BOOL)enabled,
                    0);
                GC.KeepAlive(control);
            }
        }

        public static void ResumeControlPainting(Control control)
        {
            lock (controlRedrawStack)
            {
                int stack;

                if (controlRedrawStack.TryGetValue(control, out stack))
                {
                    --stack;
                }
                else
                {
                    // An unbalanced resume throws, and the dictionary is left unchanged.
                    throw new InvalidOperationException("There was no previous matching SuspendControlPainting() for this control");
                }

                // Only the outermost resume re-enables redraw and removes the entry.
                if (stack == 0)
                {
                    SetControlRedrawImpl(control, true);
                    controlRedrawStack.Remove(control);
                }
                else
                {
                    controlRedrawStack[control] = stack;
                }
            }
        }

        /// <summary>
        /// Reads only the counter, not the window's native redraw state.
        /// </summary>
        public static bool IsControlPaintingEnabled(Control control)
        {
            lock (controlRedrawStack)
            {
                int stack;

                if (!controlRedrawStack.TryGetValue(control, out stack))
                {
                    stack = 0;
                }

                return (stack == 0);
            }
        }

        /// <summary>
        /// A null rect invalidates the whole client area, and false means the background is not
        /// erased.
        /// </summary>
        public static void InvalidateHwnd(IntPtr hwnd)
        {
            unsafe
            {
                TerraFX.Interop.Windows.Windows.InvalidateRect((HWND)hwnd, null, false);
            }
        }

        /// <summary>
        /// Returns false only when no handle exists; otherwise it returns true whatever the native
        /// calls report.
        /// </summary>
        public static bool TrySetControlOpacity(Control control, byte newAlpha)
        {
            if (!control.IsHandleCreated)
            {
                return false;
            }

            HWND hwnd = (HWND)control.Handle;
            nint oldExStyles = TerraFX.Interop.Windows.Windows.GetWindowLongPtrW(hwnd, GWL.GWL_EXSTYLE);
            // A window without WS_EX_LAYERED is treated as fully opaque, alpha 255.
            byte oldAlpha = 255;

            unsafe
            {
                if ((oldExStyles & WS.WS_EX_LAYERED) == WS.WS_EX_LAYERED)
                {
                    TerraFX.Interop.Windows.Windows.GetLayeredWindowAttributes(hwnd, null, &oldAlpha, null);
                }
            }

            nint newExStyles = oldExStyles;

            // The layered style is added for any alpha below 255 but is not removed here, so going
            // back to 255 leaves the window layered with alpha 255.
            if (newAlpha != 255)
            {
                newExStyles |= WS.WS_EX_LAYERED;
            }

            bool changed = false;

            // Either adding the style or changing the alpha leads to SetLayeredWindowAttributes.
            // Example: already layered at 128, a request for 128 does nothing, while a request for
            // 255 sets alpha to 255.
            if (newExStyles != oldExStyles)
            {
                TerraFX.Interop.Windows.Windows.SetWindowLongPtrW(hwnd, GWL.GWL_EXSTYLE, newExStyles);
                changed = true;
            }
            else if (oldAlpha != newAlpha)
            {
                changed = true;
            }

            if (changed)
            {
                if ((newExStyles & WS.WS_EX_LAYERED) == WS.WS_EX_LAYERED)
                {
                    BOOL success = TerraFX.Interop.Windows.Windows.SetLayeredWindowAttributes(hwnd, default, newAlpha, LWA.LWA_ALPHA);

                    if (!success)
                    {
                        int hr = Marshal.GetLastSystemError();
                    }
                }
            }

            GC.KeepAlive(control); // not quite necessary, but to be sure
            return true;
        }

        /// <summary>
        /// Returns ShowScrollBar's result as a bool. Reading Handle creates the handle if it does
        /// not exist yet.
        /// </summary>
        public static bool HideHorizontalScrollBar(Control c)
        {
            BOOL wasHidden = TerraFX.Interop.Windows.Windows.ShowScrollBar((HWND)c.Handle, SB.SB_HORZ, false);
            return (bool)wasHidden;
        }

        /// <summary>
        /// Adds WS_EX_COMPOSITED to cp's extended style, which takes effect when a window is
        /// created from these parameters.
        /// </summary>
        public static void AddCompositedExStyleToCreateParams(CreateParams cp)
        {
            cp.ExStyle |= unchecked(WS.WS_EX_COMPOSITED);
        }

        /// <summary>
        /// Requires a non-null control, the creating thread and a created handle. If the control's
        /// own style lacks the flag and it is not a Form, the check recurses to the parent. It
        /// returns false at a parent without a handle or at the top, and a Form always ends the
        /// search.
        /// </summary>
        public static bool IsCompositedExStyleActive(Control control)
        {
            Validate.Begin().IsNotNull(control).Check().IsFalse(control.InvokeRequired, "This method must be called on the same thread that the control was created on").IsTrue(control.IsHandleCreated, "The control's handle hasn't been created yet").Check();

            bool isActive = IsCompositedExStyleActive((HWND)control.Handle);

            // Workaround for bug where child controls don't find out that the parent has the style,
            //      causing child controls within the control to be double buffered (slow rendering)
            if (isActive || control is Form)
            {
                return isActive;
            }
            else
            {
                Control? parentControl = control.Parent;

                if (parentControl is null || !parentControl.IsHandleCreated)
                {
                    return false;
                }

                return IsCompositedExStyleActive(parentControl);
            }
        }

        /// <summary>
        /// Any non-critical failure while reading the style yields false.
        /// </summary>
        private static bool IsCompositedExStyleActive(HWND hwnd)
        {
            Validate.IsNotZero((nint)hwnd, nameof(hwnd));

            try
            {
                return (TerraFX.Interop.Windows.Windows.GetWindowLongPtrW(hwnd, GWL.GWL_EXSTYLE) & WS.WS_EX_COMPOSITED) == WS.WS_EX_COMPOSITED;
            }
            catch (Exception ex)
            {
                if (ex.IsCriticalException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Enables or grays SC_CLOSE on the window's system menu and then redraws the menu bar. A
        /// NULL system menu or a failing DrawMenuBar throws.
        /// </summary>
        public static void EnableCloseBox(IWin32Window window, bool enabled)
        {
            HWND hwnd = (HWND)window.Handle;
            HMENU systemMenu = TerraFX.Interop.Windows.Windows.GetSystemMenu(hwnd, false);

            if (systemMenu == HMENU.NULL)
            {
                throw new Win32Exception("GetSystemMenu returned NULL");
            }

            // EnableMenuItem's return value, the previous item state, is discarded.
            _ = TerraFX.Interop.Windows.Windows.EnableMenuItem(systemMenu, SC.SC_CLOSE, MF.MF_BYCOMMAND | (uint)(enabled ? MF.MF_ENABLED : MF.MF_GRAYED));

            BOOL success = TerraFX.Interop.Windows.Windows.DrawMenuBar(hwnd);

            if (!success)
            {
                int error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("DrawMenuBar returned FALSE", error);
            }

            GC.KeepAlive(window); // just to be extra safe...
        }

        /// <summary>
        /// Attaches a GlassSubclass whenever the control gets a handle and detaches it when the
        /// handle is destroyed, pairing BufferedPaintInit with BufferedPaintUnInit for each attach
        /// and detach. If the handle already exists, the subclass is attached right away.
        /// </summary>
        public static void FixControlRenderingOnGlass<TControl>(TControl control)
            where TControl : Control
        {
            GlassSubclass<TControl>? subclass = null;

            EventHandler handleCreatedHandler = delegate (object? sender, EventArgs e)
            {
                HRESULTExtensions.ThrowOnError(TerraFX.Interop.Windows.Windows.BufferedPaintInit(), "BufferedPaintInit");

                // Creates the subclass only if none exists, then hooks it to the current handle.
                subclass ??= new GlassSubclass<TControl>(control);
                subclass.AssignHandle(control.Handle);
            };

            EventHandler handleDestroyedHandler = delegate (object? sender, EventArgs e)
            {
                HRESULTExtensions.ThrowOnError(TerraFX.Interop.Windows.Windows.BufferedPaintUnInit(), "BufferedPaintUnInit");

                subclass!.ReleaseHandle();
                subclass = null;
            };

            EventHandler? disposedHandler = null;

            // On Dispose, runs the detach path only if a subclass is still attached, so
            // BufferedPaintUnInit is not called a second time after the handle was already
            // destroyed.
            disposedHandler = delegate (object? sender, EventArgs e)
            {
                if (subclass is not null)
                {
                    handleDestroyedHandler(control, EventArgs.Empty);
                }
            };

            control.HandleCreated += handleCreatedHandler;
            control.HandleDestroyed += handleDestroyedHandler;
            control.Disposed += disposedHandler;

            if (control.IsHandleCreated)
            {
                handleCreatedHandler(control, EventArgs.Empty);
            }
        }

        private sealed partial class GlassSubclass<TControl> : NativeWindow
            where TControl : Control
        {
            private TControl? control;

            /// <summary>
            /// WM_PAINT goes to OnWmPaint and is reported as handled with result 0; every other
            /// message follows the default chain.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                // DO NOT call base.WndProc with WM_PAINT! This breaks WM_PRINT handling, among other things.
                if (m.Msg == TerraFX.Interop.Windows.Windows.WM_PAINT)
                {
                    OnWmPaint(ref m);
                    m.Result = 0;
                }
                else
                {
                    base.WndProc(ref m);
                }
            }

            public GlassSubclass(TControl control)
            {
                if (control is null)
                {
                    throw new InternalErrorException(new ArgumentNullException(nameof(control)));
                }

                this.control = control;
            }
        }
    }
}
