using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Input
{
    internal readonly unsafe partial struct RawPointerInfo
        : IEquatable<RawPointerInfo>,
          RawPointerInfo.Interface
    {
        // https://learn.microsoft.com/en-us/windows/win32/api/winuser/ns-winuser-pointer_info
        // https://learn.microsoft.com/en-us/windows/win32/api/winuser/ns-winuser-pointer_touch_info

        private readonly POINTER_INFO data;

        /// <summary>
        /// Gets the type of the input <see cref="PointerType"/> associated with this message.
        /// </summary>
        public PointerType PointerType => (PointerType)data.pointerType;

        /// <inheritdoc cref="RawPointerInfo.Interface.PointerID"/>
        public int PointerID => (int)data.pointerId;

        /// <inheritdoc cref="RawPointerInfo.Interface.FrameID"/>
        public int FrameID => (int)data.frameId;

        /// <inheritdoc cref="RawPointerInfo.Interface.PointerFlags"/>
        public RawPointerFlags PointerFlags => (RawPointerFlags)data.pointerFlags;

        /// <inheritdoc cref="RawPointerInfo.Interface.SourceDeviceHwnd"/>
        public IntPtr SourceDeviceHwnd => (IntPtr)data.sourceDevice;

        /// <inheritdoc cref="RawPointerInfo.Interface.HwndTarget"/>
        public IntPtr HwndTarget => (IntPtr)data.hwndTarget;

        /// <inheritdoc cref="RawPointerInfo.Interface.PixelLocation"/>
        public Point2Int32 PixelLocation => Safe.As<POINT, Point2Int32>(in data.ptPixelLocation);

        /// <inheritdoc cref="RawPointerInfo.Interface.HimetricLocation"/>
        public Point2Int32 HimetricLocation => Safe.As<POINT, Point2Int32>(in data.ptHimetricLocation);

        /// <inheritdoc cref="RawPointerInfo.Interface.PixelLocationRaw"/>
        public Point2Int32 PixelLocationRaw => Safe.As<POINT, Point2Int32>(in data.ptPixelLocationRaw);

        /// <inheritdoc cref="RawPointerInfo.Interface.HimetricLocationRaw"/>
        public Point2Int32 HimetricLocationRaw => Safe.As<POINT, Point2Int32>(in data.ptHimetricLocationRaw);

        /// <summary>
        /// Gets the time stamp produced by <see cref="Windows.GetMessageTime"/> for this input message.
        /// </summary>
        public uint Timestamp => data.dwTime;

        /// <inheritdoc cref="RawPointerInfo.Interface.HistoryCount"/>
        public int HistoryCount => (int)data.historyCount;

        /// <inheritdoc cref="RawPointerInfo.Interface.InputData"/>
        public int InputData => data.InputData;

        /// <inheritdoc cref="RawPointerInfo.Interface.PointerModifierKeys"/>
        public PointerModifierKeys PointerModifierKeys => (PointerModifierKeys)data.dwKeyStates;

        /// <inheritdoc cref="RawPointerInfo.Interface.PerformanceCount"/>
        /// <remarks>
        /// This is the timestamp produced by <see cref="QueryPerformanceCounter"/>.<br/>
        /// Use <see cref="QueryPerformanceFrequency"/> to get the frequency associated with these values.
        /// </remarks>
        public ulong PerformanceCount => data.PerformanceCount;

        /// <summary>
        /// Reads the button-change field of the native struct directly, so the enum values must
        /// match the native ones.
        /// </summary>
        public PointerButtonChangeType ButtonChangeType => (PointerButtonChangeType)data.ButtonChangeType;

        /// <summary>
        /// Equality goes through the IEquatable implementation, so boxed and unboxed comparisons
        /// give the same result.
        /// </summary>
        public override bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<RawPointerInfo, object>(this, obj);
        }

        /// <summary>
        /// The hash covers only pointer ID, frame ID, HIMETRIC location, time and performance
        /// count. Two infos that differ in other fields can share a hash, but equal values always
        /// hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes((int)data.pointerId, (int)data.frameId, HimetricLocation.GetHashCode(), (int)data.dwTime, PerformanceCount.GetHashCode());
        }

        public interface Interface
        {
            /// <summary>
            /// Gets a value that indicates how the button changed since the last <see cref="RawPointerInfo"/> message.
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            PointerButtonChangeType ButtonChangeType { get; }


            /// <summary>
            /// Gets an identifier common to multiple pointers that were updated in a single input frame.
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>,
            /// <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>, and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.<br/>
            /// Queryable via <see cref="Windows.GetPointerFrameInfo(uint, uint*, POINTER_INFO*)"/>
            /// or its family of relevant Win32 API functions.
            /// </summary>
            int FrameID { get; }


            /// <inheritdoc cref="PixelLocationRaw"/>
            /// <remarks>
            /// This is the raw (non-coalesced) physical pointer location for the pointer device, in <b>raw</b> screen coordinates.<br/>
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </remarks>
            Point2Int32 PixelLocationRaw { get; }


            /// <summary>
            /// Gets the location in <b>physical</b> screen coordinates in pixels for this pointer device.<br/>
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            Point2Int32 PixelLocation { get; }


            /// <inheritdoc cref="HimetricLocation"/>
            /// <remarks>
            /// This is the raw (non-coalesced) <b>physical</b> pointer <c>himetric</c> location for the pointer device,
            /// in HIMETRIC units, with (0,0) being the upper-left physical corner of the physical monitor.<br/>
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </remarks>
            Point2Int32 HimetricLocationRaw { get; }


            /// <summary>
            /// Gets the location in HIMETRIC units for this pointer device, with (0,0) being the upper-left corner of the physical monitor.<br/>
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            /// <remarks>
            /// Do not assume that the position reported for the pointer is the same as the position that would be
            /// reported by the Win32 GetCursorPos() function. They use different coordinate systems, with
            /// GetCursorPos() using virtual screen coordinates, while the pointer position data uses physical
            /// screen coordinates (HIMETRIC units).
            /// <para>
            /// The pointer position is provided in HIMETRIC units and coalesced. This allows the interpretation
            /// of the data to be independent of the pixel density of each possible target display.
            /// </para>
            /// </remarks>
            Point2Int32 HimetricLocation { get; }
            

            /// <summary>
            /// Gets the number of history entries in the <see cref="RawPointerInfo"/> messages.
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.<br/>
            /// Queryable from e.g. <see cref="Windows.GetPointerPenInfoHistory(uint, uint*, POINTER_PEN_INFO*)"/>.
            /// </summary>
            int HistoryCount { get; }


            /// <summary>
            /// Gets the target <c>HWND</c> that is associated with the <see cref="RawPointerInfo"/> message.<br/>
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            IntPtr HwndTarget { get; }


            /// <summary>
            /// Gets a reserved value, which may be subject to change without notice.
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            int InputData { get; }


            /// <summary>
            /// Gets the high resolution timestamp for this <see cref="RawPointerInfo"/> message.<br/>
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            /// <remarks>
            /// This is the time stamp produced by <see cref="QueryPerformanceCounter"/>.<br/>
            /// Use <see cref="QueryPerformanceFrequency"/> to get the frequency associated with these values.
            /// </remarks>
            ulong PerformanceCount { get; }


            /// <summary>
            /// Gets the flags that indicate the frequency of the data and transitions in state.<br/>
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            RawPointerFlags PointerFlags { get; }


            /// <summary>
            /// Gets a value that identifies the pointer across successive updates.<br/>
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            int PointerID { get; }


            /// <summary>
            /// Gets the bitmask that indicates the state of the modifier keys.
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// </summary>
            PointerModifierKeys PointerModifierKeys { get; }


            /// <inheritdoc cref="PointerType"/>
            PointerType PointerType { get; }


            /// <summary>
            /// Gets a handle (<c>HANDLE</c>) to the device that generated the message.
            /// Applies to <see cref="POINTER_INPUT_TYPE.PT_POINTER"/>, <see cref="POINTER_INPUT_TYPE.PT_TOUCH"/>,
            /// and <see cref="POINTER_INPUT_TYPE.PT_PEN"/>.
            /// <para>Returns <see cref="IntPtr.Zero"/> if it is generated by injection.</para>
            /// </summary>
            IntPtr SourceDeviceHwnd { get; }


            /// <inheritdoc cref="Timestamp"/>
            uint Timestamp { get; }
        }
    }
}
