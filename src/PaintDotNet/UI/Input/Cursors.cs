/*
 * Provides one shared Cursor for each standard shape. Each is built lazily on the first read of
 * its property and cached in a static field, so later reads return the same instance. The system
 * shapes wrap the Windows Forms stock cursors with takeOwnership false, so each wrapper holds its
 * own copied handle rather than the shared stock object. None is built from an empty custom
 * cursor, giving a pointer that draws nothing.
 */
using PaintDotNet.SystemLayer;
using s = System.Windows.Forms;

namespace PaintDotNet.UI.Input
{
    internal static class Cursors
    {
        private static Cursor arrow;
        public static Cursor Arrow
        {
            get
            {
                // The ?? assignment creates the wrapper only while the field is still null; every
                // property below repeats this pattern.
                return arrow ?? (arrow = Cursor.Create(s::Cursors.Arrow, false, nameof(Arrow)));
            }
        }

        private static Cursor hand;
        public static Cursor Hand
        {
            get
            {
                return hand ?? (hand = Cursor.Create(s::Cursors.Hand, false, nameof(Hand)));
            }
        }

        private static Cursor iBeam;
        public static Cursor IBeam
        {
            get
            {
                return iBeam ?? (iBeam = Cursor.Create(s::Cursors.IBeam, false, nameof(IBeam)));
            }
        }

        private static Cursor none;
        public static Cursor None
        {
            get
            {
                return none ?? (none = CreateNoneCursor());
            }
        }

        private static Cursor CreateNoneCursor()
        {
            // The empty cursor goes through the two-argument Create, which copies its handle
            // rather than adopting the instance.
            CustomCursor emptyCursor = CustomCursor.CreateEmpty();
            return Cursor.Create(emptyCursor.WinFormsCursor, nameof(None));
        }

        private static Cursor sizeAll;
        public static Cursor SizeAll
        {
            get
            {
                return sizeAll ?? (sizeAll = Cursor.Create(s::Cursors.SizeAll, false, nameof(SizeAll)));
            }
        }

        private static Cursor sizeNESW;
        public static Cursor SizeNESW
        {
            get
            {
                return sizeNESW ?? (sizeNESW = Cursor.Create(s::Cursors.SizeNESW, false, nameof(SizeNESW)));
            }
        }

        private static Cursor sizeNS;
        public static Cursor SizeNS
        {
            get
            {
                return sizeNS ?? (sizeNS = Cursor.Create(s::Cursors.SizeNS, false, nameof(SizeNS)));
            }
        }

        private static Cursor sizeNWSE;
        public static Cursor SizeNWSE
        {
            get
            {
                return sizeNWSE ?? (sizeNWSE = Cursor.Create(s::Cursors.SizeNWSE, false, nameof(SizeNWSE)));
            }
        }

        private static Cursor sizeWE;
        public static Cursor SizeWE
        {
            get
            {
                return sizeWE ?? (sizeWE = Cursor.Create(s::Cursors.SizeWE, false, nameof(SizeWE)));
            }
        }

        private static Cursor wait;
        public static Cursor Wait
        {
            get
            {
                // Wait maps to the Windows Forms WaitCursor, the one shape whose stock name
                // differs from the property name.
                return wait ?? (wait = Cursor.Create(s::Cursors.WaitCursor, false, nameof(Wait)));
            }
        }
    }
}
