/*
 * Minimum returns 1.0e-6 and Default returns 0.25; both are fixed values with no setter.
 */
namespace PaintDotNet.Rendering
{
    public static class FlatteningTolerance
    {
        public static double Minimum
        {
            get
            {   
                return 1.0e-6;
            }
        }

        public static double Default
        {
            get
            {
                return 0.25;
            }
        }
    }
}
