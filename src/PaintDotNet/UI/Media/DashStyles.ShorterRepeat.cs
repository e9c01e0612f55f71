/*
 * Builds each frozen DashStyle preset on first access, caches it in a static field, and returns
 * that same shared instance afterwards.
 */
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media
{
    public static class DashStyles
    {
        private static DashStyle? dash;
        public static DashStyle Dash => dash ??= new DashStyle([2, 2], 1).EnsureFrozen();

        private static DashStyle? dashDot;
        public static DashStyle DashDot => dashDot ??= new DashStyle([2, 2, 0, 2], 1).EnsureFrozen();

        private static DashStyle? dashDotDot;
        public static DashStyle DashDotDot => dashDotDot ??= new DashStyle([2, 2, 0, 2, 0, 2], 1).EnsureFrozen();

        private static DashStyle? dot;
        /// <summary>
        /// Zero-length dashes with gaps of 2 and no offset. Solid below has no dashes and a zero
        /// offset, so its IsSolid is true.
        /// </summary>
        public static DashStyle Dot => dot ??= new DashStyle([0, 2], 0).EnsureFrozen();

        private static DashStyle? solid;
        public static DashStyle Solid => solid ??= new DashStyle().EnsureFrozen();
    }
}
