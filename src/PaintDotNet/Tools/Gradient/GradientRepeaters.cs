/*
 * Gradient repeaters that map a gradient's lerp position t into the range [0, 1] in three ways.
 * NoRepeat clamps t, RepeatWrapped wraps it as a sawtooth, and RepeatReflected folds it back and
 * forth as a triangle wave. Each one overrides BoundLerp.
 */
namespace PaintDotNet.Tools.Gradient
{
    internal static class GradientRepeaters
    {
        internal sealed class NoRepeat : GradientRepeater
        {
            public override float BoundLerp(float t)
            {
                return Math.Clamp(t, 0, 1);
            }
        }

        internal sealed class RepeatWrapped : GradientRepeater
        {
            public override float BoundLerp(float t)
            {
                // Wraps around the value of t to within [0, 1]
                if (t < 0.0f)
                {
                    // The int cast truncates toward zero, so for t = -0.25 it gives 0 and the
                    // result is 1 + (-0.25) = 0.75. A whole negative number such as -1.0 gives 1.0
                    // rather than 0.
                    return 1.0f + (t - (int)t);
                }
                else
                {
                    return t - (int)t;
                }
            }
        }

        internal sealed class RepeatReflected : GradientRepeater
        {
            public override float BoundLerp(float t)
            {
                if (t < 0.0f)
                {
                    // For t = -2.5 the cast gives -2, and -2 / 2 * 2 = -2, so t becomes 2 + (-0.5)
                    // = 1.5. The fold below then turns this into 0.5.
                    t = 2.0f + (t - 2 * ((int)t / 2));
                }
                else
                {
                    t -= 2 * ((int)t / 2);
                }

                // After reduction t lies in [0, 2). Any value above 1 is mirrored, so for t = 3.5:
                // 3.5 - 2 = 1.5, and 2 - 1.5 = 0.5.
                if (t > 1.0f)
                {
                    t = 2.0f-t;
                }

                return t;
            }
        }
    }
}
