/*
 * DashStyles provides shared, lazily created DashStyle presets. Each getter builds its style on
 * first access, passes it through EnsureFrozen, caches the result in a static field, and returns
 * that same instance afterwards.
 */
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media
{
    public static class DashStyles
    {
        private static DashStyle dash;
        public static DashStyle Dash
        {
            get
            {
                if (dash is null)
                {
                    // Dash uses lengths {2, 2} with offset 1.0.
                    dash = new DashStyle(
                        ArrayUtil.Infer(new double[] { 2.0, 2.0 }),
                        1.0)
                        .EnsureFrozen();
                }

                return dash;
            }
        }

        private static DashStyle dashDot;
        public static DashStyle DashDot
        {
            get
            {
                if (dashDot is null)
                {
                    // DashDot extends the Dash lengths with a zero-length entry and another gap of
                    // 2, with offset 1.0.
                    dashDot = new DashStyle(
                        ArrayUtil.Infer(new double[] { 2.0, 2.0, 0.0, 2.0 }),
                        1.0)
                        .EnsureFrozen();
                }

                return dashDot;
            }
        }

        private static DashStyle dashDotDot;
        public static DashStyle DashDotDot
        {
            get
            {
                if (dashDotDot is null)
                {
                    // DashDotDot repeats the zero-length entry and gap twice after the first dash
                    // and gap, with offset 1.0.
                    dashDotDot = new DashStyle(
                        ArrayUtil.Infer(new double[] { 2.0, 2.0, 0.0, 2.0, 0.0, 2.0 }),
                        1.0)
                        .EnsureFrozen();
                }

                return dashDotDot;
            }
        }

        private static DashStyle dot;
        public static DashStyle Dot
        {
            get
            {
                if (dot is null)
                {
                    // Dot uses a zero-length entry and a gap of 2, and unlike the other patterns
                    // it starts at offset 0.
                    dot = new DashStyle(
                        ArrayUtil.Infer(new double[] { 0.0, 2.0 }),
                        0.0)
                        .EnsureFrozen();
                }

                return dot;
            }
        }

        private static DashStyle solid;
        public static DashStyle Solid
        {
            get
            {
                if (solid is null)
                {
                    // Solid uses the default constructor, so it has empty dashes and offset 0 and
                    // IsSolid reports true.
                    solid = new DashStyle()
                        .EnsureFrozen();
                }

                return solid;
            }
        }
    }
}
