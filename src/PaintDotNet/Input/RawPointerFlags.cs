/*
 * Gives the Win32 pointer flag constants a typed flags enum. A second, narrower enum takes its
 * values from the first, so values convert between them by cast. It keeps only the state and
 * button bits, leaving out Down, Update, Up, the wheel flags, capture change and transform. A
 * constant holds the maximum raw pointer pressure.
 */
using System;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Input
{
    [Flags]
    internal enum RawPointerFlags : uint
    {
        None = 0x00000000,
        New = POINTER_FLAG_NEW,
        InRange = POINTER_FLAG_INRANGE,
        InContact = POINTER_FLAG_INCONTACT,
        FirstButton = POINTER_FLAG_FIRSTBUTTON,
        SecondButton = POINTER_FLAG_SECONDBUTTON,
        ThirdButton = POINTER_FLAG_THIRDBUTTON,
        FourthButton = POINTER_FLAG_FOURTHBUTTON,
        FifthButton = POINTER_FLAG_FIFTHBUTTON,
        /// <summary>
        /// A combined mask, so a single AND tests for any pressed button or clears all button bits.
        /// </summary>
        ButtonsMask =
            FirstButton
            | SecondButton
            | ThirdButton
            | FourthButton
            | FifthButton,
        Primary = POINTER_FLAG_PRIMARY,
        Confidence = POINTER_FLAG_CONFIDENCE,
        Canceled = POINTER_FLAG_CANCELED,
        Down = POINTER_FLAG_DOWN,
        Update = POINTER_FLAG_UPDATE,
        Up = POINTER_FLAG_UP,
        VerticalWheel = POINTER_FLAG_WHEEL,
        HorizontalWheel = POINTER_FLAG_HWHEEL,
        CaptureChange = POINTER_FLAG_CAPTURECHANGED,
        HasTransform = POINTER_FLAG_HASTRANSFORM,
    }

    [Flags]
    internal enum RawPointerMessageFlags : uint
    {
        /// <summary>
        /// Every member is defined from RawPointerFlags, so shared bits match exactly.
        /// </summary>
        None = RawPointerFlags.None,
        New = RawPointerFlags.New,
        InRange = RawPointerFlags.InRange,
        InContact = RawPointerFlags.InContact,
        FirstButton = RawPointerFlags.FirstButton,
        SecondButton = RawPointerFlags.SecondButton,
        ThirdButton = RawPointerFlags.ThirdButton,
        FourthButton = RawPointerFlags.FourthButton,
        FifthButton = RawPointerFlags.FifthButton,
        ButtonsMask = RawPointerFlags.ButtonsMask,
        Primary = RawPointerFlags.Primary,
        Confidence = RawPointerFlags.Confidence,
        Canceled = RawPointerFlags.Canceled,
    }

    internal static class RawPointerPressure
    {
        /// <summary>
        /// Upper bound for raw pointer pressure values.
        /// </summary>
        public const uint Max = 1024;
    }
}
