/*
 * Converts pointer button flags to raw message flags, to WinForms mouse buttons and to
 * single-button change types, and lets a set of buttons be walked one flag at a time. Enumerate
 * returns a struct Enumerable whose struct Enumerator shifts a one-bit mask upward through the
 * flag positions. Each step yields one set bit of the input as its own value. A foreach over the
 * Enumerable binds to the public struct GetEnumerator, so the enumerator is not boxed there.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PaintDotNet.Input
{
    internal static class PointerButtonsExtensions
    {
        /// <summary>
        /// This is a bit-for-bit cast, so every bit set in the input, whether it is a button or
        /// not, is carried over unchanged.
        /// </summary>
        public static RawPointerMessageFlags ToRawPointerMessageFlags(this PointerButtons pointerButtons) => (RawPointerMessageFlags)pointerButtons;

        public static MouseButtons ToMouseButtons(this PointerButtons pointerButtons)
        {
            // Each of the five button flags is tested separately and the matching WinForms value
            // is ORed in, so bits outside those five are dropped and the two enums need not share
            // numeric values.
            return
                (((pointerButtons & PointerButtons.Left) == PointerButtons.Left) ? MouseButtons.Left : MouseButtons.None) |
                (((pointerButtons & PointerButtons.Right) == PointerButtons.Right) ? MouseButtons.Right : MouseButtons.None) |
                (((pointerButtons & PointerButtons.Middle) == PointerButtons.Middle) ? MouseButtons.Middle : MouseButtons.None) |
                (((pointerButtons & PointerButtons.XButton1) == PointerButtons.XButton1) ? MouseButtons.XButton1 : MouseButtons.None) |
                (((pointerButtons & PointerButtons.XButton2) == PointerButtons.XButton2) ? MouseButtons.XButton2 : MouseButtons.None);
        }

        /// <summary>
        /// Only a single button is accepted. A combined value such as Left | Right matches no case
        /// and throws, and so does None.
        /// </summary>
        public static PointerButtonChangeType ToPointerButtonChangeType(this PointerButtons pointerButton, PointerButtonState buttonState)
        {
            // The state is checked before the button, so any state other than Pressed or Released
            // throws even when the button is valid.
            if (buttonState != PointerButtonState.Pressed && buttonState != PointerButtonState.Released)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(buttonState);
            }

            switch (pointerButton)
            {
                case PointerButtons.Left:
                    return (buttonState == PointerButtonState.Pressed)
                        ? PointerButtonChangeType.LeftButtonPressed
                        : PointerButtonChangeType.LeftButtonReleased;
                case PointerButtons.Right:
                    return (buttonState == PointerButtonState.Pressed)
                        ? PointerButtonChangeType.RightButtonPressed
                        : PointerButtonChangeType.RightButtonReleased;
                case PointerButtons.Middle:
                    return (buttonState == PointerButtonState.Pressed)
                        ? PointerButtonChangeType.MiddleButtonPressed
                        : PointerButtonChangeType.MiddleButtonReleased;
                case PointerButtons.XButton1:
                    return (buttonState == PointerButtonState.Pressed)
                        ? PointerButtonChangeType.XButton1Pressed
                        : PointerButtonChangeType.XButton1Released;
                case PointerButtons.XButton2:
                    return (buttonState == PointerButtonState.Pressed)
                        ? PointerButtonChangeType.XButton2Pressed
                        : PointerButtonChangeType.XButton2Released;
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(pointerButton);
            }
        }

        /// <summary>
        /// Holds its own copy of the flags, and each GetEnumerator call starts a fresh walk from
        /// the lowest bit.
        /// </summary>
        public readonly struct Enumerable
            : IEnumerable<PointerButtons>
        {
            private readonly PointerButtons pointerButtons;

            public Enumerable(PointerButtons pointerButtons)
            {
                this.pointerButtons = pointerButtons;
            }

            public Enumerator GetEnumerator() => new Enumerator(this.pointerButtons);

            IEnumerator<PointerButtons> IEnumerable<PointerButtons>.GetEnumerator() => this.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }

        public struct Enumerator
            : IEnumerator<PointerButtons>
        {
            /// <summary>
            /// The mask starts one bit below the first candidate because MoveNext shifts before it
            /// tests. The bits tested are therefore 1 &lt;&lt; 4 through 1 &lt;&lt; 9.
            /// </summary>
            private const PointerButtons startMask = (PointerButtons)(1 << 3);
            private const PointerButtons endMask = (PointerButtons)(1 << 9);

            private readonly PointerButtons pointerButtons;
            private PointerButtons currentMask;

            public Enumerator(PointerButtons pointerButtons)
            {
                this.pointerButtons = pointerButtons;
                this.currentMask = startMask;
            }

            public void Dispose()
            {
            }

            /// <summary>
            /// Masks the input down to the single bit that the last MoveNext stopped on.
            /// </summary>
            public PointerButtons Current => this.pointerButtons & this.currentMask;

            object IEnumerator.Current => this.Current;

            /// <summary>
            /// Take an input with bits 4 and 6 set (16 | 64). The first call shifts the mask to 16
            /// and returns true. The second shifts past 32 to 64 and returns true. The third shifts
            /// through 128, 256 and 512 and returns false. Later calls return false at once because
            /// the mask stays at 512.
            /// </summary>
            public bool MoveNext()
            {
                while (this.currentMask != endMask)
                {
                    this.currentMask = (PointerButtons)((int)this.currentMask << 1);

                    if ((this.pointerButtons & this.currentMask) != PointerButtons.None)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Putting the mask back to its start value lets the same enumerator walk the bits
            /// again from the lowest.
            /// </summary>
            public void Reset() => this.currentMask = startMask;
        }

        public static Enumerable Enumerate(this PointerButtons pointerButtons) => new Enumerable(pointerButtons);
    }
}
