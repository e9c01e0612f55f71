/*
 * Turns each pointer message into one call on the sink. The pointer ID comes from wParam, and the
 * pointer's state is read from Windows before the call. The args come from Get and are disposed
 * when the call returns, and their Handled flag sets the ProcessMessageResult. Until TryEnable
 * succeeds, and for any non-pointer message, the result is Unprocessed. Disable can be called at
 * any time.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Input
{
    using Windows = TerraFX.Interop.Windows.Windows;

    /// <summary>
    /// Decodes the window's WM_POINTER* messages (Windows 8 and later) into raw pointer events for
    /// its sink: the pointer's data is read from Windows (GetPointerInfo, and the coalesced history
    /// of an update, down or up with GetPointerInfoHistory or, for a pen,
    /// GetPointerPenInfoHistory). A message the sink handles is answered here and goes no further;
    /// one it leaves unhandled goes on to the window procedure.
    /// </summary>
    internal sealed unsafe class RawPointerMessageProcessor
        : IRawPointerMessageProcessor
    {
        private readonly IRawPointerEventSink sink;
        /// <summary>
        /// False until TryEnable succeeds. While it is false, ProcessMessage passes every message
        /// through.
        /// </summary>
        private bool isEnabled;

        public RawPointerMessageProcessor(IRawPointerEventSink sink)
        {
            ArgumentNullException.ThrowIfNull(sink);
            this.sink = sink;
        }

        /// <summary>
        /// Windows sends pointer messages from Windows 8 (6.2) on.
        /// </summary>
        public bool CanEnable => OperatingSystem.IsWindowsVersionAtLeast(6, 2);

        public bool IsEnabled => this.isEnabled;

        public bool TryEnable()
        {
            // Before Windows 8 this stays false, and the processor never decodes a message.
            this.isEnabled = CanEnable;
            return this.isEnabled;
        }

        public void Disable()
        {
            this.isEnabled = false;
        }

        public ProcessMessageResult ProcessMessage(ref Win32Message m)
        {
            if (!this.isEnabled)
            {
                return ProcessMessageResult.Unprocessed;
            }

            // GET_POINTERID_WPARAM: the pointer's ID is the low word of wParam.
            int pointerID = (ushort)(ulong)m.WParam;

            // The ID is read for every message, but only the pointer cases use it. For example,
            // wParam 0x00010005 gives ID 5.
            switch ((Win32WM)(uint)m.Msg)
            {
                case Win32WM.WM_POINTERDEVICECHANGE:
                    // A device change carries no pointer data, so the args hold only the Handled
                    // flag.
                    using (InputEventArgs e = InputEventArgs.Get())
                    {
                        this.sink.OnRawPointerDeviceChange(e);
                        return GetResult(e.Handled);
                    }

                case Win32WM.WM_POINTERACTIVATE:
                    {
                        // The hit test of the activating point is the high word of wParam, the
                        // window at the top of the one being activated is lParam.
                        var hitTestResult = (HitTestResult)(short)((ulong)m.WParam >> 16);
                        // Activate is the default, and the sink may change it. Only the pointer's
                        // type is queried here, not its full info.
                        using var e = RawPointerActivateEventArgs.Get(
                            false,
                            pointerID,
                            GetPointerType(pointerID),
                            hitTestResult,
                            m.LParam,
                            PointerActivateResult.Activate);
                        this.sink.OnRawPointerActivate(e);
                        if (e.Handled)
                        {
                            // m.Result is set only when the sink handled the message; otherwise
                            // the window procedure answers it.
                            m.Result = e.Result == PointerActivateResult.NoActivate ? Windows.PA_NOACTIVATE : Windows.PA_ACTIVATE;
                        }

                        return GetResult(e.Handled);
                    }

                case Win32WM.WM_POINTERCAPTURECHANGED:
                    {
                        // lParam is the window that takes the capture.
                        RawPointerInfo pointerInfo = GetPointerInfo(pointerID);
                        // The pointer's state is read before the sink runs, so it is as Windows
                        // reports it at the capture change.
                        using var e = RawPointerCaptureChangedEventArgs.Get(
                            false,
                            pointerID,
                            pointerInfo.PointerType,
                            in pointerInfo,
                            m.LParam);
                        this.sink.OnRawPointerCaptureChanged(e);
                        return GetResult(e.Handled);
                    }

                case Win32WM.WM_POINTERENTER:
                case Win32WM.WM_POINTERLEAVE:
                    {
                        RawPointerInfo pointerInfo = GetPointerInfo(pointerID);
                        // Enter and leave pass only the current state, as a one-element history.
                        using var e = RawPointerInputEventArgs.Get(false, pointerID, new[] { pointerInfo });
                        if ((Win32WM)(uint)m.Msg == Win32WM.WM_POINTERENTER)
                        {
                            this.sink.OnRawPointerEnter(e);
                        }
                        else
                        {
                            this.sink.OnRawPointerLeave(e);
                        }

                        return GetResult(e.Handled);
                    }

                case Win32WM.WM_POINTERDOWN:
                case Win32WM.WM_POINTERUPDATE:
                case Win32WM.WM_POINTERUP:
                    {
                        using RawPointerInputEventArgs e = GetPointerInputEventArgs(pointerID);
                        switch ((Win32WM)(uint)m.Msg)
                        {
                            case Win32WM.WM_POINTERDOWN:
                                // All three messages share one kind of args; only the sink method
                                // differs.
                                this.sink.OnRawPointerDown(e);
                                break;

                            case Win32WM.WM_POINTERUP:
                                this.sink.OnRawPointerUp(e);
                                break;

                            default:
                                this.sink.OnRawPointerUpdate(e);
                                break;
                        }

                        return GetResult(e.Handled);
                    }

                case Win32WM.WM_POINTERWHEEL:
                case Win32WM.WM_POINTERHWHEEL:
                    {
                        // GET_WHEEL_DELTA_WPARAM: the signed high word of wParam.
                        int wheelDelta = (short)((ulong)m.WParam >> 16);
                        PointerWheelDirection wheelDirection = (Win32WM)(uint)m.Msg == Win32WM.WM_POINTERWHEEL
                            ? PointerWheelDirection.Vertical
                            : PointerWheelDirection.Horizontal;
                        RawPointerInfo pointerInfo = GetPointerInfo(pointerID);
                        // The delta is passed unscaled; only the short cast above gives it a sign.
                        // For example, a high word of 0xFF88 reads as -120, one notch toward the
                        // user.
                        using var e = RawPointerInputEventArgs.Get(false, pointerID, new[] { pointerInfo }, wheelDirection, wheelDelta);
                        this.sink.OnRawPointerWheel(e);
                        return GetResult(e.Handled);
                    }

                default:
                    // Any other message goes on to the window procedure untouched.
                    return ProcessMessageResult.Unprocessed;
            }
        }

        private static ProcessMessageResult GetResult(bool handled)
        {
            // "Unhandled" still counts as processed, so the caller can tell it apart from a
            // message this class ignores.
            return handled ? ProcessMessageResult.ProcessedAndHandled : ProcessMessageResult.ProcessedButUnhandled;
        }

        private static PointerType GetPointerType(int pointerID)
        {
            uint pointerType;
            // On failure, such as an ID that is no longer valid, a Win32Exception is thrown out of
            // ProcessMessage.
            if (!Windows.GetPointerType((uint)pointerID, &pointerType))
            {
                throw new System.ComponentModel.Win32Exception();
            }

            return (PointerType)pointerType;
        }

        private static RawPointerInfo GetPointerInfo(int pointerID)
        {
            POINTER_INFO info;
            if (!Windows.GetPointerInfo((uint)pointerID, &info))
            {
                throw new System.ComponentModel.Win32Exception();
            }

            // Reinterprets the native record in place. RawPointerInfo must keep POINTER_INFO's
            // exact size and layout for this cast and for the history buffers below.
            return Unsafe.As<POINTER_INFO, RawPointerInfo>(ref info);
        }

        /// <summary>
        /// The input with the moves that Windows coalesced into this message, newest first; a pen's
        /// with its pressure, rotation and tilt.
        /// </summary>
        private static RawPointerInputEventArgs GetPointerInputEventArgs(int pointerID)
        {
            RawPointerInfo pointerInfo = GetPointerInfo(pointerID);
            // A HistoryCount of 0 still asks for one entry, the current one.
            uint count = (uint)Math.Max(1, pointerInfo.HistoryCount);

            if (pointerInfo.PointerType == PointerType.Pen)
            {
                // Each entry is a RawPointerPenInfo, whose layout must match POINTER_PEN_INFO for
                // the pointer cast.
                var penHistory = new RawPointerPenInfo[count];
                fixed (RawPointerPenInfo* pPenHistory = penHistory)
                {
                    // count goes in as the buffer length and comes back as the number of entries
                    // written.
                    if (!Windows.GetPointerPenInfoHistory((uint)pointerID, &count, (POINTER_PEN_INFO*)pPenHistory))
                    {
                        throw new System.ComponentModel.Win32Exception();
                    }
                }

                // The span is cut to what Windows wrote and never reaches past the array. ToArray
                // copies it even when the array is full.
                return RawPointerInputEventArgs.Get(false, pointerID, penHistory.AsSpan(0, (int)Math.Min(count, (uint)penHistory.Length)).ToArray());
            }

            // Mouse and touch pointers take this path with plain POINTER_INFO entries.
            var history = new RawPointerInfo[count];
            fixed (RawPointerInfo* pHistory = history)
            {
                if (!Windows.GetPointerInfoHistory((uint)pointerID, &count, (POINTER_INFO*)pHistory))
                {
                    throw new System.ComponentModel.Win32Exception();
                }
            }

            return RawPointerInputEventArgs.Get(false, pointerID, history.AsSpan(0, (int)Math.Min(count, (uint)history.Length)).ToArray());
        }
    }
}
