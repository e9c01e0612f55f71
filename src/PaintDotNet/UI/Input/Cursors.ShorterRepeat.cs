/*
 * Supplies shared Cursor wrappers for a fixed set of standard pointer shapes. Each property builds
 * its wrapper on first read, stores it in its static field and returns the stored one after that.
 * Stock Windows Forms cursors are wrapped without taking ownership, so a copied handle is used.
 * The None cursor is made from an empty custom cursor.
 */
using PaintDotNet.SystemLayer;
using System.Windows.Forms;

namespace PaintDotNet.UI.Input
{
    internal static class Cursors
    {
        private static Cursor? arrow;
        private static Cursor? hand;
        private static Cursor? iBeam;
        private static Cursor? none;
        private static Cursor? sizeAll;
        private static Cursor? sizeNESW;
        private static Cursor? sizeNS;
        private static Cursor? sizeNWSE;
        private static Cursor? sizeWE;
        private static Cursor? wait;

        public static Cursor Arrow =>
            arrow ?? (arrow = new Cursor(System.Windows.Forms.Cursors.Arrow, false, "Arrow"));

        public static Cursor Hand =>
            hand ?? (hand = new Cursor(System.Windows.Forms.Cursors.Hand, false, nameof(Hand)));

        public static Cursor IBeam =>
            iBeam ?? (iBeam = new Cursor(System.Windows.Forms.Cursors.IBeam, false, nameof(IBeam)));

        /// <summary>
        /// The temporary empty cursor is disposed when the method returns. By then the two-argument
        /// Cursor constructor has copied its handle, so the returned wrapper does not hold that
        /// disposed object.
        /// </summary>
        private static Cursor CreateNoneCursor()
        {
            using var customCursor = CustomCursor.CreateEmpty();
            return new Cursor(customCursor.WinFormsCursor, nameof(None));
        }

        public static Cursor None =>
            none ?? (none = CreateNoneCursor());

        public static Cursor SizeAll =>
            sizeAll ?? (sizeAll = new Cursor(System.Windows.Forms.Cursors.SizeAll, false, nameof(SizeAll)));

        public static Cursor SizeNESW =>
            sizeNESW ?? (sizeNESW = new Cursor(System.Windows.Forms.Cursors.SizeNESW, false, nameof(SizeNESW)));

        public static Cursor SizeNS =>
            sizeNS ?? (sizeNS = new Cursor(System.Windows.Forms.Cursors.SizeNS, false, nameof(SizeNS)));

        public static Cursor SizeNWSE =>
            sizeNWSE ?? (sizeNWSE = new Cursor(System.Windows.Forms.Cursors.SizeNWSE, false, nameof(SizeNWSE)));

        public static Cursor SizeWE =>
            sizeWE ?? (sizeWE = new Cursor(System.Windows.Forms.Cursors.SizeWE, false, nameof(SizeWE)));

        /// <summary>
        /// Named Wait, though it wraps the Windows Forms WaitCursor.
        /// </summary>
        public static Cursor Wait =>
            wait ?? (wait = new Cursor(System.Windows.Forms.Cursors.WaitCursor, false, nameof(Wait)));
    }
}
