namespace PaintDotNet
{
    partial class FloatUtil
    {
        private static readonly object boxedZero = 0.0f;
        private static readonly object boxedOne = 1.0f;

        /// <summary>
        /// Boxes the value; 0 and 1, the most common defaults of effect properties, come from
        /// shared boxes so they allocate nothing.
        /// </summary>
        public static object GetBoxed(float value)
        {
            if (BitConverter.SingleToInt32Bits(value) == 0)
            {
                return boxedZero;
            }

            if (value == 1.0f)
            {
                return boxedOne;
            }

            return value;
        }
    }
}
